// Stand-in for Mono.Android's Java.Interop: the type registry the binding glue fills, and JavaCast.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Interop
{
	public static class TypeManager
	{
		static readonly Dictionary<string, Converter<string, Type>> packages = new Dictionary<string, Converter<string, Type>>();

		public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
		{
			lock (TypeManager.packages)
				for (int i = 0; i < packages.Length; i++)
					TypeManager.packages[packages[i]] = lookups[i];
		}

		/// <summary>Finds the "java/name:Managed.Name" entry for javaType and answers the managed name.</summary>
		public static string LookupTypeMapping(string[] mappings, string javaType)
		{
			var prefix = javaType + ":";
			foreach (var m in mappings)
				if (m.StartsWith(prefix, StringComparison.Ordinal))
					return m.Substring(prefix.Length);
			return null;
		}
	}

	public static class JavaObjectExtensions
	{
		/// <summary>Peers are plain managed objects here, so a cast is a checked CLR cast.</summary>
		public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
		{
			if (instance == null)
				return null;
			return instance as TResult ?? throw new InvalidCastException($"Unable to convert instance of type '{instance.GetType()}' to type '{typeof(TResult)}'.");
		}
	}
}
