using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.Business.V2
{
    /// <summary>
    /// A rule that rewards an activity with points, a deal or an event. ID, RetailerID and
    /// ProgramID are non-nullable, so Ignore has no effect on them when serializing.
    /// </summary>
    public class Incentive
    {
		public Incentive()
		{
		}

        /// <summary>
        /// The ID of the incentive rule
        /// </summary>
        /// <value>The I.</value>
        [JsonProperty(PropertyName = "ruleID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid ID { get; set; }

        /// <summary>
        /// The name of the incentive rule
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public String Name { get; set; }

        /// <summary>
        /// The description of the incentive rule
        /// </summary>
        [JsonProperty(PropertyName = "description", NullValueHandling = NullValueHandling.Ignore)]
        public String Description { get; set; }

        /// <summary>
        /// The type of the incentive rule. either point, deal, or event
        /// </summary>
        /// <value>The type of the activity.</value>
        [JsonProperty(PropertyName = "activityType", NullValueHandling = NullValueHandling.Ignore)]
        public IncentiveType ActivityType { get; set; }

        /// <summary>
        /// The retailer partner ID
        /// </summary>
        /// <value>The retailer I.</value>
        [JsonProperty(PropertyName = "retailerID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid RetailerID { get; set; }

        /// <summary>
        /// The point reward program partner ID
        /// </summary>
        /// <value>The program I.</value>
        [JsonProperty(PropertyName = "programID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid ProgramID { get; set; }

        /// <summary>
        /// The date this incentive becomes effective
        /// </summary>
        /// <value>The start date.</value>
        [JsonProperty(PropertyName = "startDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// The last date of the incentive (or null)
        /// </summary>
        /// <value>The end date.</value>
        [JsonProperty(PropertyName = "endDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// The reward(s) earned for completing this incentive
        /// </summary>
        /// <value>The deal I.</value>
        [JsonProperty(PropertyName = "dealID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? DealID { get; set; }

        /// <summary>
        /// The number of points earned for completing this incentive
        /// </summary>
        /// <value>The points.</value>
        [JsonProperty(PropertyName = "points", NullValueHandling = NullValueHandling.Ignore)]
        public Int32 Points { get; set; }

        /// <summary>
        /// The event associated with this incentive if ActivityType ==  Event
        /// </summary>
        /// <value>The event I.</value>
        [JsonProperty(PropertyName = "eventID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? EventID { get; set; }

        /// <summary>
        /// The address I.
        /// </summary>
        [JsonProperty(PropertyName = "addressID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? AddressID { get; set; }

        /// <summary>
        /// The restrictions.
        /// </summary>
        [JsonProperty(PropertyName = "restrictions", NullValueHandling = NullValueHandling.Ignore)]
        public List<Restriction> Restrictions { get; set; }
    }


    /// <summary>
    /// Limits how often an incentive can be earned, measured over a period or a number of minutes.
    /// </summary>
    public class Restriction 
    {
		public Restriction()
		{
		}
       
        /// <summary>
        /// The type of restriction.
        /// </summary>
        [JsonProperty(PropertyName = "type", NullValueHandling = NullValueHandling.Ignore)]
        public RestrictionType Type { get; set; }


        /// <summary>
        /// The frequency of the restriction.
        /// </summary>
        [JsonProperty(PropertyName = "frequency", NullValueHandling = NullValueHandling.Ignore)]
        public Int16? Frequency { get; set; }

        /// <summary>
        /// Each frequency period in numbers when the restriction will apply
        /// </summary>
        [JsonProperty(PropertyName = "frequencyPeriod", NullValueHandling = NullValueHandling.Ignore)]
        public Int16? FrequencyPeriod { get; set; }

        /// <summary>
        /// The unit of measurement for each frequency period. 
        /// </summary>
        [JsonProperty(PropertyName = "frequencyPeriodUnit", NullValueHandling = NullValueHandling.Ignore)]
        public String FrequencyPeriodUnit { get; set; }
		
        /// <summary>
        /// The number of minutes over which the restriction applies.
        /// </summary>
        [JsonProperty(PropertyName = "durationMinutes", NullValueHandling = NullValueHandling.Ignore)]
        public Double? DurationMinutes { get; set; }
    }
}
