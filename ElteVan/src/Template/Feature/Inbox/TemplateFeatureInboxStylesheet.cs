/*
 * Turns the inbox style JSON resource into ready-to-use Xamarin.Forms values.
 * TemplateStyleSerializer holds the raw file contents: colour and font entries are keys, and sizes
 * are plain numbers. TemplateFeatureInboxStylesheet reads that resource the first time any
 * property is used. After that, each getter passes its raw key through AppStylesheet again on
 * every access.
 */
using Xamarin.Forms;
using ElteVan.GUI.Helpers;

namespace ElteVan.Template.Feature.Inbox
{
	public class TemplateFeatureInboxStylesheet
	{
		TemplateStyleSerializer _serializer;

		public TemplateFeatureInboxStylesheet ()
		{
		}
		/// <summary>
		/// Each stylesheet instance parses its own copy of the JSON once, on first use. It is
		/// virtual, so a subclass can supply a different source.
		/// </summary>
		protected virtual TemplateStyleSerializer SharedSerializer
		{
			get
			{
				if (_serializer == null) {
					var reader = new ResourceReader ("TemplateFeatureInboxStylesheet.json");
					_serializer = reader.ReadJsonAs<TemplateStyleSerializer> ();
				}
				return _serializer;
			}
		}
		public Color BackgroundColor {
			get {
				return AppStylesheet.ColorFromKey (SharedSerializer.BackgroundColor);
			}
		}
		public Color CellBackgroundColor {
			get {
				return AppStylesheet.ColorFromKey (SharedSerializer.CellBackgroundColor);
			}
		}
		public string StatusFont{
			get {
				return AppStylesheet.FontFromKey (SharedSerializer.StatusFont);
			}
		}
		/// <summary>
		/// Gives the attributes as their string form, which callers such as the inbox list turn
		/// back into FontAttributes with FontAttributeFromFontKey.
		/// </summary>
		public string StatusFontAttribute{
			get {
				return AppStylesheet.FontAttributeFromFontKey (SharedSerializer.StatusFont).ToString();
			}
		}
		public string DateFont{
			get {
				return AppStylesheet.FontFromKey (SharedSerializer.DateFont);
			}
		}
		public string DateFontAttribute{
			get {
				return AppStylesheet.FontAttributeFromFontKey (SharedSerializer.DateFont).ToString();
			}
		}
		/// <summary>
		/// Gets its value from the already-stringified DateFontAttribute. TitleFontAttributeValue
		/// instead passes the raw title font key.
		/// </summary>
		public FontAttributes DateFontAttributeValue
		{
			get{
				return AppStylesheet.FontAttributeFromFontKey (DateFontAttribute);
			}
		}
		public string TitleFont{
			get {
				return AppStylesheet.FontFromKey (SharedSerializer.TitleFont);
			}
		}
		public string TitleFontAttribute{
			get {
				return AppStylesheet.FontAttributeFromFontKey (SharedSerializer.TitleFont).ToString();
			}
		}
		public FontAttributes TitleFontAttributeValue
		{
			get{
				return AppStylesheet.FontAttributeFromFontKey (SharedSerializer.TitleFont);
			}
		}
		public double TitleFontSize{
			get {
				return SharedSerializer.TitleFontSize;
			}
		}
		public double DateFontSize{
			get {
				return SharedSerializer.DateFontSize;
			}
		}
		public double ContentFontSize {
			get {
				return SharedSerializer.ContentFontSize;
			}
		}
		public Color FontColor {
			get {
				return AppStylesheet.ColorFromKey (SharedSerializer.FontColor);
			}
		}
		public Color UnreadIndicatorColor {
			get {
				return AppStylesheet.ColorFromKey (SharedSerializer.UnreadIndicatorColor);
			}
		}
		public double UnreadDotSize{
			get {
				return SharedSerializer.UnreadDotSize;
			}
		}
		public double MessageCellHeight {
			get {
				return SharedSerializer.MessageCellHeight;
			}
		}
		/// <summary>
		/// The string is parsed on every access with Xamarin.Forms' ThicknessTypeConverter. For
		/// example, "10" gives 10 on all sides, "10,5" gives 10 left and right and 5 top and
		/// bottom, and "1,2,3,4" gives left, top, right and bottom.
		/// </summary>
		public Thickness MessageMargin {
			get {
				TypeConverter converter = new ThicknessTypeConverter ();
				return (Thickness)converter.ConvertFromInvariantString (SharedSerializer.MessageMargin);
			}
		}
	}

	/// <summary>
	/// Plain shape for the JSON deserialiser: property names must match the keys in
	/// TemplateFeatureInboxStylesheet.json.
	/// </summary>
	public class TemplateStyleSerializer
	{
		public TemplateStyleSerializer ()
		{
		}
		public string BackgroundColor { get; set; }
		public string CellBackgroundColor { get; set; }
		public string StatusFont { get; set; }
		public string DateFont { get; set; }
		public string TitleFont { get; set; }
		public double TitleFontSize { get; set; }
		public double DateFontSize { get; set; }
		public string FontColor { get; set; }
		public string UnreadIndicatorColor { get; set; }
		public double ContentFontSize { get; set; }
		public double UnreadDotSize { get; set; }
		public double MessageCellHeight { get; set; }
		public string MessageMargin { get; set; }
	}
}
