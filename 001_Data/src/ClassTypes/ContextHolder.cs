using UnityEngine;
using JsonFx.Json;

namespace ClassTypes
{
	// Lets DataContainer load, and the data sync key and save, the record of any holder.
	public interface IContextHolder
	{
		void LoadContext();
		void SaveContext();
		string ContextKey();
	}

	/// <summary>
	/// A data item with a saved record. The record lives in PlayerPrefs, as JSON, under the
	/// holder's key field, which DataContainer sets from the item's path.
	/// </summary>
	public class ContextHolder<TRecord> : IContextHolder where TRecord : new()
	{
		[JsonIgnore]
		public TRecord record = new TRecord();

		public void LoadContext()
		{
			string key = ContextKey();
			record = PlayerPrefs.HasKey(key) ? JsonReader.Deserialize<TRecord>(PlayerPrefs.GetString(key)) : new TRecord();
		}

		// Callers call PlayerPrefs.Save() after this.
		public void SaveContext()
		{
			PlayerPrefs.SetString(ContextKey(), JsonWriter.Serialize(record));
		}

		public string ContextKey()
		{
			return (string)GetType().GetField("key").GetValue(this);
		}
	}
}
