/*
 * Contract for a web page presenter: its URL string and the color behind its web view.
 */
using Xamarin.Forms;

namespace ElteVan.GUI.Contracts {
	public interface IWebPagePresenter {

		string UrlString { get; set; }

		Color WebViewBackingColor { get; set; }
	}

}
