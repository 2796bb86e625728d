// Stand-in for ZXing.Net.Mobile.Forms (not served here): the scanner view has no camera. The host feeds
// what the camera would have read with RaiseScanResult; ZXing.Result and BarcodeFormat come from ZXing.Net.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZXing.Mobile
{
	public class MobileBarcodeScanningOptions
	{
		public bool UseNativeScanning { get; set; }
		public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
	}
}

namespace ZXing.Net.Mobile.Forms
{
	public class ZXingScannerView : View
	{
		public event Action<Result> OnScanResult;

		public bool IsScanning { get; set; }
		public ZXing.Mobile.MobileBarcodeScanningOptions Options { get; set; } = new ZXing.Mobile.MobileBarcodeScanningOptions();

		public void AutoFocus()
		{
		}

		public void ToggleTorch()
		{
		}

		/// <summary>Hands a code read by the (absent) camera to the listeners, as the scanner does while it
		/// scans and the code is of a format asked for. Returns whether it was handed on.</summary>
		public bool RaiseScanResult(Result result)
		{
			var formats = Options?.PossibleFormats;
			if (!IsScanning || result == null || (formats != null && formats.Count > 0 && !formats.Contains(result.BarcodeFormat)))
				return false;
			OnScanResult?.Invoke(result);
			return true;
		}
	}
}
