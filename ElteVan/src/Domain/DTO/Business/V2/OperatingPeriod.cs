/*
 * One opening period as NodaTime local start and end times.
 */
using NodaTime;

namespace ElteVan.Domain.DTO.Business.V2
{
    public class OperatingPeriod
    {
		public OperatingPeriod ()
		{
		}

		public LocalTime Start { get; set; }

		public LocalTime End { get; set; }
    }
}
