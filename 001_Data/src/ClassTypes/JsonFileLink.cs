using System;

namespace ClassTypes
{
	/// <summary>
	/// The field is read from Resources/NAME.json; $field$ in the name stands for that field of the
	/// object holding the link.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class JsonFileLink : Attribute
	{
		public string name;

		public JsonFileLink(string name)
		{
			this.name = name;
		}
	}
}
