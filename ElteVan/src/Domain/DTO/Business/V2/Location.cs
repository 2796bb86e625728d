using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.Business.V2
{
    /// <summary>
    /// A store location. Group is filled in by the client from the cached location groups.
    /// </summary>
    public class Location
    {
		public Location ()
		{
		}

		public string ID { get; set; }
		public string Name { get; set; }
		public string PhoneNumber { get; set; }
		public string Email { get; set; }
		public Address Address { get; set; }
		public List<Guid> GroupIDs { get; set; }
		[JsonIgnore]
		public LocationGroup Group { get; set; }
		public HoursOfOperation HoursOfOperation { get; set; }
		public List<SocialLink> SocialLinks { get; set; }
    }
}
