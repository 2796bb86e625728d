/*
 * Social link serialized as type and url. A new link defaults to the Website type with a null Url.
 */
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.Business.V2
{
    public class SocialLink
    {
        public SocialLink()
        {
            this.Url = null;
            this.Type = SocialType.Website;
        }

        [JsonProperty(PropertyName = "type")]
        public SocialType Type { get; set; }

        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }
    }
}
