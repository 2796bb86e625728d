using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace ElteVan.Domain.DTO.Business.V2
{
	/// <summary>
	/// Inbox message. UnreadFlag is kept in step with DateRead and raises PropertyChanged so bound
	/// views refresh.
	/// </summary>
	public class Message : INotifyPropertyChanged
	{
		#region Fields

		private DateTime? _dateRead;

		/// <summary>
		/// Public field; writing to it directly skips the PropertyChanged notice.
		/// </summary>
		public bool _unreadFlag;

		/// <summary>
		/// The preview
		/// </summary>
		public string _preview;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public string ID
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get;
			set;
		}

		public string Content
		{
			get;
			set;
		}

		public string MessageURL
		{
			get;
			set;
		}

		public string IconURL
		{
			get;
			set;
		}

		public DateTime MessageDate
		{
			get;
			set;
		}

		public MessageType MessageType
		{
			get;
			set;
		}

		public List<Media> Media
		{
			get;
			set;
		}

		public DateTime? DateRead
		{
			get
			{
				return _dateRead;
			}
			set
			{
				// A null value marks the message unread; any date marks it read.
				_dateRead = value;

				if (_dateRead.HasValue)
				{
					UnreadFlag = false;
				}
				else
				{
					UnreadFlag = true;
				}
			}
		}

		public bool UnreadFlag
		{
			get
			{
				return _unreadFlag;
			}
			set
			{
				// The event fires only on an actual change, so setting the same value again is
				// silent.
				if (value != _unreadFlag)
				{
					_unreadFlag = value;

					if (PropertyChanged != null)
					{
						PropertyChanged (this, new PropertyChangedEventArgs ("UnreadFlag"));
					}
				}
			}
		}

		public string MessageDateString
		{
			get
			{
				// Short date in the current culture, with no time part.
				return MessageDate.ToString (CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
			}
		}

		/// <summary>
		/// Unlike Content, which will return the full message, Preview returns the first sentence.
		/// </summary>
		/// <value>The first sentence of the message.</value>
		public string Preview
		{
			get
			{
				// Computed once and cached in _preview. Later changes to Content do not update it.
				if (String.IsNullOrEmpty (_preview) && !String.IsNullOrWhiteSpace (Content))
				{
					// Splits on ". " only, so "Hi there. Welcome" gives "Hi there...". Text with
					// no ". " is shown in full with "..." appended.
					var sentences = Content.Split (new string[] { ". " }, StringSplitOptions.RemoveEmptyEntries);

					if (sentences.Length > 0)
					{
						_preview = sentences [0] + "...";
					}
				}

				return _preview;
			}
		}

		public object ExtObject
		{
			get; set;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
	}
}
