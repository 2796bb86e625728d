/*
 * Supplies the point counter's styling from a JSON resource that is loaded once into
 * TemplateStyleSerializer.SharedSerializer. The static class turns the stored color and font keys
 * into colors, font families and font attributes through AppStylesheet on each read, and passes
 * sizes, spacings and the line flag through unchanged. BasicPointCounterStylesheet copies the
 * cell-level values (background color, paddings, text color and spacing) into a
 * HomeCellModelStylesheet, which the counter view assigns as its default stylesheet.
 */
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Models;
using ElteVan.Mobile;
using Xamarin.Forms;

namespace ElteVan.Template.Module.BasicPointCounter
{
  /// <summary>
  /// Nothing is cached here: each getter resolves its key again on every read.
  /// </summary>
  public static class TemplateModuleBasicPointCounterStylesheet
  {
    public static Color PointsStandardFontColor
    {
      get
      {
        return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.PointsStandardFontColor);
      }
    }

    public static Color PointsLabelStandardFontColor
    {
      get
      {
        return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.PointsLabelStandardFontColor);
      }
    }

    public static Color PointsDepressedFontColor 
    { 
      get
      {
        return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.PointsDepressedFontColor);
      }
    }

    public static string PointsLabelFont
    {
      get
      {
        return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.PointsLabelFont);
      }
    }

    /// <summary>
    /// The attributes come from the same key as PointsLabelFont rather than from a key of their
    /// own.
    /// </summary>
    public static FontAttributes PointsLabelFontAttributes
    {
      get
      { 
        return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.PointsLabelFont);
      }
    }

    public static double PointsLabelFontSize
    {
      get
      {
        return TemplateStyleSerializer.SharedSerializer.PointsLabelFontSize;
      }
    }

    public static string PointsNameFont
    {
      get
      {
        return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.PointsNameFont);
      }
    }

    public static FontAttributes PointsNameFontAttributes
    {
      get
      { 
        return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.PointsNameFont);
      }
    }

    public static double PointsNameFontSize
    {
      get
      {
        return TemplateStyleSerializer.SharedSerializer.PointsNameFontSize;
      }
    }

    public static double StackSpacing
    {
      get
      {
        return TemplateStyleSerializer.SharedSerializer.StackSpacing;
      }
    }

    public static double LoginStackSpacing
    {
      get
      {
        return TemplateStyleSerializer.SharedSerializer.LoginStackSpacing;
      }
    }

    public static string LoginButtonFont
    {
      get
      {
        return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.LoginButtonFont);
      }
    }

    public static double LoginButtonFontSize
    {
      get
      {
        return TemplateStyleSerializer.SharedSerializer.LoginButtonFontSize;
      }
    }

    public static FontAttributes LoginButtonFontAttributes
    {
      get
      {
        return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.LoginButtonFont);
      }
    }

    /// <summary>
    /// Reads the LoginLabelStandardFontColor key, the same one the LoginLabelStandardFontColor
    /// property resolves, so the two always return the same color.
    /// </summary>
    public static Color LoginButtonFontColor
    {
      get
      {
        return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.LoginLabelStandardFontColor);
      }
    }

    /// <summary>
    /// Has no JSON key of its own and always follows PointsDepressedFontColor.
    /// </summary>
    public static Color LoginButtonFontDepressedColor
    {
      get
      {
        return PointsDepressedFontColor;
      }
    }

    public static string LoginWelcomeFont
    {
      get
      {
        return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.LoginWelcomeFont);
      }
    }

    public static double LoginWelcomeFontSize
    {
      get
      {
        return TemplateStyleSerializer.SharedSerializer.LoginWelcomeFontSize;
      }
    }

    public static FontAttributes LoginWelcomeFontAttributes
    {
      get
      {
        return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.LoginWelcomeFont);
      }
    }

    public static Color LoginWelcomeStandardFontColor
    {
      get
      {
        return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.LoginWelcomeStandardFontColor);
      }
    }

    public static Color LoginLabelStandardFontColor
    {
      get
      {
        return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.LoginLabelStandardFontColor);
      }
    }

    public static Color LoginButtonBackgroundColor
    {
      get
      {
        return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.LoginButtonBackgroundColor);
      }
    }

    public static Color LoginButtonDepressedBackgroundColor
    {
      get
      {
        return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.LoginButtonDepressedBackgroundColor);
      }
    }

    /// <summary>
    /// Read in the counter's constructor, where true makes all four lines transparent.
    /// </summary>
    public static bool HideLines
    {
      get
      {
        return TemplateStyleSerializer.SharedSerializer.HideLines;
      }
    }
  }

  /// <summary>
  /// The JSON strings are handed over as they are, whereas the static class resolves its color keys
  /// through AppStylesheet first.
  /// </summary>
  public class BasicPointCounterStylesheet : HomeCellModelStylesheet
  {
    public BasicPointCounterStylesheet()
    {
      BackgroundColor = TemplateStyleSerializer.SharedSerializer.BackgroundColor;
      BackgroundPadding = TemplateStyleSerializer.SharedSerializer.BackgroundPadding;
      ContentPadding = TemplateStyleSerializer.SharedSerializer.ContentPadding;
      TextColor = TemplateStyleSerializer.SharedSerializer.PointsStandardFontColor;
      Spacing = TemplateStyleSerializer.SharedSerializer.StackSpacing;
    }
  }

  public class TemplateStyleSerializer
  {
    /// <summary>
    /// Backing field for SharedSerializer. While it is null, the next read of SharedSerializer
    /// loads the JSON.
    /// </summary>
    public static TemplateStyleSerializer _serializer;

    public static TemplateStyleSerializer SharedSerializer
    {
      get
      {
        // The first access reads and deserializes the JSON resource, and later accesses return
        // that same instance.
        if (_serializer == null)
        {
          var resourceReader = new ResourceReader("TemplateModuleBasicPointCounterStylesheet.json");
          _serializer = resourceReader.ReadJsonAs<TemplateStyleSerializer>();
        }
        return _serializer;
      }
    }

    public TemplateStyleSerializer()
    {
    }
    // Points colors and fonts
    public string PointsStandardFontColor { get; set; }

    /// <summary>
    /// Like the other color strings that the static class reads, this is a key passed to
    /// AppStylesheet.ColorFromKey.
    /// </summary>
    public string PointsLabelStandardFontColor { get; set; }

    public string PointsDepressedFontColor { get; set; }

    /// <summary>
    /// The font strings are keys that FontFromKey and FontAttributeFromFontKey both resolve.
    /// </summary>
    public string PointsLabelFont { get; set; }

    /// <summary>
    /// Sizes and spacings are used exactly as stored, with no conversion.
    /// </summary>
    public double PointsLabelFontSize { get; set; }

    public string PointsNameFont { get; set; }

    public double PointsNameFontSize { get; set; }

    // General
    public double StackSpacing { get; set; }

    // Cell colors and fonts
    public string BackgroundColor { get; set; }
    //ex "21, 0, 433, 533"
    public string BackgroundPadding { get; set; }
    //ex "21, 0, 433, 533"
    public string ContentPadding { get; set; }

    /// <summary>
    /// Passed to ColorFromKey as a key, like the other color fields.
    /// </summary>
    public string LoginButtonBackgroundColor { get; set; }

    public string LoginButtonDepressedBackgroundColor { get; set; }

    public double LoginStackSpacing { get; set; }

    public string LoginButtonFont { get; set; }

    public double LoginButtonFontSize { get; set; }

    public string LoginWelcomeFont { get; set; }

    public double LoginWelcomeFontSize { get; set; }

    public string LoginWelcomeStandardFontColor { get; set; }

    public string LoginLabelStandardFontColor { get; set; }

    /// <summary>
    /// Read on every HideLines access; false leaves the lines visible.
    /// </summary>
    public bool HideLines { get; set; }
  }
}
