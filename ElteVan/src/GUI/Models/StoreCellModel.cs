/*
 * Plain data for one store row: its type, text, reward item and points available, plus the page
 * presenter required by IPagePresenterConsumer.
 */
using System;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Contracts;
using Newtonsoft.Json;

namespace ElteVan.GUI.Models
{

    public class StoreCellModel : IPagePresenterConsumer
    {
        public StoreCellModel()
        {
        }

        public StoreCellModelType Type { set; get; }

        public string Text { set; get; }

        public BaseItem Reward{ set; get; }

        public int PointsAvailable { set; get; }

        public IPagePresenter PagePresenter { set; get; }
    }
}
