/*
 * Scanner that starts a scan and, as an IPagePresenterConsumer, is handed the page presenter.
 */
namespace ElteVan.GUI.Contracts {
	public interface IScanner : IPagePresenterConsumer {
		void Scan();
	}

}
