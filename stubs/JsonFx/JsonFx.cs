// Stand-in for the JsonFx.Json library (not served): JsonIgnore, JsonReader.Deserialize and
// JsonWriter.Serialize, handed on to Newtonsoft.Json over public fields and properties.
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonIgnoreAttribute : Attribute
	{
	}

	public class JsonReader
	{
		internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new IgnoringResolver() };

		public static T Deserialize<T>(string value)
		{
			return JsonConvert.DeserializeObject<T>(value, settings);
		}

		internal static object Deserialize(string value, Type type)
		{
			return JsonConvert.DeserializeObject(value, type, settings);
		}

		class IgnoringResolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Ignored |= member.IsDefined(typeof(JsonIgnoreAttribute), true);
				return property;
			}
		}
	}

	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonReader.settings);
		}
	}
}
