/*
 * Data holder for a sponsor: identifier, link, name, an Address as its location, and media.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.DTO.Business.V2
{
    public class Sponsor
    {
        public Sponsor()
        {
        }

        public string ID { get; set; }
        public string URL { get; set; }
        public string Name { get; set; }
        public Address Location { get; set; }
        public List<Media> Media { get; set; }
    }
}
