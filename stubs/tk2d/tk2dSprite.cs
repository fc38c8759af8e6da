// Stand-in for 2D Toolkit (the renderer): sprites. Nothing is drawn; setting spriteName prints
// "OBJECT: SPRITE".
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	string sprite;

	public Color color { get; set; }

	public string spriteName
	{
		get { return sprite; }
		set
		{
			sprite = value;
			Console.WriteLine(name + ": " + value);
		}
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions { get; set; }
}

public class tk2dCamera : MonoBehaviour
{
}
