/*
 * Grouped form of the infinite list: ModelContent holds ListViewGroup groups, headers use
 * GroupHeaderCell, and the next page is requested when the last item of the last group appears.
 */
using System;
using System.Collections.ObjectModel;

using Xamarin.Forms;


namespace ElteVan.GUI.Views
{
	public class ListViewGroup<T> : ObservableCollection<T>
	{
		public int ItemsPerLoad = 10;

		public ListViewGroup() : base()
		{

		}

		public string Title { get; set; }

		/// <summary>
		/// Groups are equal exactly when their titles are equal, two null titles included, and the
		/// hash follows the same title.
		/// </summary>
		public override bool Equals(object obj)
		{
			ListViewGroup<T> g = obj as ListViewGroup<T>;
			if (g != null)
				return string.Equals(g.Title, this.Title);
			return false;
		}

		public override int GetHashCode()
		{
			return Title == null ? 0 : Title.GetHashCode();
		}
	}

	public abstract class InfiniteListViewGrouped<T, TSub> : InfiniteListView<T> where T : ListViewGroup<TSub>
	{
		public static int DefaultItemsPerLoad = 20;

		public int ItemsPerLoad { get; set; }

		public InfiniteListViewGrouped() : base()
		{
			ItemsPerPage = 1;
			ItemsPerLoad = DefaultItemsPerLoad;
			IsGroupingEnabled = true;
			GroupHeaderTemplate = new DataTemplate(typeof(GroupHeaderCell));
		}

		/// <summary>
		/// The group item belongs in: an existing one from ModelContent (isNew false) or a new one.
		/// </summary>
		public abstract T GetGroupForItem(object item, out bool isNew);

		protected override void HandleItemAppearing(ItemVisibilityEventArgs e)
		{
			// Header appearances arrive as the group object itself. Skipping them means only real
			// items can trigger loading.
			if (e.Item is T)
			{	// Returned item is a group...we should ignore.
				App.LoggerService.WriteMessage("item is a group, ignoring appearing event in infinite group list");
				return;
			}
			if (ModelContent.Count > 0)
			{
				var lastGroup = ModelContent[ModelContent.Count - 1];
				// With a last group of 5 items, the load runs when the fifth appears. An empty
				// last group never triggers a load.
				if (lastGroup != null
					&& lastGroup.Count > 0
					&& lastGroup[lastGroup.Count - 1].Equals(e.Item))
				{
					App.LoggerService.WriteMessage("SHOULD CHECK FOR MORE MESSAGES");
					LoadPageOfMessages(_nextPage);
				}
			}
		}
	}
}
