/*
 * Turns a statistics save into JSON and back. ToJson flattens the event param list into one
 * name-to-value object beside the session count and id type, and FromJson overwrites those fields
 * of an existing save in place.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace H.Common.Analytics.Services
{
    /// <summary>
    /// Writes statistics as {"sessions":n,"idType":"...","eventParams":{"name":value}} and reads
    /// them back; numbers come back as ints and anything else as text.
    /// </summary>
    public static class StatisticsSerializer
    {
        public static string ToJson(StatisticsSaveData save)
        {
            Dictionary<string, object> eventParams = new Dictionary<string, object>();

            foreach (StatisticsEventParam param in save.eventParams)
            {
                // Indexing rather than Add means a repeated param name keeps its last value
                // instead of throwing.
                eventParams[param.paramName] = param.paramValue;
            }

            return JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "sessions", save.Sessions },
                { "idType", save.IDType },
                { "eventParams", eventParams }
            });
        }

        public static void FromJson(string json, StatisticsSaveData save)
        {
            JsonElement root = JsonDocument.Parse(json).RootElement;
            save.Sessions = root.GetProperty("sessions").GetInt32();
            save.IDType = root.GetProperty("idType").GetString();
            // Old params are dropped first, so the save ends up holding only what the JSON lists.
            save.eventParams.Clear();

            foreach (JsonProperty param in root.GetProperty("eventParams").EnumerateObject())
            {
                // For example {"level":3,"mode":"easy"} gives int 3 and the string easy; a
                // non-integer number such as 2.5 makes GetInt32 throw.
                object value = param.Value.ValueKind == JsonValueKind.Number ? (object)param.Value.GetInt32() : param.Value.ToString();
                save.eventParams.Add(new StatisticsEventParam(param.Name, value));
            }
        }
    }
}
