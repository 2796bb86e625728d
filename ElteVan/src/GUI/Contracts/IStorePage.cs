/*
 * Contract for a store page that gets and sets a category ID string.
 */
using ElteVan.GUI.Models;

namespace ElteVan.GUI.Contracts {
    public interface IStorePage {

        string CategoryID {get; set;}  
    
  }
}
