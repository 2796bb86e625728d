/*
 * Stores and returns a single push token string through SetToken and GetToken.
 */
namespace ElteVan.GUI.Services.Contracts {
    public interface IPushTokenStorage {

        void SetToken(string value);

        string GetToken();
    }

}
