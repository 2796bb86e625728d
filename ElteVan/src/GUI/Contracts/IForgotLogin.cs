/*
 * Contract for a forgot-login screen that receives a settable string-to-string parameter
 * dictionary.
 */
using System;

namespace ElteVan.GUI.Contracts {

	public interface IForgotLogin {

		System.Collections.Generic.Dictionary<String, String> Parameters { get; set; }
		
	}

}
