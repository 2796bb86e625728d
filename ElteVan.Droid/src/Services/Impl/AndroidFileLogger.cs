/*
 * Appends timestamped lines to a text file in external storage under Android/data/<bundle
 * id>_LOGS, creating the folder on demand. The one-argument WriteMessage passes logToFile false,
 * so it writes nothing; only callers that pass true reach the file. The context is taken lazily
 * from the main activity, writes are serialized by a lock, and any exception during a write is
 * swallowed.
 */
using System;
using ElteVan.Domain.Services.Contracts.V2;
using Android.Content;
using Android.OS;

using App = ElteVan.App;
using Autofac;
using JFile = Java.IO.File;
using System.IO;
using ElteVan.Domain;

namespace ElteVan.Droid.Services.Impl
{
	public class AndroidFileLogger : ILoggerService
	{
		#region Fields
		public Context _context;
		private string _fileString;
		private JFile _storagePath;
		private JFile _storageFile;
		private Object _writeLock = new object();
		#endregion

		#region Constructors
		public AndroidFileLogger()
		{
		}
		#endregion

		#region Properties

		public Context Context
		{
			get
			{
				if (this._context == null && MainActivity.GetActivity () != null)
					this._context = MainActivity.GetActivity ();

				return this._context;
			}

			set
			{
				this._context = value;
			}
		}

		private String PathString
		{
			get
			{
				return Path.Combine(
				                    Android.OS.Environment.ExternalStorageDirectory.AbsolutePath,
									"Android",
									"data",
									AppStrings.GetString(Constants.BundleID) + "_LOGS");
			}
		}

		private String FileString
		{
			get
			{
				if (string.IsNullOrEmpty(this._fileString))
				{
					// The UTC tick count at first use names the file, so 12345 gives 12345.txt.
					// The name is cached, so this instance appends to one file for its lifetime.
					this._fileString = String.Format("{0}.txt", DateTime.UtcNow.Ticks.ToString());
				}
				return this._fileString;
			}
		}

		private JFile StoragePath
		{
			get
			{
				if (this._storagePath == null)
				{
					this._storagePath = new JFile(this.PathString);
				}

				return this._storagePath;
			}
		}

		private JFile StorageFile
		{
			get
			{
				if (this._storageFile == null)
				{
					this._storageFile = new JFile(this.StoragePath, this.FileString);
				}
				return this._storageFile;
			}
		}
		#endregion

		public LogLevel LevelFilter
		{
			get;
			set;
		}

		public void WriteMessage(string message)
		{
			bool logToFile = false;
			this.WriteMessage (message, LogLevel.High, logToFile);
		}

		public void WriteMessage (string message, LogLevel level, bool logToFile = false)
		{
			if (!logToFile)
			{
				return;
			}

			// A null Context means no activity exists yet, so the message is dropped.
			if (string.IsNullOrEmpty (message) || Context == null)
				return;

			try
			{
				string state = Android.OS.Environment.ExternalStorageState;
				if(state.Equals(Android.OS.Environment.MediaMounted) || state.Equals(Android.OS.Environment.MediaMountedReadOnly))
				{
					// The lock covers folder creation and the write, so concurrent messages do not
					// interleave within the file.
					lock (this._writeLock) {
						// Get a timestamp
						var timestamp = String.Format ("{0}:\t{1}\n", DateTime.UtcNow.ToString (), message);
						// Make sure the storage root exists, and if it doesn't, make it
						if (!this.StoragePath.Exists ()) {
							// Mkdirs also creates any missing parent folders.
							this.StoragePath.Mkdirs ();
						}

						// The true flag appends to the existing file instead of truncating it.
						var writer = new Java.IO.FileWriter (this.StorageFile, true);
						var bufferWriter = new Java.IO.BufferedWriter (writer);
						bufferWriter.Write (timestamp);
						bufferWriter.Flush ();
						bufferWriter.Close ();
						bufferWriter.Dispose ();
						writer.Close ();
						writer.Dispose ();
					}
				}

			}
			catch (System.Exception)
			{

			}
	        }
	}
}
