/// <summary>
/// A hex grid's size in cells and the spacing of its cells.
/// </summary>
public class Coordinate
{
	public int width;
	public int height;
	public float sizeX;
	public float sizeY;
}
