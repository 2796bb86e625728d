/*
 * Count of one event type on a day, and whether it earns points.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
    public class CalendarDaySummaryEvents
    {
        public CalendarDaySummaryEvents()
        {
        }

        public int Count { get; set; }

        public bool IsPointEarning { get; set; }
    }
}
