using System;
using System.Collections.Generic;
using System.Linq;

namespace ElteVan.Domain.DTO.Business.V2
{
	public class Event
    {
		/// <summary>
		/// Word limit for previews. It is not applied anywhere in this class.
		/// </summary>
		public static int MaxPreviewWordCount = 12;

		public Event ()
		{
			
		}

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the start.
        /// </summary>
        /// <value>The start.</value>
        public DateTime Start
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the end.
        /// </summary>
        /// <value>The end.</value>
        public DateTime End
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the preview text.
		/// </summary>
		/// <value>The preview text.</value>
		public string PreviewText
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets the event URL.
        /// </summary>
        /// <value>The event URL.</value>
        public string EventURL
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the media.
        /// </summary>
        /// <value>The media.</value>
        public List<Media> Media
		{
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ElteVan.Domain.DTO.Business.V2.Event"/> is featured.
        /// </summary>
        /// <value><c>true</c> if featured; otherwise, <c>false</c>.</value>
        public bool Featured
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the locations.
        /// </summary>
        /// <value>The locations.</value>
        public List<Address> Locations
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the sponsor.
        /// </summary>
        /// <value>The sponsor.</value>
        public Sponsor Sponsor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ways to earn.
        /// </summary>
        /// <value>The ways to earn.</value>
        public List<WayToEarn> WaysToEarn
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the event type ID.
		/// </summary>
		/// <value>The event type ID.</value>
		public string EventTypeID
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the event type grouping.
		/// </summary>
		/// <value>The event type grouping.</value>
		public string EventGrouping
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the event category.
		/// </summary>
		/// <value>The event category.</value>
		public EventTypeCategory EventTypeCategory
		{
			get;
			set;
		}

        /// <summary>
        /// Never returns null. A null Media list gives an empty list, and each call builds a new
        /// list.
        /// </summary>
        public List<Media> GetMediaOfType(MediaType type)
        {
            if(Media != null)
            {
                return Media.Where (k => k.MediaType == type).ToList ();
            }

            return new List<Media> ();
        }
    }
}
