using UnityEngine;

namespace DataBuilder
{
	public static class TextMeshExtension
	{
		// A text longer than maxLength characters is scaled down to fit that width.
		public static void SetTextScale(this tk2dTextMesh textMesh, int maxLength)
		{
			int length = textMesh.text == null ? 0 : textMesh.text.Length;
			textMesh.scale = Vector3.one * (length > maxLength ? (float)maxLength / length : 1f);
		}
	}
}
