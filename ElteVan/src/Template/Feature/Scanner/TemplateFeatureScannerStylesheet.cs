/*
 * Turns colour keys read from a JSON stylesheet resource into Xamarin colours for the scanner
 * feature. TemplateStyleSerializer loads the JSON on the first read of SharedSerializer and caches
 * the result in a static field. Each colour property on the static class then looks up its key
 * through AppStylesheet on every read.
 */
using ElteVan.GUI;
using ElteVan.GUI.Helpers;
using Xamarin.Forms;

namespace ElteVan.Template.Feature.Scanner
	{
	public static class TemplateFeatureScannerStylesheet
		{
		public static Color BackgroundColor
			{
			get
				{
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.BackgroundColor);
				}
			}

		public static Color InstructionFontColor
			{
			get
				{
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.InstructionFontColor);
				}
			}

		public static Color ScannerViewBackgroundColor
			{
			get
				{
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.ScannerViewBackgroundColor);
				}
			}

		public static Color CancelButtonColor
			{
			get
				{
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.CancelButtonColor);
				}
			}

		public static Color CancelButtonDepressedColor
			{
			get
				{
				// Has no key of its own: the pressed colour is the cancel colour darkened.
				return AppStylesheet.DarkenedColorFromColor (CancelButtonColor);
				}
			}
		}

	public class TemplateStyleSerializer
		{
		public static TemplateStyleSerializer _serializer;

		public TemplateStyleSerializer () {}

		public static TemplateStyleSerializer SharedSerializer
			{
			get
				{
				// Every later call returns the cached instance, and the resource is read again
				// only if _serializer is set back to null.
				if (_serializer == null)
					{
					ResourceReader resourceReader = new ResourceReader ("TemplateFeatureScannerStylesheet.json");
					_serializer = resourceReader.ReadJsonAs <TemplateStyleSerializer> ();
					}
				return _serializer;
				}
			}

		public string BackgroundColor { get; set; }
		public string InstructionFontColor { get; set; }
		public string ScannerViewBackgroundColor { get; set; }
		public string CancelButtonColor { get; set; }
		}
	}
