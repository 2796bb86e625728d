/*
 * Records an analytics event by category, action and label; the value defaults to zero.
 */
namespace ElteVan.GUI.Services.Contracts {
	public interface IAnalytics {
		
        void RecordEvent(string category, string action, string label, double value = 0);

	}

}
