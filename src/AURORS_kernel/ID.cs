using System;
using System.Collections.Generic;

namespace AURORS_kernel
{
    /// <summary>
    /// Ids: the dummy Guid that marks "none", and GameObject names that carry an object's "Type"
    /// and "Guid", e.g. "Type=MyCard;Guid=...".
    /// </summary>
    public static class ID
    {
        public static Guid dummyGuid;

        public static void createObj()
        {
            dummyGuid = Guid.Empty;
        }

        public static string getIdName(string type, Guid guid)
        {
            return "Type=" + type + ";Guid=" + guid;
        }

        /// <summary>
        /// Parts of the name without '=' (e.g. "square~3") are left out.
        /// </summary>
        public static Dictionary<string, string> getIdInfo(string name)
        {
            Dictionary<string, string> idInfo = new Dictionary<string, string>();
            foreach (string part in name.Split(';'))
            {
                string[] keyValue = part.Split('=');
                if (keyValue.Length == 2)
                {
                    idInfo[keyValue[0]] = keyValue[1];
                }
            }
            return idInfo;
        }
    }
}
