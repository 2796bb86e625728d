/*
 * Persistence service that can also store one value under a key for all businesses.
 */
namespace ElteVan.GUI.Services.Contracts {
    public interface ICrossAppStorage : IPersistService {

        void SetValueForAllBusinesses<T>(string key, T value);

    }

}
