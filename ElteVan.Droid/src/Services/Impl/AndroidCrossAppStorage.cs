/*
 * Stores keyed values for each business ID in an encrypted JSON file on external storage, and uses
 * the local IPersistService instead when storage permission is denied. Each call first asks
 * HasExternalStoragePermission. Granted reads and rewrites the whole file, Denied delegates to
 * LocalStore, and Unknown queues writes as transactions while a permission prompt may be on
 * screen. When a StoragePermissionChanged message arrives, the queue is replayed and then cleared.
 * With permission, the replay goes back through the public setters. Without it, the replay goes to
 * the local store. The file maps each key to a serialized map from business ID to CrossAppValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Java.IO;
using ElteVan.GUI.Services.Contracts;
using Newtonsoft.Json;
using Android.OS;
using Android.Content;
using Android.Support.V4.Content;
using Android;
using Android.Content.PM;
using Android.Support.V4.App;
using Xamarin.Forms;
using ElteVan.Domain;
using ElteVan.GUI.Models;
using System.Text;
using Autofac;

namespace ElteVan.Droid.Services.Impl
{
	public class AndroidCrossAppStorage : ICrossAppStorage, IRequiresContext, IPersistService
	{
		/// <summary>
		/// Guards the transaction queue and file access. C# locks are re-entrant, so the message
		/// handler can replay through SetValue, which takes this lock again, while it already holds
		/// it.
		/// </summary>
		private object _save_properties_lock;
		/// <summary>
		/// Writes made while the permission state is Unknown, kept in call order so the replay
		/// applies the newest value last.
		/// </summary>
		List<CrossAppValueTransaction> _transactions;
		IPersistService _localStore;
		public Context _context;
		/// <summary>
		/// Ensures this instance shows the permission alert at most once, however many reads and
		/// writes happen while the state is Unknown.
		/// </summary>
		bool _requestedPermission;

		public AndroidCrossAppStorage()
		{
			_save_properties_lock = new object();
			_transactions = new List<CrossAppValueTransaction>();
			MessagingCenter.Subscribe<object, bool>(this, Constants.StoragePermissionChanged, (sender, permission) =>
				{
					App.LoggerService.WriteMessage("STORAGE PERMISSION CHANGED: " + permission);
					lock (_save_properties_lock)
					{

						// This flag is what HasExternalStoragePermission later reads: true makes
						// it answer Denied without prompting, so later calls go straight to the
						// local store.
						if (permission)
							this.LocalStore.SetValue<bool>("com.eltevan.user.LT_USER_NO_EXTERNAL_STORE", false);
						else
							this.LocalStore.SetValue<bool>("com.eltevan.user.LT_USER_NO_EXTERNAL_STORE", true);
						
						foreach (var transaction in _transactions)
						{
							var type = transaction.ValueType;
							if (type == null)
								continue;

							if (permission)
							{
								if (!transaction.AllBusinesses)
								{
									// Reflection is needed because a queued value's type is known
									// only as a runtime Type, not as a compile-time T.
									var method = typeof(AndroidCrossAppStorage).GetMethod("SetValue");
									var generic = method.MakeGenericMethod(type);
									generic.Invoke(this, new [] { transaction.Key, transaction.Value });
								}
								else
								{
									var method = typeof(AndroidCrossAppStorage).GetMethod("SetValueForAllBusinesses");
									var generic = method.MakeGenericMethod(type);
									generic.Invoke(this, new [] { transaction.Key, transaction.Value });
								}
							}
							else
							{
								// AndroidPersistService has more than one SetValue, so the
								// two-parameter overload is chosen. Invoke requires LocalStore to
								// actually be an AndroidPersistService.
								var method = typeof(AndroidPersistService).GetMethods().Where(x => x.Name == "SetValue")
										.First(x => x.GetParameters().Count() == 2);
								
								var generic = method.MakeGenericMethod(type);
								generic.Invoke(this.LocalStore, new [] { transaction.Key, transaction.Value });
							}
						}

						// Cleared after replay so no transaction is applied twice.
						_transactions.Clear();
					}
				});
		}

		/// <summary>
		/// Resolved lazily from the container on first use, not in the constructor.
		/// </summary>
		IPersistService LocalStore
		{
			get
			{
				if (_localStore == null)
					_localStore = App.Container.Resolve<IPersistService>();

				return _localStore;
			}
		}

		/// <summary>
		/// Falls back to the main activity when no context was set; it stays null if neither
		/// exists.
		/// </summary>
		public Context Context
		{
			get
			{
				if (_context == null && MainActivity.GetActivity() != null)
				{
					_context = MainActivity.GetActivity();
				}

				return _context;
			}

			set
			{
				_context = value;
			}
		}

		/// <summary>
		/// Granted below API 23, where Android has no runtime permissions. Granted also resets the
		/// opt-out flag. Denied when the flag is set or Android advises showing a rationale.
		/// Otherwise it answers Unknown and may start the prompt.
		/// </summary>
		PermissionState HasExternalStoragePermission(bool requestPermission)
		{
			if ((int)Build.VERSION.SdkInt < 23)
				return PermissionState.Granted;

			if (ContextCompat.CheckSelfPermission(this.Context, Manifest.Permission.WriteExternalStorage) == Permission.Granted)
			{
				LocalStore.SetValue<bool>("com.eltevan.user.LT_USER_NO_EXTERNAL_STORE", false);
				return PermissionState.Granted;
			}
			else
			{
				var isForThisBusiness = false;
				// The method returns true only when the stored flag is true, so a missing flag
				// does not count as a denial.
				if (LocalStore.GetValue<bool>("com.eltevan.user.LT_USER_NO_EXTERNAL_STORE", out isForThisBusiness))
					return PermissionState.Denied;

				if (MainActivity.GetActivity() != null)
				{
					// A rationale is suggested after an earlier refusal, so that case is treated
					// as Denied rather than prompting again.
					if (ActivityCompat.ShouldShowRequestPermissionRationale(MainActivity.GetActivity(), Manifest.Permission.WriteExternalStorage))
						return PermissionState.Denied;

					if (!_requestedPermission && requestPermission)
					{
						_requestedPermission = true;
						// The alert runs later on the UI thread, so this call still answers
						// Unknown and the caller queues its write.
						Device.BeginInvokeOnMainThread(async () =>
						{
							var result = await App.AlertPresenter.DisplayAlert(AppStrings.GetLocalizedString("StorageRequestTitle"), AppStrings.GetLocalizedString("StorageRequestBody"), AppStrings.GetLocalizedString("DontAllow"), AppStrings.GetLocalizedString("Allow"));
							if (result != AlertResult.Cancel)
							{
								ActivityCompat.RequestPermissions(MainActivity.GetActivity(), new [] { Manifest.Permission.WriteExternalStorage }, AndroidConstants.LT_STORAGE_REQUEST);
							}
							else
							{
								// Declining records the opt-out and sends false, which makes the
								// handler flush queued writes into the local store.
								LocalStore.SetValue<bool>("com.eltevan.user.LT_USER_NO_EXTERNAL_STORE", true);
								Xamarin.Forms.MessagingCenter.Send<object, bool>(this, Constants.StoragePermissionChanged, false);
							}
						});
					}
				}

				return PermissionState.Unknown;
			}

		}

		/// <summary>
		/// With permission this is a read-modify-write of the whole file. Example: the file holds k
		/// = {a: v1}; business b writes 5, giving {a: v1, b: "5"}. A null value removes only b's
		/// entry, and the key disappears once no business has an entry.
		/// </summary>
		public void SetValue<T>(string key, T value)
		{
			var permission = HasExternalStoragePermission(requestPermission: true);
			if (permission == PermissionState.Unknown)
			{
				lock (_save_properties_lock)
				{
					App.LoggerService.WriteMessage("CROSS APP STORE: SAVE WRITE TRANSACTION FOR : " + key);
					var transaction = new CrossAppValueTransaction();
					transaction.Key = key;
					transaction.Value = value;
					transaction.ValueType = typeof(T);
					transaction.AllBusinesses = false;
					_transactions.Add(transaction);
				}
			}
			else if (permission == PermissionState.Denied)
			{
				this.LocalStore.SetValue<T>(key, value);
			}
			else
			{

				Dictionary<string, string> allValuesRaw;
				var values = FetchValues(key, out allValuesRaw);

				if (value != null)
				{
					values[GetBusinessID()] = new CrossAppValue { Value = JsonConvert.SerializeObject(value) };
				}
				else
				{
					values.Remove(GetBusinessID());
				}

				if (values.Count > 0)
				{
					allValuesRaw[key] = JsonConvert.SerializeObject(values);
				}
				else
				{
					allValuesRaw.Remove(key);
				}

				if (!WriteDictionaryToStorageFile(allValuesRaw))
				{
					App.LoggerService.WriteMessage("*** CROSS PLATFORM STORAGE FAILED TO SAVE...");
				}
			}
		}

		/// <summary>
		/// With permission, one serialized value overwrites every business already stored for the
		/// key and is also stored for this business. A null value clears all of them and removes
		/// the key.
		/// </summary>
		public void SetValueForAllBusinesses<T>(string key, T value)
		{
			var permission = HasExternalStoragePermission(requestPermission: true);
			if (permission == PermissionState.Unknown)
			{
				lock (_save_properties_lock)
				{
					App.LoggerService.WriteMessage("CROSS APP STORE: SAVE ALL BUSINESS WRITE TRANSACTION FOR : " + key);
					var transaction = new CrossAppValueTransaction();
					transaction.Key = key;
					transaction.Value = value;
					transaction.ValueType = typeof(T);
					transaction.AllBusinesses = true;
					_transactions.Add(transaction);
				}
			}
			else if (permission == PermissionState.Denied)
			{
				this.LocalStore.SetValue<T>(key, value);
			}
			else
			{
				Dictionary<string, string> allValuesRaw;
				var values = FetchValues(key, out allValuesRaw);

				if (value != null)
				{
					var crossAppValue = new CrossAppValue { Value = JsonConvert.SerializeObject(value) };
					// Iterating a copied list lets the loop assign to the dictionary it is
					// enumerating.
					foreach (var kvp in values.ToList())
					{
						values[kvp.Key] = crossAppValue;
					}

					values[GetBusinessID()] = crossAppValue;
				}
				else
				{
					values.Clear();
				}

				if (values.Count > 0)
				{
					allValuesRaw[key] = JsonConvert.SerializeObject(values);
				}
				else
				{
					allValuesRaw.Remove(key);
				}

				if (!WriteDictionaryToStorageFile(allValuesRaw))
				{
					App.LoggerService.WriteMessage("*** CROSS PLATFORM STORAGE FAILED TO SAVE...");
				}
			}
		}

		/// <summary>
		/// Requesting is turned off here, so reads never trigger the prompt. While Unknown, the
		/// newest queued write for the key wins and counts as this business's value, even one
		/// queued for all businesses. The cast needs the queued value's type to match T.
		/// </summary>
		public T GetValue<T>(string key, out bool isForThisBusiness)
		{
			var permission = HasExternalStoragePermission(requestPermission: false);
			if (permission == PermissionState.Unknown)
			{
				lock (_save_properties_lock)
				{
					for (var i = _transactions.Count - 1; i >= 0; i--)
					{
						var transaction = _transactions[i];
						if (string.Equals(transaction.Key, key))
						{
							isForThisBusiness = true;
							return (T)transaction.Value;
						}
					}
				}

				isForThisBusiness = false;
				return default(T);
			}
			else if (permission == PermissionState.Denied)
			{
				return this.LocalStore.GetValue<T>(key, out isForThisBusiness);
			}
			else
			{
				isForThisBusiness = false;
				Dictionary<string, string> allValuesRaw;
				var values = FetchValues(key, out allValuesRaw);

				var businessID = GetBusinessID();
				CrossAppValue value;
				if (values.TryGetValue(businessID, out value))
				{
					isForThisBusiness = true;
				}
				else
				{
					// With no entry for this business, the newest entry by Time is used. Example:
					// a at t1 and c at t2 give c's value, with isForThisBusiness left false.
					var list = values.OrderBy(x => x.Value.Time).ToList();
					if (list.Count > 0)
						value = list.Last().Value;
				}

				if (value != null)
				{
					return JsonConvert.DeserializeObject<T>(value.Value);
				}

				return default(T);
			}
		}

		private string GetBusinessID()
		{
			// Lower-cased so business keys match regardless of how the ID is cased.
			return AppStrings.GetString(Constants.BusinessID).ToLower();
		}

		/// <summary>
		/// Returns the per-business map for one key. It is empty when the key is absent or its JSON
		/// is malformed. The whole raw dictionary is handed back so the caller can modify and
		/// rewrite it.
		/// </summary>
		private Dictionary<string, CrossAppValue> FetchValues(string key, out Dictionary<string, string> allValuesRaw)
		{
			// A file that cannot be read gives an empty dictionary, so a write starts it afresh.
			allValuesRaw = ReadDictionaryFromStorageFile() ?? new Dictionary<string, string>();
			if (allValuesRaw.ContainsKey(key))
			{
				try
				{
					return JsonConvert.DeserializeObject<Dictionary<string, CrossAppValue>>(allValuesRaw[key]);	
				}
				catch (Exception ex)
				{
					App.LoggerService.WriteMessage("CrossAppStorage: Unable to deserialize value for key: " + key + ": " + ex);
				}
			}

			return new Dictionary<string, CrossAppValue>();
		}

		Java.IO.File StorageFilePath()
		{
			// A fixed directory under the external storage root, not the app's own data folder.
			var path = Android.OS.Environment.ExternalStorageDirectory.Path + "/Android/data/com.eltevan.storage";

			return new Java.IO.File(path);
		}

		Java.IO.File StorageFile()
		{
			return new Java.IO.File(StorageFilePath(), AppStrings.GetString("CrossAppStorageFile"));
		}

		/// <summary>
		/// Returns an empty dictionary when storage is not mounted or the file does not exist, and
		/// null when reading, decrypting or parsing throws.
		/// </summary>
		Dictionary<string, string> ReadDictionaryFromStorageFile()
		{
			var dictionary = new Dictionary<string, string>();
			string state = Android.OS.Environment.ExternalStorageState;
			if (state.Equals(Android.OS.Environment.MediaMounted) || state.Equals(Android.OS.Environment.MediaMountedReadOnly))
			{
				lock (_save_properties_lock)
				{
					App.LoggerService.WriteMessage("READING DICTIONARY");
					var file = StorageFile();
					if (file.Exists())
					{ 
						try
						{
							var fReader = new FileReader(file);
							var bReader = new BufferedReader(fReader);
							string text = string.Empty;
							string lineBuffer;
							while ((lineBuffer = bReader.ReadLine()) != null)
							{
								// Lines are joined without separators; the base64 text from
								// EncryptString contains none.
								text += lineBuffer;
							}

							App.LoggerService.WriteMessage("Encrypted Text: " + text);

							var crypto = new AndroidCryptography();
							var json = crypto.DecryptString(text);

							bReader.Close();

							App.LoggerService.WriteMessage("Read JSON");

							dictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);

							bReader.Dispose();
							fReader.Dispose();
						}
						catch (Exception ex)
						{
							App.LoggerService.WriteMessage(ex.Message);
							dictionary = null;
						}
					}
				}
			}
			else
			{
				App.LoggerService.WriteMessage("UNABLE TO READ FILE");
			}

			return dictionary;
		}

		/// <summary>
		/// Creates the directory if needed, then serializes, encrypts and overwrites the file in
		/// one piece. Returns true only after the writer closes without an exception.
		/// </summary>
		bool WriteDictionaryToStorageFile(Dictionary<string, string> dictionary)
		{
			string state = Android.OS.Environment.ExternalStorageState;
			if (state.Equals(Android.OS.Environment.MediaMounted) || state.Equals(Android.OS.Environment.MediaMountedReadOnly))
			{
				lock (_save_properties_lock)
				{
					if (!StorageFilePath().Exists())
					{
						StorageFilePath().Mkdirs();
					}
						
					try 
					{
						App.LoggerService.WriteMessage("WRITING DICTIONARY");

						var json = JsonConvert.SerializeObject(dictionary);

						App.LoggerService.WriteMessage("JSON to encrypt");

						var crypto = new AndroidCryptography();
						var encrypedJson = crypto.EncryptString(json);

						App.LoggerService.WriteMessage("Encrypted JSON: " + encrypedJson);

						var file = StorageFile();
						var fWriter = new FileWriter(file);
						var bWriter = new BufferedWriter(fWriter);
						bWriter.Write(encrypedJson);
						bWriter.Close();

						bWriter.Dispose();
						fWriter.Dispose();

						return true;
					}
					catch (Exception ex)
					{
						App.LoggerService.WriteMessage("CrossAppStorage: FAILED to write file: " + ex.Message);
					}
				}
			}

			App.LoggerService.WriteMessage("UNABLE TO WRITE TO FILE");

			return false;
		}
	}
}
