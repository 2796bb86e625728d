/*
 * Data holder for one way to earn points: its text, point value, source type and an optional date
 * window.
 */
using System;

namespace ElteVan.Domain.DTO.Business.V2
{
    public class WayToEarn
    {
        public WayToEarn()
        {
        }

        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Terms { get; set; }
        public int PointValue { get; set; }
        /// <summary>
        /// Nullable, so either end of the window may be left open.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public PointSourceType PointSourceType { get; set; }
    }
}
