// Stand-in for 2D Toolkit (the renderer): text meshes and UI items. A text shows as "OBJECT: TEXT"
// once: at Commit, or at the next frame when it was set and not committed.
using System;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	string shownText;
	bool isPending;

	public string text
	{
		get { return shownText; }
		set
		{
			shownText = value;
			isPending = true;
		}
	}
	public Color color { get; set; }
	public Vector3 scale { get; set; }

	public tk2dTextMesh()
	{
		scale = Vector3.one;
	}

	void Update()
	{
		if (isPending)
			Commit();
	}

	public void Commit()
	{
		isPending = false;
		Console.WriteLine(name + ": " + text);
	}
}

namespace tk2dUI
{
	public class tk2dUIItem : MonoBehaviour
	{
	}
}
