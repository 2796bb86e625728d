namespace ElteVan.Domain.DTO.User.V2
{
    using System;
    using GUI.Services.Contracts;
    using Autofac;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Describes an activity that a member took.
    /// </summary>
    [JsonConverter(typeof(MemberActivityConverter))]
    public abstract class MemberActivity
    {
        protected MemberActivity()
        {
        }

        /// <summary>
        /// The name of the reward the member redeemed
        /// if <see cref="ActivityType"/> is <see cref="ActivityType.Redemption"/>.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// The timestamp in the business's time zone of the activity.
        /// </summary>
        public DateTime Timestamp
        {
            get;
            set;
        }

        /// <summary>
        /// The program ID the member visited.
        /// </summary>
        public string ProgramID
        {
            get;
            set;
        }

        public ActivityType ActivityType
        {
            get;
            set;
        }
    }

    /// <summary>
    /// A converter to let us dynamically parse the activity type at runtime.
    /// </summary>
    public class MemberActivityConverter : JsonConverter
    {
        public MemberActivityConverter()
        {
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var obj = JObject.FromObject(value);
            obj.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Load JObject from stream
            var jObject = JObject.Load(reader);
            // JObject.Load throws instead of returning null when the token is not an object, so
            // this check does not catch bad input.
            if(jObject != null)
            {
                // If our object doesn't hold a hold a Points attribute,
                // Its a Version 1 response, so deserialize to that object.
                if(jObject["Points"] == null)
                {
                    return jObject.ToObject<MemberRedemptionActivity>(serializer);
                }

                // A Points record without RewardID is a plain points activity; with both fields
                // present it is a reward activity.
                if(jObject["RewardID"] == null)
                {
                    return jObject.ToObject<MemberPointsActivity>(serializer);
                }

                return jObject.ToObject<MemberRewardActivity>(serializer);
            }

            return null;
        }

        /// <summary>
        /// Resolved from the container on every call, so the container must be built before any
        /// JSON is parsed.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            var typeMethods = App.Container.Resolve<ITypeMethods>();
            return typeMethods.IsAssignableFrom<MemberActivity>(objectType);
        }
    }

    /// <summary>
    /// StandardConverter reports CanRead and CanWrite as false, so subclasses skip the base
    /// converter and use default serialization, avoiding recursion into MemberActivityConverter.
    /// </summary>
    [JsonConverter(typeof(StandardConverter))]
    public class MemberPointsActivity : MemberActivity
    {
        public MemberPointsActivity()
        {
        }

        public int Points
        {
            get;
            set;
        }
    }

    [JsonConverter(typeof(StandardConverter))]
    public class MemberRedemptionActivity : MemberActivity
    {
        public MemberRedemptionActivity()
        {
        }

        public string RewardID
        {
            get;
            set;
        }

        public string RewardName
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Inherits Points, so a record that has both Points and RewardID becomes this type.
    /// </summary>
    [JsonConverter(typeof(StandardConverter))]
    public class MemberRewardActivity : MemberPointsActivity
    {
        public MemberRewardActivity()
        {
        }

        public string RewardID
        {
            get;
            set;
        }

        public string RewardName
        {
            get;
            set;
        }
    }
}
