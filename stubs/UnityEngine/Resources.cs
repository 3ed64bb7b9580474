// Stands in for Unity's Resources: loads from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Resources
    {
        const string textScriptId = "708705254";

        /// <summary>
        /// A Sprite is named after its image file and is null where none stands; a GameObject is
        /// read from the path's .prefab file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(Sprite))
            {
                // Gives a Sprite that carries only its name and no image data whenever the .png
                // exists, where Unity loads the imported sprite asset.
                return File.Exists(file + ".png") ? (T)(Object)new Sprite { name = Path.GetFileName(path) } : null;
            }
            // Every other type is read as a prefab: a missing file throws here, where Unity
            // returns null, and a T other than GameObject fails the cast.
            return (T)(Object)readPrefab(file + ".prefab");
        }

        /// <summary>
        /// Reads the part of Unity's prefab text format that the card template uses: GameObject
        /// names and active flags, RectTransform parents and sizes, Text and Image components.
        /// </summary>
        static GameObject readPrefab(string file)
        {
            List<Dictionary<string, string>> documents = new List<Dictionary<string, string>>();
            foreach (string line in File.ReadLines(file))
            {
                if (line.StartsWith("--- !u!"))
                {
                    string[] header = line.Substring(7).Split(" &");
                    documents.Add(new Dictionary<string, string> { ["class"] = header[0], ["id"] = header[1] });
                }
                else if (line.StartsWith("  m_"))
                {
                    int colon = line.IndexOf(':');
                    Match fileId = Regex.Match(line, @"fileID: (-?\d+)");
                    documents[^1][line.Substring(2, colon - 2)] = fileId.Success ? fileId.Groups[1].Value : line.Substring(colon + 1).Trim();
                }
            }

            Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
            foreach (Dictionary<string, string> document in documents.Where(document => document["class"] == "1"))
            {
                objects[document["id"]] = new GameObject(document["m_Name"]) { active = document["m_IsActive"] == "1" };
            }
            Dictionary<string, Transform> transforms = new Dictionary<string, Transform>();
            GameObject root = null;
            foreach (Dictionary<string, string> document in documents.Where(document => document["class"] != "1"))
            {
                GameObject gameObject = objects[document["m_GameObject"]];
                if (document["class"] == "224")
                {
                    transforms[document["id"]] = gameObject.transform;
                    root = document["m_Father"] == "0" ? gameObject : root;
                    if (document.TryGetValue("m_SizeDelta", out string size))
                    {
                        float[] xy = Regex.Matches(size, @"-?[\d.]+").Select(number => float.Parse(number.Value, CultureInfo.InvariantCulture)).ToArray();
                        ((RectTransform)gameObject.transform).sizeDelta = new Vector2(xy[0], xy[1]);
                    }
                }
                else if (document["m_Script"] == textScriptId)
                {
                    gameObject.AddComponent<UI.Text>();
                }
                else
                {
                    gameObject.AddComponent<UI.Image>();
                }
            }
            foreach (Dictionary<string, string> document in documents.Where(document => document["class"] == "224" && document["m_Father"] != "0"))
            {
                transforms[document["id"]].SetParent(transforms[document["m_Father"]]);
            }
            return root;
        }
    }
}
