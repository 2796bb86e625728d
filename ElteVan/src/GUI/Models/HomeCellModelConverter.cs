/*
 * Chooses the concrete tile class while Json.NET reads a HomeCellModel. It loads the whole object,
 * then compares its CellType string against the HomeCellType names in a fixed order. It then
 * deserializes the same JSON into the class that matches. Every class it can produce carries
 * StandardHomeCellModelConverter, whose CanRead is false. The nested ToObject call therefore uses
 * Json.NET's default reading instead of coming back into this converter.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Autofac;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.GUI.Models
{
    public class HomeCellModelConverter : JsonConverter
    {
        public HomeCellModelConverter()
        {
        }
            
        public override void WriteJson(JsonWriter writer, object value,
                                       JsonSerializer serializer)
        {
            // JObject.FromObject uses a default serializer, not the one passed in, so the caller's
            // settings do not apply when writing.
            JObject o = JObject.FromObject(value);
            o.WriteTo(writer);
        }
            
        public override Object ReadJson(JsonReader reader, Type objectType,
                                        Object existingValue, JsonSerializer serializer)
        {
            // Reads one complete object from the reader; a token that is not an object makes Load
            // throw.
            JObject obj = JObject.Load(reader);
            if (obj != null)
            {
                // A missing CellType key makes this call throw. Equals is ordinal and
                // case-sensitive, so "events" matches nothing and falls through to
                // BasicHomeCellModel.
                if (obj["CellType"].Value<string>().Equals(HomeCellType.Events))
                {
                    // Passing the caller's serializer keeps its settings for the nested
                    // properties.
                    return obj.ToObject<EventsHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.Location))
                {
                    return obj.ToObject<LocationHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.Messages))
                {
                    return obj.ToObject<MessageHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.PointsAndRewards))
                {
                    return obj.ToObject<PointsAndRewardsHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.WaysToEarn))
                {
                    return obj.ToObject<WaysToEarnHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.WebView))
                {
                    return obj.ToObject<WebViewHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.News))
                {
                    return obj.ToObject<NewsHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.Keyword))
                {
                    return obj.ToObject<KeywordHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.Scan))
                {
                    return obj.ToObject<ScanHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.Store))
                {
                    return obj.ToObject<StoreHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.Compound))
                {
                    // Children of a compound tile come back through this converter, because their
                    // list element type is HomeCellModel.
                    return obj.ToObject<CompoundHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.Points))
                {
                    return obj.ToObject<PointsHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.Activity))
                {
                    return obj.ToObject<ActivityHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.Leaderboard))
                {
                    return obj.ToObject<LeaderboardHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.StoreCategory))
                {
                    return obj.ToObject<StoreCategoryHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.Tutorial))
                {
                    return obj.ToObject<TutorialHomeCellModel>(serializer);
                }
                else if (obj["CellType"].Value<string>().Equals(HomeCellType.SMActivityFeed))
                {
                    return obj.ToObject<SMActivityFeedHomeCellModel>(serializer);
                }
                else
                {
                    // Any other value, including HomeCellType.Image, becomes a BasicHomeCellModel
                    // whose target page JSON cannot set.
                    return obj.ToObject<BasicHomeCellModel>(serializer);
                }
            }
            return null;
        }
            
        public override bool CanConvert(Type objectType)
        {
            // Resolves ITypeMethods from the app container on every call, so the container must be
            // built before any tile is deserialized.
            var typeMethods = App.Container.Resolve<ITypeMethods>();
            return typeMethods.IsAssignableFrom<HomeCellModel>(objectType);
        }
    }
}
