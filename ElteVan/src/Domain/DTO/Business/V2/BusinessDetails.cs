/*
 * Business profile holding its reward programs, social accounts keyed by ClaimType, website, media
 * and beacon configuration.
 */
using System.Collections.Generic;
using ElteVan.Domain.DTO.User.V2;

namespace ElteVan.Domain.DTO.Business.V2
{
	public class BusinessDetails
	{
		public BusinessDetails ()
		{
		}

		public string ID { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public List<RewardProgram> Programs { get; set; }

		public Dictionary<ClaimType, string> SocialAccounts { get; set; }

		public string BusinessURL { get; set; }

		public List<Media> Media { get; set; }

        public BeaconConfiguration BeaconConfig { get; set; }
	}
}
