/*
 * A modal web page for recovering a login. The web content can call the registered "Close"
 * callback to dismiss the modal. Once the page is hidden, the login page is presented again.
 * Setting Parameters turns the pairs into a query string on the forgot-password API URL and loads
 * it through UrlString.
 */
using System;
using System.Collections.Generic;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Views;
using ElteVan.Mobile;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;

namespace ElteVan.GUI.Login
{
	public class ForgotLoginPage : WebModalPage, IForgotLogin
	{
		Dictionary<string, string> _parameters;

		public ForgotLoginPage ()
		{
			Title = AppResources.ForgotPassword;
			GetWebView ().WebViewBackingColor = AppStylesheet.ColorFromKey ("DefaultBackgroundColor");
			GetWebView().RegisterCallback("Close", (str) =>
				{
					Device.BeginInvokeOnMainThread(() => PagePresenter.ModalPresenter.DismissModalPage());
				});
		}


		public override void PageWasHidden ()
		{
			Device.BeginInvokeOnMainThread ( () => {
				// The as-cast yields null when the factory's view is not an IPresentationStyle,
				// and then nothing is presented.
				var loginView = ViewFactory.GetViewWithType ("LoginPage") as IPresentationStyle;
				
				if (loginView != null)
					PagePresenter.PresentPage (loginView );
				} );
		}
		
		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			
		}


		public Dictionary<string,string> Parameters 
		{
			get
			{
				return _parameters;
			}
			set
			{
				_parameters = value;
				// A null value leaves UrlString as it was.
				if (_parameters != null)
				{
				
					var baseUrl = ApiUrls.Forgot().ToString();
					var count = _parameters.Count;
				
					// If the base URL already has a query, the pairs are joined with "&"; an empty
					// dictionary still appends this lone separator.
					var query = baseUrl.IndexOf("?") == -1 ? "?" : "&" ; 
					foreach (var param in _parameters)
					{
						// Counting down before the check puts "&" between pairs but not after the
						// last: {a=1, b=2} gives "?a=1&b=2".
						count--;
						query += param.Key + "=";
						query += param.Value;
						if (count > 0)
							query+= "&";	
					}
				
				
					UrlString = baseUrl + query;
				}	
			}
		}
	}
}
