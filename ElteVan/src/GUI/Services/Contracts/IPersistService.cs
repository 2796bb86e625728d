/*
 * Generic keyed storage whose GetValue also returns an out flag named valueForThisBusiness.
 */
using System;

namespace ElteVan.GUI.Services.Contracts {

	public interface IPersistService {
		
		void SetValue<T>(String key, T value);
		
		T GetValue<T>(String key, out bool valueForThisBusiness);

	}
}
