/*
 * Fetches GUI content through callbacks: bottom bar ActionCellModel lists, given a responder and
 * whether the user has credentials, and paged store content delivered as a tuple of three
 * StoreCellModel lists, with failures passed as exceptions.
 */
using System;
using ElteVan.Domain.DTO.Core;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Models;
using System.Collections.Generic;

namespace ElteVan.GUI.Services.Contracts
{

	public interface IGUIContentService
	{
        bool GetBottomBarContent(IActionCellResponder responder, bool userHasCredentials, Action<DomainPayloadResponse<List<ActionCellModel>>> onFinish, Action<Exception> onError);

        void GetStoreContentAsync(int pageNum, int itemsPerPage, IPagePresenter pagePresenter, Action<DomainPayloadResponse<Tuple<List<StoreCellModel>, List<StoreCellModel>, List<StoreCellModel>>>> onFinish, Action<Exception> onError);
	}

}
