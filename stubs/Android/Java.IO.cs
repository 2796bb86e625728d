// Stand-in for Mono.Android's Java.IO: files, readers and writers, handed on to System.IO.
using System.IO;

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string pathname)
		{
			Path = pathname;
		}

		public File(File parent, string child)
		{
			Path = System.IO.Path.Combine(parent.Path, child);
		}

		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);

		public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);

		public bool Mkdirs()
		{
			if (Directory.Exists(Path))
				return false;
			// Where the directory can't be made, this throws instead of returning false as Java's
			// mkdirs does.
			Directory.CreateDirectory(Path);
			return true;
		}

		public override string ToString() => Path;
	}

	public abstract class Reader : Java.Lang.Object
	{
		internal TextReader Inner { get; set; }

		public virtual void Close() => Inner.Dispose();

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Inner?.Dispose();
		}
	}

	public class InputStreamReader : Reader
	{
		public InputStreamReader(Stream stream) { Inner = new StreamReader(stream); }
	}

	public class FileReader : InputStreamReader
	{
		/// <summary>
		/// A missing file throws System.IO.FileNotFoundException from FileStream, not
		/// Java.IO.FileNotFoundException as on Android.
		/// </summary>
		public FileReader(File file) : base(new FileStream(file.Path, FileMode.Open, FileAccess.Read)) { }
	}

	public class BufferedReader : Reader
	{
		public BufferedReader(Reader reader) { Inner = reader.Inner; }

		public string ReadLine() => Inner.ReadLine();
	}

	public abstract class Writer : Java.Lang.Object
	{
		internal TextWriter Inner { get; set; }

		public virtual void Write(string str) => Inner.Write(str);
		public virtual void Flush() => Inner.Flush();
		public virtual void Close() => Inner.Dispose();

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Inner?.Dispose();
		}
	}

	public class FileWriter : Writer
	{
		public FileWriter(File file) : this(file, false) { }

		public FileWriter(File file, bool append) { Inner = new StreamWriter(file.Path, append); }
	}

	public class BufferedWriter : Writer
	{
		public BufferedWriter(Writer writer) { Inner = writer.Inner; }
	}
}

namespace Java.IO
{
	public class IOException : Java.Lang.Throwable
	{
		public IOException(string message) : base(message) { }
	}

	public class FileNotFoundException : IOException
	{
		public FileNotFoundException(string message) : base(message) { }
	}
}
