// Stand-in for 2D Toolkit (the renderer): text meshes and UI items. Commit prints "OBJECT: TEXT".
using System;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; }
	public Color color { get; set; }
	public Vector3 scale { get; set; }

	public tk2dTextMesh()
	{
		scale = Vector3.one;
	}

	public void Commit()
	{
		Console.WriteLine(name + ": " + text);
	}
}

namespace tk2dUI
{
	public class tk2dUIItem : MonoBehaviour
	{
	}
}
