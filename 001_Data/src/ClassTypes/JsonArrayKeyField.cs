using System;

namespace ClassTypes
{
	/// <summary>
	/// Marks the field whose value names an array item in its key, in place of its index.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class JsonArrayKeyField : Attribute
	{
	}
}
