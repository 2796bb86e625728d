/*
 * Weekly opening hours kept as a separate list of periods for each day, so one day can hold
 * several periods.
 */
using System.Collections.Generic;

namespace ElteVan.Domain.DTO.Business.V2
{
    public class HoursOfOperation
    {
		public HoursOfOperation ()
		{
		}

		public List<OperatingPeriod> Sunday { get; set; }
		public List<OperatingPeriod> Monday { get; set; }
		public List<OperatingPeriod> Tuesday { get; set; }
		public List<OperatingPeriod> Wednesday { get; set; }
		public List<OperatingPeriod> Thursday { get; set; }
		public List<OperatingPeriod> Friday { get; set; }
		public List<OperatingPeriod> Saturday { get; set; }
    }
}
