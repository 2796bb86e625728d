/*
 * Contract for a screen that gets and sets a list of ActionReward values.
 */
using System.Collections.Generic;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Contracts
{
	public interface IConfirmationScreen
	{
        List<ActionReward> ActionRewards { get; set; }
	}
}
