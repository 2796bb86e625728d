using System;
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.Business.V2
{
    /// <summary>
    /// Uses its own converter so the polymorphic PushActionConverter is not applied again while
    /// reading.
    /// </summary>
    [JsonConverter(typeof(User.V2.StandardConverter))]
	public class PushNavigationAction : PushAction
	{
		public PushNavigationAction ()
		{
		}

		public PageCategory Navigation { get; set; }

        /// <summary>
        /// Think of it as a way to specify a sub category.
        /// For example, if PageCategory is Message, this could be the message Id.
        /// If PageCategory is Reward, this could be RewardStoreItem.ID.
        /// If PageCategory is Program, this could be Program.ID.
        /// </summary>
		public string Identifier { get; set; }

		public override PushActionType Type
		{
			get
			{
				// Serialized as 0, which PushActionConverter maps to this type.
				return PushActionType.Navigation;
			}
		}
	}
}
