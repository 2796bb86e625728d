using System;
using System.Collections.Generic;

namespace ElteVan.Domain.DTO.Business.V2
{
    public class CalendarDaySummary
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="ElteVan.Domain.DTO.Business.V2.CalendarDaySummary"/> class.
		/// </summary>
        public CalendarDaySummary()
        {
        }

		/// <summary>
		/// Public field, not a property. Keyed by a string that groups the events, with a count for
		/// each group.
		/// </summary>
		public Dictionary<string, CalendarDaySummaryEvents> EventTypeCounts;

        /// <summary>
        /// Gets or sets the day.
        /// </summary>
        /// <value>The day.</value>
        public DateTime Date
        {
            get;
            set;
        }
    }
}
