/*
 * Reads a configured string through AppStrings and treats it as a boolean support flag.
 */
namespace ElteVan.GUI.Helpers {
    using ElteVan.GUI;
    using ElteVan.GUI.Contracts;
    using ElteVan.GUI.Models;
    using System;
    using System.Text;
    using ZXing;

    /// <summary>
    /// Repository for safe BarcodeFormat Helper methods
    /// </summary>
    public static class BarcodeFormatHelper
    {
		#region Methods
		public static bool IsSupported(string codeConst)
		{
			bool result = false;
			// Text that is not true or false, in any case, leaves result false, meaning
			// unsupported.
			Boolean.TryParse(AppStrings.GetString(codeConst), out result);
			return result;
		}
		#endregion
	}
}
