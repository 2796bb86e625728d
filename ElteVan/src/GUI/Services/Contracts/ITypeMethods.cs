/*
 * Checks whether T is assignable from the given source type, returning a boolean.
 */
using System;


namespace ElteVan.GUI.Services.Contracts {
    public interface ITypeMethods {
        bool IsAssignableFrom<T>(Type sourceType);
    }
}
