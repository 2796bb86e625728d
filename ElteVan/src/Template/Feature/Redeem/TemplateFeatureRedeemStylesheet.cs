/*
 * Supplies the redeem feature's colors, fonts and sizes by reading them once from a JSON resource
 * and turning its string keys into usable values. TemplateFeatureRedeemStylesheet exposes static
 * getters, and each one goes through TemplateStyleSerializer.SharedSerializer. That property loads
 * "TemplateFeatureRedeemStylesheet.json" through ResourceReader on first access and keeps the
 * result in a static field. AppStylesheet turns the keys into values, while sizes and heights pass
 * through unchanged. Only the loaded object is kept, so the conversions are redone on every read.
 */
using System;
using Xamarin.Forms;
using ElteVan.GUI.Helpers;

namespace ElteVan.Template.Feature.Redeem
{
  public static class TemplateFeatureRedeemStylesheet
  {
    public static Color BackgroundColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.BackgroundColor); } }
    public static Color FontColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.FontColor); } }

    public static String RedemptionCodeFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.RedemptionCodeFont); } }
    /// <summary>
    /// The attribute comes from the same key as the font name, so one JSON entry sets both the
    /// family and the style.
    /// </summary>
    public static FontAttributes RedemptionCodeFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.RedemptionCodeFont); } }

    public static String RedemptionRewardNameFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.RedemptionRewardNameFont); } }
    public static FontAttributes RedemptionRewardNameFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.RedemptionRewardNameFont); } }
    public static double RedemptionRewardNameFontSize { get { return TemplateStyleSerializer.SharedSerializer.RedemptionRewardNameFontSize; } }

    public static String RedemptionTextFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.RedemptionTextFont); } }
    public static FontAttributes RedemptionTextFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.RedemptionTextFont); } }
    public static double RedemptionTextFontSize { get { return TemplateStyleSerializer.SharedSerializer.RedemptionTextFontSize; } }

    public static String RedemptionExpirationFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.RedemptionExpirationFont); } }
    public static FontAttributes RedemptionExpirationFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.RedemptionExpirationFont); } }
    public static Color ExpirationFontColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.ExpirationFontColor); } }

    public static Color CloseButtonColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.CloseButtonColor); } }
    /// <summary>
    /// The pressed color is derived from CloseButtonColor rather than read from its own key, so
    /// changing the base color changes both.
    /// </summary>
    public static Color CloseButtonDepressedColor { get { return AppStylesheet.DarkenedColorFromColor(CloseButtonColor); } }

    public static Color TTLProgressColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.TTLProgressColor); } }
    public static double ProgressBarHeight { get { return TemplateStyleSerializer.SharedSerializer.ProgressBarHeight; } }
  }

  public class TemplateStyleSerializer
  {
    #region Stylesheet Setup Functions

    /// <summary>
    /// Holds the shared instance. Because the field is public, setting it replaces what every
    /// getter sees, and setting it to null makes the next access reload the file.
    /// </summary>
    public static TemplateStyleSerializer _serializer;
    public TemplateStyleSerializer() { }

    public static TemplateStyleSerializer SharedSerializer
    {
      get
      {
        // If ReadJsonAs returns null, this check stays true, so the file is read again on the next
        // access.
        if (_serializer == null)
        {
          ResourceReader resources = new ResourceReader("TemplateFeatureRedeemStylesheet.json");
          _serializer = resources.ReadJsonAs<TemplateStyleSerializer>();
        }
        return _serializer;
      }
    }

    #endregion

    /// <summary>
    /// The color and font properties hold keys that AppStylesheet resolves, not ready-to-use
    /// values.
    /// </summary>
    public String BackgroundColor { get; set; }
    public String FontColor { get; set; }

    public String RedemptionCodeFont { get; set; }

    public String RedemptionRewardNameFont { get; set; }
    /// <summary>
    /// Numeric sizes reach the stylesheet getters unchanged.
    /// </summary>
    public double RedemptionRewardNameFontSize { get; set; }

    public String RedemptionTextFont { get; set; }
    public double RedemptionTextFontSize { get; set; }

    public String RedemptionExpirationFont { get; set; }
    public String ExpirationFontColor { get; set; }

    public String CloseButtonColor { get; set; }

    public String TTLProgressColor { get; set; }
    public double ProgressBarHeight { get; set; }
  }

}
