/*
 * An auth response with a list of messages and two counts, total and unread, held apart from the
 * list itself.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class MessagesResponse : AuthResponse
	{
		public MessagesResponse () { }

		public List<DTO.Business.V2.Message> Messages { get; set; }
		public int TotalRecords { get; set; }
		public int UnreadRecords { get; set; }
	}
}
