/*
 * Contract carrying a settable list of message category ID strings.
 */
using System.Collections.Generic;

namespace ElteVan.GUI.Contracts {

    public interface IMessageCategoryIDs {

        List<string> CategoryIDs { get; set;}
        
    }

}
