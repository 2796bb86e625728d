/*
 * Gives the ways-to-earn background colour by reading a colour key from a JSON resource and
 * resolving it through `AppStylesheet.ColorFromKey`. The resource is parsed the first time it is
 * needed and then cached.
 */
using System;
using ElteVan.GUI.Helpers;
using Xamarin.Forms;
using ElteVan.GUI.Models;

namespace ElteVan.Template.Feature.WaysToEarn
{
  public static class TemplateFeatureWaysToEarnStylesheet
	{
		public static Color BackgroundColor {
			get {
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.BackgroundColor);
			}
		}
  }

  public class TemplateStyleSerializer {
		/// <summary>
		/// Public static cache for `SharedSerializer`. Once it holds a value, the JSON is not read
		/// again.
		/// </summary>
		public static TemplateStyleSerializer _serializer;

		public TemplateStyleSerializer ()
		{
			
		}

		public static TemplateStyleSerializer SharedSerializer {
			get {
				if (_serializer == null) {
					ResourceReader reader = new ResourceReader ("TemplateFeatureWaysToEarnStylesheet.json");
					_serializer = reader.ReadJsonAs<TemplateStyleSerializer> ();
				}
				return _serializer;
			}
		}

		/// <summary>
		/// Holds a colour key, not a colour; `ColorFromKey` turns it into a `Color`.
		/// </summary>
		public String BackgroundColor {
			get;
			set;
		}
  }
}
