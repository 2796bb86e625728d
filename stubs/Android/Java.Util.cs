// Stand-in for Mono.Android's Java.Util: the device locale, taken from the current .NET culture.
using System.Globalization;

namespace Java.Util
{
	public sealed class Locale : Java.Lang.Object
	{
		readonly string name;

		Locale(string name) { this.name = name; }

		/// <summary>Java's form, language_COUNTRY (e.g. pt_BR).</summary>
		public static Locale Default => new Locale(CultureInfo.CurrentCulture.Name.Replace('-', '_'));

		public override string ToString() => name;
	}
}
