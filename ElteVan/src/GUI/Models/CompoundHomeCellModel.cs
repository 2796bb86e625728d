/*
 * Groups child tiles into one. Setting PagePresenter or UpperCase passes the value down to every
 * child in Models, and RestoreDefaultLabel and Update are forwarded to each child. The group has
 * no icon or target page of its own. Its children are typed as HomeCellModel, so Json.NET reads
 * each one through HomeCellModelConverter and each keeps its own CellType class.
 */
using System.Collections.Generic;
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Services.Contracts;
using ElteVan.Mobile.Localization;
using ElteVan.GUI.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using ElteVan.Domain.DTO.User.V2;

namespace ElteVan.GUI.Models
{
    [JsonConverter(typeof(StandardHomeCellModelConverter))]
    public class CompoundHomeCellModel : HomeCellModel
    {
        private List<HomeCellModel> _models;

        private IPagePresenter _pagePresenter;

        public CompoundHomeCellModel(){}

        public List<HomeCellModel> Models
        {
            get
            {
                // Creates the list lazily, so the forwarding loops never iterate null; setting
                // Models to null is undone on the next read.
                if (_models == null)
                {
                   _models = new List<HomeCellModel>();
                }
                return _models;
            }
            set
            {
                _models = value;
            }
        }

        public override IPagePresenter PagePresenter
        {
            get
            {
                return _pagePresenter;
            }
            set
            {
                _pagePresenter = value;
                // Only children present at this moment get the presenter; children added to Models
                // later must have it set again.
                foreach (HomeCellModel model in Models)
                {
                    model.PagePresenter = _pagePresenter;
                }
            }
        }

        public override bool UpperCase
        {
            get
            {
                return base.UpperCase;
            }
            set
            {
                base.UpperCase = value;
                foreach(HomeCellModel model in Models)
                {
                    model.UpperCase = value;
                }
            }
        }

        public override string Icon
        {
            get
            {
                return null;
            }
        }

        public override string TargetPage
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike the base, this clears its own title to null instead of restoring a feature name,
        /// then resets each child.
        /// </summary>
        public override void RestoreDefaultLabel()
        {
            BadgeText = null;
            PrimaryText = null;
            SecondaryText = null;
            foreach (HomeCellModel model in Models)
            {
                model.RestoreDefaultLabel();
            }
        }

        /// <summary>
        /// Has no data of its own to refresh; only the children update.
        /// </summary>
        public override void Update()
        {
            foreach (HomeCellModel model in Models)
            {
                model.Update();
            }
        }
    }
}
