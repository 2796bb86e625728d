/*
 * Reports as a boolean whether a network connection is currently available.
 */
namespace ElteVan.GUI.Services.Contracts {
	public interface INetworkConnectionService {
		
		bool IsNetworkAvailable();
		
	}

}
