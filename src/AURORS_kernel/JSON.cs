using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace AURORS_kernel
{
    /// <summary>
    /// The JSON of messages and data: one set of serializer settings (enums as their names), and
    /// the user data that authorization gives.
    /// </summary>
    public static class JSON
    {
        public static JsonSerializerSettings settings;

        public static void createObj()
        {
            settings = new JsonSerializerSettings();
            settings.Converters.Add(new StringEnumConverter());
        }

        public static string serialize(object value)
        {
            return JsonConvert.SerializeObject(value, settings);
        }

        public static T deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public class UserInfo
        {
            public UserInfo_Decks decks;
        }

        public class UserInfo_Decks
        {
            public Dictionary<Guid, Deck_.Deck> value;
            public Dictionary<string, string> creatureTypeDisplayNameMap;   // creature type id -> display name
        }
    }
}
