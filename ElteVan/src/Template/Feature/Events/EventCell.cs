/*
 * Sizes a list cell that shows an Event by computing its row height from measured text. When the
 * binding context becomes an Event, it narrows the scaled screen width by margins, the disclosure
 * indicator, spacing and an image column when the event has images, then adds the heights of the
 * title, date and description lines to the vertical margins. Other binding contexts leave Height
 * unchanged.
 */
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;

using Autofac;

using Xamarin.Forms;

namespace ElteVan.Template.Feature.Events
{
    public class EventCell : ConfigurableViewCell
    {
        public EventCell()
        {
            this.View = new EventCellView();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            Event t = this.BindingContext as Event;

            if (t != null)
            {
                ITextMeasurement textMeasurement = App.Container.Resolve<ITextMeasurement>();
                double width = App.Container.Resolve<IScreenSize>().GetScaledScreenSize().Width;

                // Determine how many lines the content will occupy
                Thickness margins = TemplateFeatureEventsStylesheet.CalendarEventMargin;
                // The description wraps within this width: a 320-wide screen with margins of 10
                // each, a 20-wide disclosure and spacing of 5 leaves 320 - 10 - 10 - 20 - 5 = 275.
                width = width - margins.Left - margins.Right - EventCellView.DisclosureSize.Width - TemplateFeatureEventsStylesheet.ImageSpacing;

                // An image takes its own column plus one more spacing, so only events with images
                // lose that width.
                int count = t.GetMediaOfType(MediaType.Image).Count;
                if (count > 0)
                {
                    width -= TemplateFeatureEventsStylesheet.ImageSize + TemplateFeatureEventsStylesheet.ImageSpacing;
                }

                string eventTitleFont = null;
                string eventTitleSubFont = null;

                // Custom fonts are set on iOS only; on other platforms the font names passed to
                // the measurement stay null.
                Device.OnPlatform
                (
                    iOS: () => { eventTitleFont = TemplateFeatureEventsStylesheet.EventTitleFont; eventTitleSubFont = TemplateFeatureEventsStylesheet.EventSubTitleFont; },
                    Android: () => {},
                    WinPhone: () => {}
                );

                // Title and date are measured with unbounded width, so each counts as one line;
                // the date line is measured from a single space, giving one line's height in the
                // subtitle font.
                double titleSize = textMeasurement.MeasureTextSize(t.Name, double.MaxValue, TemplateFeatureEventsStylesheet.TitleFontSize, eventTitleFont).Height;
                double dateSize = textMeasurement.MeasureTextSize(" ", double.MaxValue, TemplateFeatureEventsStylesheet.TitleSubFontSize, eventTitleSubFont).Height;
                // The description line is always shown, with the preview text, or the read-more text
                // when the preview is empty.
                double descriptionSize = textMeasurement.MeasureTextSize(!string.IsNullOrEmpty(t.PreviewText) ? t.PreviewText : Mobile.Localization.AppResources.ReadMore, width, TemplateFeatureEventsStylesheet.TitleSubFontSize, eventTitleSubFont).Height;

                this.Height = TemplateFeatureEventsStylesheet.CalendarEventMargin.Top + TemplateFeatureEventsStylesheet.CalendarEventMargin.Bottom + titleSize + dateSize + descriptionSize;
            }
        }
    }
}
