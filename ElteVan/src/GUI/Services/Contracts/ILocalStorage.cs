/*
 * Key-value local storage with typed getters and setters for string, int, double and boolean
 * values, checks for a stored key or an image file, and clearing of one key or all keys.
 */
using System;

namespace ElteVan.GUI.Services.Contracts {
    public interface ILocalStorage {

		bool ContainsImageFile(string fileName);

		string GetStringValue(String key);

		void SetStringValue(string key, string value);

		int GetIntValue(String key);

		void SetIntValue(string key, int value);

        double GetDoubleValue(String key);

        void SetDoubleValue(string key, double value);

		bool GetBooleanValue(String key);

		void SetBooleanValue(string key, bool value);

		void ClearValue(String key);

        bool ContainsValue(String key);

		void ClearAll();
    }

}
