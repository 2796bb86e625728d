/*
 * Resolves theme keys to Xamarin.Forms colours and font families through two fixed lookup tables,
 * and exposes button metrics and common colours as properties built on those lookups. An unknown
 * or null key gives a fallback value instead of throwing, and a colour lookup also accepts a
 * literal hex string in place of a key.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ElteVan
{
	/// <summary>
	/// The app's default theme: colour and font keys (Domain.Constants "Default Theme") mapped to
	/// values, and the button metrics the shared controls read.
	/// </summary>
	public static class AppStylesheet
	{
		/// <summary>
		/// Eight-digit hex values put alpha first (#AARRGGBB), so #80000000 is black at about half
		/// opacity.
		/// </summary>
		static readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>
		{
			{ "DefaultBackgroundColor", Color.FromHex("#FFFFFF") },
			{ "AlternateBackgroundColor", Color.FromHex("#F2F2F2") },
			{ "LightFontColor", Color.FromHex("#FFFFFF") },
			{ "DarkFontColor", Color.FromHex("#333333") },
			{ "AlternateFontColor", Color.FromHex("#808080") },
			{ "PrimaryAccentColor", Color.FromHex("#0B6E4F") },
			{ "SecondaryAccentColor", Color.FromHex("#F2A541") },
			{ "DisableCancelColor", Color.FromHex("#9E9E9E") },
			{ "AlertColor", Color.FromHex("#D32F2F") },
			{ "TransluscentColor", Color.FromHex("#80000000") },
			{ "ClearColor", Color.Transparent },
			{ "FaintColor", Color.FromHex("#1A000000") },
			{ "TutorialBackground", Color.FromHex("#CC000000") },
		};

		/// <summary>
		/// Both weights map to the same family; boldness comes from FontAttributeFromFontKey, not
		/// from a different family name.
		/// </summary>
		static readonly Dictionary<string, string> _fonts = new Dictionary<string, string>
		{
			{ "Regular", "sans-serif" },
			{ "Bold", "sans-serif" },
		};

		/// <summary>
		/// A theme key gives its colour; a "#RRGGBB" / "#AARRGGBB" value is read as hex; anything
		/// else gives Color.Default.
		/// </summary>
		public static Color ColorFromKey(string key)
		{
			Color color;
			// The null check comes first because Dictionary.TryGetValue throws on a null key.
			if (key != null && _colors.TryGetValue(key, out color))
				return color;
			// Keys missing from the table are parsed as hex only when they start with '#';
			// "#FF0000" gives red, while "Blue" gives Color.Default.
			return key != null && key.StartsWith("#") ? Color.FromHex(key) : Color.Default;
		}

		public static string FontFromKey(string key)
		{
			string font;
			// Null or unknown keys return null rather than throwing.
			return key != null && _fonts.TryGetValue(key, out font) ? font : null;
		}

		public static FontAttributes FontAttributeFromFontKey(string key)
		{
			// Only the exact, case-sensitive key "Bold" gives bold; "bold" or null give None.
			return key == "Bold" ? FontAttributes.Bold : FontAttributes.None;
		}

		/// <summary>
		/// The pressed shade of a colour: each channel at 80%, alpha kept.
		/// </summary>
		public static Color DarkenedColorFromColor(Color color)
		{
			// Channels are 0 to 1 doubles, so a channel of 0.5 becomes 0.4; alpha stays, so
			// translucent colours keep their opacity.
			return new Color(color.R * 0.8, color.G * 0.8, color.B * 0.8, color.A);
		}

		public static double ButtonHeight { get { return 44; } }
		public static double SmallButtonHeight { get { return 32; } }
		public static double ButtonFontSize { get { return 16; } }
		public static double SmallFontSize { get { return 12; } }
		public static double ButtonCornerRoundness { get { return 4; } }
		/// <summary>
		/// The "Bold" entry plus the Bold attribute, since both weights share one family.
		/// </summary>
		public static string ButtonFont { get { return FontFromKey("Bold"); } }
		public static FontAttributes ButtonFontAttribute { get { return FontAttributeFromFontKey("Bold"); } }
		public static string ButtonFontColorString { get { return "LightFontColor"; } }
		/// <summary>
		/// Resolved through the key, so button text follows the LightFontColor entry.
		/// </summary>
		public static Color ButtonFontColor { get { return ColorFromKey(ButtonFontColorString); } }
		public static Color DarkFontColor { get { return ColorFromKey("DarkFontColor"); } }
		public static Color DefaultBackgroundColor { get { return ColorFromKey("DefaultBackgroundColor"); } }
		public static Color PrimaryAccentColor { get { return ColorFromKey("PrimaryAccentColor"); } }
		public static Color SeparatorColor { get { return ColorFromKey("FaintColor"); } }
	}
}
