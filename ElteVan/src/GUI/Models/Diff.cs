/*
 * Carries three lists, deleted, existing and new, together as one result value.
 */
using System.Collections.Generic;

namespace ElteVan.GUI.Models
{
    public class Diff<T>
    {
        public Diff()
        {
        }

        public IList<T> Deleted { get; set; }

        public IList<T> Existing { get; set; }

        public IList<T> New { get; set; }
    }
}
