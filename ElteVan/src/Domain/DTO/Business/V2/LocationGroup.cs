/*
 * Named location group identified by a Guid, with its media.
 */
using System;
using System.Collections.Generic;

namespace ElteVan.Domain.DTO.Business.V2
{
    public class LocationGroup
    {
		public LocationGroup ()
		{
		}

		public Guid GroupID { get; set; }

		public string Name { get; set; }

		public IList<Media> Media { get; set; }
    }
}
