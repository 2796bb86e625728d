/*
 * Abstract push action; its converter picks the concrete subtype from Type.
 */
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.Business.V2
{
	[JsonConverter(typeof(PushActionConverter))]
	public abstract class PushAction
	{
		protected PushAction ()
		{
		}

		public abstract PushActionType Type { get; }

		public string Message { get; set; }
	}
}
