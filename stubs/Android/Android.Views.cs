// Stand-in for Mono.Android's Android.Views, Android.Widget, Android.Webkit, Android.Graphics, Android.Util and
// Android.Animation: headless views. They keep what is set on them; a TextView measures its text with a plain
// fixed-width font model; the display has a host-settable size; animations run straight to their end.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	public enum MeasureSpecMode
	{
		Unspecified = 0,
		Exactly = 0x40000000,
		AtMost = unchecked((int)0x80000000),
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
	}

	[Flags]
	public enum GravityFlags
	{
		Start = 0x800003,
		End = 0x800005,
		CenterVertical = 0x10,
		Center = 0x11,
	}

	public enum TextAlignment
	{
		Center = 4,
		ViewStart = 5,
		ViewEnd = 6,
	}

	public interface IViewParent : IJavaObject
	{
		void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
	}

	public class View : Java.Lang.Object
	{
		public View(Context context) { Context = context; }

		public Context Context { get; }
		public int Width { get; protected set; }
		public int Height { get; protected set; }
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }
		public int ScrollX { get; private set; }
		public int ScrollY { get; private set; }
		public IViewParent Parent { get; internal set; }
		public Color BackgroundColor { get; private set; }

		public static class MeasureSpec
		{
			const int ModeMask = unchecked((int)0xC0000000);

			public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);
			public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
			public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
		}

		public void Measure(int widthMeasureSpec, int heightMeasureSpec)
		{
			OnMeasure(widthMeasureSpec, heightMeasureSpec);
		}

		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
		}

		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
		{
			MeasuredWidth = measuredWidth;
			MeasuredHeight = measuredHeight;
		}

		public virtual void SetBackgroundColor(Color color) => BackgroundColor = color;
		/// <summary>
		/// Ignored here, as are Invalidate and Draw: no view is ever drawn, whereas Android skips
		/// or schedules drawing.
		/// </summary>
		public void SetWillNotDraw(bool willNotDraw) { }
		public void GetDrawingRect(Rect outRect) => outRect.Set(ScrollX, ScrollY, ScrollX + Width, ScrollY + Height);
		public void Invalidate() { }
		public virtual void Draw(Canvas canvas) { }
		public virtual bool OnTouchEvent(MotionEvent e) => false;
		public virtual bool PerformClick() => false;
		public void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);
		/// <summary>
		/// Only stores the offsets; Android also calls OnScrollChanged and redraws the view.
		/// </summary>
		public virtual void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
	}

	public class ViewGroup : View, IViewParent
	{
		public ViewGroup(Context context) : base(context) { }

		public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;
		public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) { }
	}

	public sealed class MotionEvent : Java.Lang.Object
	{
		readonly float x, y;

		public MotionEvent(MotionEventActions action, float x, float y)
		{
			Action = action;
			this.x = x;
			this.y = y;
		}

		public MotionEventActions Action { get; }
		public float GetX() => x;
		public float GetY() => y;

		public void GetPointerCoords(int pointerIndex, PointerCoords outPointerCoords)
		{
			outPointerCoords.X = x;
			outPointerCoords.Y = y;
		}

		public class PointerCoords : Java.Lang.Object
		{
			public float X { get; set; }
			public float Y { get; set; }
		}
	}

	public interface IWindowManager : IJavaObject
	{
		Display DefaultDisplay { get; }
	}

	sealed class WindowManager : Java.Lang.Object, IWindowManager
	{
		internal static readonly WindowManager Instance = new WindowManager();

		public Display DefaultDisplay { get; } = new Display();
	}

	/// <summary>The screen: its size and density.</summary>
	public class Display : Java.Lang.Object
	{
		/// <summary>
		/// Fixed values: every view, metric and touch slop in this stub sees a 1080 by 1920 screen
		/// at density 3 (480 dpi), whatever the host machine is.
		/// </summary>
		public static int WidthPixels { get; } = 1080;
		public static int HeightPixels { get; } = 1920;
		public static float Density { get; } = 3f;

		public void GetMetrics(DisplayMetrics outMetrics)
		{
			outMetrics.WidthPixels = WidthPixels;
			outMetrics.HeightPixels = HeightPixels;
			outMetrics.Density = Density;
			outMetrics.ScaledDensity = Density;
			outMetrics.DensityDpi = (int)(Density * 160);
		}
	}

	public class ViewConfiguration : Java.Lang.Object
	{
		/// <summary>
		/// Android's default slop of 8 dp, here 24 pixels.
		/// </summary>
		public int ScaledTouchSlop => (int)(8 * Display.Density);

		public static ViewConfiguration Get(Context context) => new ViewConfiguration();
	}

	public class Window : Java.Lang.Object
	{
		public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
	}

	public class WindowManagerLayoutParams : Java.Lang.Object
	{
		public float ScreenBrightness { get; set; } = -1f;
	}
}

namespace Android.Views.Animations
{
	public class DecelerateInterpolator : Java.Lang.Object, Android.Animation.ITimeInterpolator
	{
		public float GetInterpolation(float input) => 1f - (1f - input) * (1f - input);
	}
}

namespace Android.Animation
{
	public interface ITimeInterpolator : IJavaObject
	{
		float GetInterpolation(float input);
	}

	/// <summary>Headless animator: Start() goes straight to the last value and ends.</summary>
	public class ValueAnimator : Java.Lang.Object
	{
		int[] values;

		public Java.Lang.Object AnimatedValue { get; private set; }

		public event EventHandler<AnimatorUpdateEventArgs> Update;
		public event EventHandler AnimationPause;
		public event EventHandler AnimationEnd;

		public static ValueAnimator OfInt(params int[] values) => new ValueAnimator { values = values, AnimatedValue = new Java.Lang.Integer(values[0]) };

		/// <summary>
		/// The interpolator is ignored here, since Start never passes through in-between values.
		/// </summary>
		public void SetInterpolator(ITimeInterpolator value) { }

		/// <summary>
		/// Runs synchronously inside the call with no duration: OfInt(0, 100).Start() raises Update
		/// once with 100, then AnimationEnd. Android raises Update on each frame over the
		/// animation's duration.
		/// </summary>
		public void Start()
		{
			AnimatedValue = new Java.Lang.Integer(values[values.Length - 1]);
			Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
			AnimationEnd?.Invoke(this, EventArgs.Empty);
		}

		public void Pause() => AnimationPause?.Invoke(this, EventArgs.Empty);

		public class AnimatorUpdateEventArgs : EventArgs
		{
			public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }

			public ValueAnimator Animation { get; }
		}
	}
}

namespace Android.Util
{
	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; }
		public int DensityDpi { get; set; }
		public float ScaledDensity { get; set; }
		public int WidthPixels { get; set; }
		public int HeightPixels { get; set; }
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2,
	}

	/// <summary>The device log: written to standard error.</summary>
	public static class Log
	{
		/// <summary>
		/// Always answers 0; Android's Log.d answers the number of bytes written.
		/// </summary>
		public static int Debug(string tag, string msg)
		{
			Console.Error.WriteLine("D/" + tag + ": " + msg);
			return 0;
		}
	}
}

namespace Android.Widget
{
	using Android.Views;

	public class TextView : View
	{
		public TextView(Context context) : base(context) { }

		public enum BufferType
		{
			Normal = 0,
		}

		public string Text { get; private set; } = string.Empty;
		public string Hint { get; set; }
		public Typeface Typeface { get; set; }
		public GravityFlags Gravity { get; set; }
		public Android.Views.TextAlignment TextAlignment { get; set; }
		public Color TextColor { get; private set; }

		/// <summary>The text size in pixels.</summary>
		public float TextSize { get; set; } = 14 * Android.Views.Display.Density;

		public void SetText(string text, BufferType type) => Text = text ?? string.Empty;

		public void SetTextSize(ComplexUnitType unit, float size) => TextSize = unit == ComplexUnitType.Px ? size : size * Android.Views.Display.Density;

		public void SetTextColor(Color color) => TextColor = color;

		/// <summary>
		/// Ignored here: the hint keeps no colour.
		/// </summary>
		public void SetHintTextColor(Color color) { }

		/// <summary>Lays the text out in a fixed-width font (each character half the text size wide, lines 1.2 sizes high),
		/// wrapping words at the width the spec allows.</summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			float charWidth = TextSize / 2;
			int maxWidth = MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Unspecified ? int.MaxValue : MeasureSpec.GetSize(widthMeasureSpec);
			int perLine = Math.Max(1, (int)(maxWidth / charWidth));
			int lines = 0, widest = 0;
			foreach (var paragraph in Text.Split('\n'))
			{
				int length = 0;
				lines++;
				foreach (var word in paragraph.Split(' '))
				{
					int add = length == 0 ? word.Length : word.Length + 1;
					if (length > 0 && length + add > perLine)
					{
						lines++;
						length = word.Length;
					}
					else
						length += add;
					for (; length > perLine; length -= perLine)
						lines++;
					widest = Math.Max(widest, Math.Min(length, perLine));
				}
				widest = Math.Max(widest, Math.Min(length, perLine));
			}
			SetMeasuredDimension((int)Math.Ceiling(widest * charWidth), (int)Math.Ceiling(lines * TextSize * 1.2f));
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { }
	}
}

namespace Android.Webkit
{
	public enum MixedContentHandling
	{
		AlwaysAllow = 0,
		NeverAllow = 1,
		CompatibilityMode = 2,
	}

	public class WebSettings : Java.Lang.Object
	{
		public MixedContentHandling MixedContentMode { get; set; } = MixedContentHandling.NeverAllow;
	}

	public class WebView : Android.Views.ViewGroup
	{
		public WebView(Context context) : base(context) { }

		public WebSettings Settings { get; } = new WebSettings();
	}
}

namespace Android.Graphics
{
	public struct Color
	{
		public Color(byte r, byte g, byte b, byte a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		public byte R { get; }
		public byte G { get; }
		public byte B { get; }
		public byte A { get; }
	}

	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
	}

	public class Typeface : Java.Lang.Object
	{
		Typeface(string family, TypefaceStyle style)
		{
			Family = family;
			Style = style;
		}

		public string Family { get; }
		public TypefaceStyle Style { get; }

		public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);

		public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName ?? Default.Family, style);

		/// <summary>Loads a font file from the assets; as on Android, a missing file fails.</summary>
		public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
		{
			try
			{
				mgr.Open(path).Dispose();
			}
			catch (Java.IO.FileNotFoundException)
			{
				throw new Java.Lang.RuntimeException("native typeface cannot be made");
			}
			return new Typeface(Path.GetFileNameWithoutExtension(path), TypefaceStyle.Normal);
		}
	}

	public class Rect : Java.Lang.Object
	{
		public int Left, Top, Right, Bottom;

		public void Set(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public void Inset(int dx, int dy) => Set(Left + dx, Top + dy, Right - dx, Bottom - dy);
	}

	public class RectF : Java.Lang.Object
	{
		public float Left, Top, Right, Bottom;

		public RectF(Rect r)
		{
			Left = r.Left;
			Top = r.Top;
			Right = r.Right;
			Bottom = r.Bottom;
		}
	}

	public class Paint : Java.Lang.Object
	{
		public Color Color { get; set; }
		public bool AntiAlias { get; set; }
		public float StrokeWidth { get; set; }

		public void SetStyle(Style style) { }

		public enum Style
		{
			Fill = 0,
			Stroke = 1,
		}
	}

	public class Canvas : Java.Lang.Object
	{
		/// <summary>
		/// Draws nothing.
		/// </summary>
		public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public int MinimumWidth { get; set; }
		public int MinimumHeight { get; set; }
	}
}
