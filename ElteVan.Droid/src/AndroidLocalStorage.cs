/*
 * Persists small values in a private SharedPreferences file that the constructor opens once from
 * the Forms context. Every write opens an editor, applies one change and commits it synchronously
 * inside a single lock. Reads return fixed defaults for absent keys: an empty string, -1, 0.0 or
 * false. ContainsImageFile instead checks whether a drawable resource exists for a file name.
 */
using System;
using Android.Content;
using Android.OS;
using ElteVan.GUI.Services.Contracts;
using Xamarin.Forms;

namespace ElteVan.Droid
{
	public class AndroidLocalStorage : ILocalStorage
	{
        private const string StoreName = "eltevan_info";
		private const string logTag = "AndroidLocalStorage";
        private readonly ISharedPreferences store;
		private object syncLock = new object();

		public AndroidLocalStorage()
		{
			var context = Forms.Context;
			store = context.GetSharedPreferences(StoreName, FileCreationMode.Private);
		}

		public bool ContainsImageFile (string fileName)
		{
			var packageName = Forms.Context.ApplicationContext.PackageName;
			var resourceName = String.Empty;
			// Everything before the last dot is joined without separators, so icon.png gives icon
			// and a.b.png gives ab. A name with no dot returns false.
			var pieces = fileName.Split (new []{ "." }, StringSplitOptions.None);
			if (pieces.Length < 2)
				return false;
			for (var i = 0; i < pieces.Length - 1; i++) {
				resourceName += pieces [i];
			}
			int identifier = Forms.Context.Resources.GetIdentifier (resourceName, "drawable", 
				packageName);
			// GetIdentifier yields 0 when no drawable has that name.
			return (identifier != 0);
		}

		public void ClearValue (string key)
		{
			lock (syncLock)
			{
				var edit = store.Edit();
				edit.Remove(key);
				edit.Commit();
			}
		}

		public bool ContainsValue (string key)
		{
			var value = false;
			lock (syncLock)
			{
				value = store.Contains(key);
			}

			return value;
		}

		public String GetStringValue(String key)
		{
			return store.GetString(key, String.Empty);
		}

		public void SetStringValue(String key, String value)
		{
			lock (syncLock)
			{
				var edit = store.Edit();
				edit.PutString(key, value);
				edit.Commit();
			}
		}

		public Int32 GetIntValue(String key)
		{
			return store.GetInt(key, -1);

		}

		public void SetIntValue(String key, Int32 value)
		{
			lock (syncLock)
			{
				var edit = store.Edit();
				edit.PutInt(key, value);
				edit.Commit();
			}
		}

		public Double GetDoubleValue(String key)
		{
			return store.GetFloat(key, 0.0f);
		}

		public void SetDoubleValue(String key, Double value)
		{
			lock (syncLock)
			{
				var edit = store.Edit();
				// The value is stored as a 32-bit float, so the value GetDoubleValue reads back
				// can differ in its low digits.
				edit.PutFloat(key, (float)value);
				edit.Commit();
			}
		}

		public Boolean GetBooleanValue(String key)
		{
			return store.GetBoolean(key, false);
		}

		public void SetBooleanValue(String key, Boolean value)
		{
			lock (syncLock)
			{
				var edit = store.Edit();
				edit.PutBoolean(key, value);
				edit.Commit();
			}
		}

		public void ClearAll ()
		{
			lock (syncLock)
			{
				var edit = store.Edit();
				// Clear removes every key in the eltevan_info file when committed.
				edit.Clear();
				edit.Commit();
			}
        }
    }
}
