// Stand-in for Xamarin.Forms.Platform.Android: FormsApplicationActivity runs the Forms Application through the
// activity lifecycle (start, sleep, resume, back button); the renderer bases keep their element and native control
// (nothing draws them: the host shows Application.Current.MainPage itself); ExportRenderer registers as on Android.
using System;
using System.ComponentModel;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
		{
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsApplicationActivity : global::Android.App.Activity
	{
		Application application;
		bool started, paused;

		/// <summary>Makes app the current Forms application and shows it (its main page lays out and appears).</summary>
		protected void LoadApplication(Application app)
		{
			application = app ?? throw new ArgumentNullException(nameof(app));
			Xamarin.Forms.Application.Current = app;
			Xamarin.Forms.Forms.ShowApplication(app);
		}

		protected override void OnCreate(Bundle savedInstanceState) => base.OnCreate(savedInstanceState);

		protected override void OnStart()
		{
			base.OnStart();
			if (started || application == null)
				return;
			started = true;
			application.SendStart();
		}

		protected override void OnResume()
		{
			base.OnResume();
			if (paused)
				application?.SendResume();
			paused = false;
		}

		protected override void OnPause()
		{
			base.OnPause();
			paused = true;
			application?.SendSleep();
		}

		protected override void OnDestroy() => base.OnDestroy();

		protected override void OnActivityResult(int requestCode, global::Android.App.Result resultCode, Intent data) => base.OnActivityResult(requestCode, resultCode, data);

		/// <summary>The page gets the back button first (a NavigationPage pops); else the activity finishes.</summary>
		public override void OnBackPressed()
		{
			if (application?.MainPage?.SendBackButtonPressed() == true)
				return;
			base.OnBackPressed();
		}
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement)
		{
			OldElement = oldElement;
			NewElement = newElement;
		}

		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public static class ColorExtensions
	{
		public static global::Android.Graphics.Color ToAndroid(this Color self)
			=> new global::Android.Graphics.Color((byte)(self.R * 255), (byte)(self.G * 255), (byte)(self.B * 255), (byte)(self.A * 255));
	}

	public class FormsViewGroup : global::Android.Views.ViewGroup
	{
		public FormsViewGroup(Context context) : base(context)
		{
		}
	}

	public class FormsEditText : EditText
	{
		public FormsEditText(Context context) : base(context)
		{
		}
	}

	public abstract class VisualElementRenderer<TElement> : FormsViewGroup where TElement : VisualElement
	{
		protected VisualElementRenderer() : this(Forms.Context)
		{
		}

		protected VisualElementRenderer(Context context) : base(context)
		{
		}

		public TElement Element { get; private set; }

		public global::Android.Views.ViewGroup ViewGroup => this;

		/// <summary>Attaches the element: OnElementChanged, then OnElementPropertyChanged for each change.</summary>
		public void SetElement(TElement element)
		{
			var old = Element;
			if (old != null)
				old.PropertyChanged -= OnElementPropertyChanged;
			Element = element;
			if (element != null)
				element.PropertyChanged += OnElementPropertyChanged;
			OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
		{
		}

		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}
	}

	public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
	{
		protected ViewRenderer()
		{
		}

		protected ViewRenderer(Context context) : base(context)
		{
		}

		public TNativeView Control { get; private set; }

		/// <summary>
		/// Only stores the control; Xamarin.Forms also adds it as the renderer's child view.
		/// </summary>
		protected void SetNativeControl(TNativeView control) => Control = control;
	}

	public class ViewRenderer : ViewRenderer<View, global::Android.Views.View>
	{
		public ViewRenderer(Context context) : base(context)
		{
		}
	}

	public class LabelRenderer : ViewRenderer<Label, TextView>
	{
		public LabelRenderer()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			if (Control == null && e.NewElement != null)
				SetNativeControl(new TextView(Context));
			// Text is copied only when the element changes: with no OnElementPropertyChanged
			// override, later Label.Text changes never reach the TextView, unlike Xamarin.Forms'
			// LabelRenderer.
			Control?.SetText(e.NewElement?.Text, TextView.BufferType.Normal);
		}
	}

	public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
	{
		public EntryRenderer()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			// Creates the control but copies nothing into it and reads nothing back, so Entry.Text
			// and the edit text stay apart, unlike Xamarin.Forms, which keeps them in step.
			if (Control == null && e.NewElement != null)
				SetNativeControl(new FormsEditText(Context));
		}
	}

	public class DatePickerRenderer : ViewRenderer<DatePicker, EditText>
	{
		public DatePickerRenderer()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
		{
			// Only creates the control: it shows no date and opens no date dialog when tapped, as
			// Xamarin.Forms' renderer does.
			if (Control == null && e.NewElement != null)
				SetNativeControl(new EditText(Context));
		}
	}

	public class PickerRenderer : ViewRenderer<Picker, EditText>
	{
		public PickerRenderer()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
		{
			if (Control == null && e.NewElement != null)
				SetNativeControl(new EditText(Context));
		}
	}

	public class BoxRenderer : VisualElementRenderer<BoxView>
	{
		public BoxRenderer()
		{
		}
	}

	public class ScrollViewRenderer : VisualElementRenderer<ScrollView>
	{
		public ScrollViewRenderer()
		{
		}
	}

	public class CellRenderer
	{
	}

	public class ViewCellRenderer : CellRenderer
	{
	}
}
