// Stand-in for the Unity engine: Quaternion, turns about the z axis only (the game is 2D).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float z;
		public float w;

		public static Quaternion identity
		{
			get { return Euler(Vector3.zero); }
		}

		public Vector3 eulerAngles
		{
			get { return new Vector3(0f, 0f, (float)(Math.Atan2(z, w) * 360.0 / Math.PI)); }
		}

		public static Quaternion Euler(Vector3 euler)
		{
			Quaternion q;
			double half = euler.z * Math.PI / 360.0;
			q.z = (float)Math.Sin(half);
			q.w = (float)Math.Cos(half);
			return q;
		}
	}
}
