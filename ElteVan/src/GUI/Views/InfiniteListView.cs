/*
 * A ListView base class that loads its content page by page. A subclass overrides PageLoadHandler
 * to fetch one page and report back through a callback with the items and a success flag. Items
 * are appended to ModelContent, which the list binds to itself as its ItemsSource. When the last
 * item appears and the previous page came back full, the next page is requested. _isLoading turns
 * away overlapping loads, and a failed load clears everything and starts again from page 0.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
    public abstract class InfiniteListView<T>: ListView
    {
        public static readonly int DefaultItemsPerPage = 10;

        /// <summary>
        /// The number of non-empty pages appended so far. Requests for any lower page number are
        /// refused.
        /// </summary>
        protected int _nextPage;
        private bool _shouldCheckForMoreMessages;
        private bool _isLoading;
        protected ActivityIndicator _indicator;

        /// <summary>
        /// Filled lazily from the stylesheet's "DarkFontColor" the first time IndicatorColor is
        /// read, which happens in SetupListView.
        /// </summary>
        private Color? _indicatorColor;

        private ObservableCollection<T> _modelContent;

        public InfiniteListView (ListViewCachingStrategy strat): base (strat)
        {
            SetupListView ();
        }

        public InfiniteListView ()
        {
            SetupListView ();
        }

        public int ItemsPerPage {
            get;
            set;
        }

        public Color IndicatorColor {
            get {
                // Falls back to the stylesheet colour only while nothing has been assigned. Once a
                // value is set, it is kept.
                if (_indicatorColor == null) {
                    _indicatorColor = AppStylesheet.ColorFromKey ("DarkFontColor");
                }
                return (Color)_indicatorColor;
            }
            set {
                _indicatorColor = value;
                _indicator.Color = value;
            }
        }

        public ObservableCollection<T> ModelContent {
            get {
                return _modelContent;
            }
            set {
                _modelContent = value;
                OnPropertyChanged ("ModelContent");
            }
        }

        private void SetupListView() {
            _indicator = new ActivityIndicator {
                IsRunning = true,
                HeightRequest = 40,
                Color = IndicatorColor
            };
            _nextPage = 0;
            _shouldCheckForMoreMessages = false;
            _isLoading = false;

            RowHeight = 20;
            Footer = _indicator;
            ItemsPerPage = DefaultItemsPerPage;

            // The list binds to its own ModelContent, so assigning a new collection raises a
            // property change and the list switches to that collection.
            this.SetBinding (ItemsView<Cell>.ItemsSourceProperty, "ModelContent");
            BindingContext = this;
            ModelContent = new ObservableCollection<T> ();

            // Paging reacts only after a full page has arrived. Until then, items appearing on
            // screen trigger nothing.
            ItemAppearing += (sender, e) => {
                if (_shouldCheckForMoreMessages) {
                    HandleItemAppearing (e);
                }
            };
        }

        protected virtual void HandleItemAppearing(ItemVisibilityEventArgs e) {

            // For example, with 10 items, the item at index 9 appearing requests page _nextPage.
            var index = _modelContent.IndexOf((T)e.Item);
            if (index == _modelContent.Count - 1) {
                App.LoggerService.WriteMessage ("SHOULD CHECK FOR MORE MESSAGES");
                LoadPageOfMessages (_nextPage);
            }
        }

        /// <summary>
        /// A reload requested while a load is running is dropped, not queued.
        /// </summary>
        public void ReloadListView() {
            // If we're loading, ignore the request.
            if (_isLoading) {
                return;
            }
            _nextPage = 0;
            _shouldCheckForMoreMessages = false;
            _modelContent.Clear ();
            LoadFirstPage ();
        }

        public void LoadFirstPage() {
            LoadPageOfMessages (0);
        }

        public void LoadPageOfMessages(int pageNum) {
            if (_isLoading) {
                App.LoggerService.WriteMessage ("Ignoring request: Already Loading");
                return;
            }
            // For example, after pages 0 and 1 have loaded, _nextPage is 2, so a request for page
            // 1 is ignored. A request for a higher page is still accepted.
            if (pageNum < _nextPage) {
                App.LoggerService.WriteMessage ("Ignoring request to load past page");
                return;
            }
            _isLoading = true;
            _indicator.IsRunning = true;
            PageLoadHandler (pageNum, (List<T> newContent, bool success) => {
                // The flags are cleared before ReloadListView is called, because it ignores the
                // call while _isLoading is set. It then empties the content and requests page 0
                // again.
                if (!success) {
                    _indicator.IsRunning = false;
                    _isLoading = false;
                    ReloadListView ();
                    return;
                }

                if (newContent != null) {
                    //We should check for more messages when screen appears if:
                    //We set a real limit on number of items
                    //AND the number of items received is at least the limit we imposed
                    _shouldCheckForMoreMessages = (ItemsPerPage != 0 && newContent.Count >= ItemsPerPage);
                    // An empty page does not advance _nextPage, so the same page number is
                    // requested next time.
                    if (newContent.Count > 0) {
                        _nextPage++;
                        foreach (var message in newContent) {
                            ModelContent.Add(message);
                        }
                    }
                }

                _indicator.IsRunning = false;
                _isLoading = false;
            });
        }

        /// <summary>
        /// A subclass override must eventually call onFinish. Until it does, _isLoading stays true
        /// and every later load request is ignored.
        /// </summary>
        protected virtual void PageLoadHandler(int pageNum, Action<List<T>, bool> onFinish) {
            throw new NotImplementedException ();
        }
    }
}
