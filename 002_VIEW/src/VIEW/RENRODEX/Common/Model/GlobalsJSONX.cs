using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace VIEW.RENRODEX.Common.Model
{
    /// <summary>
    /// Loads JSON text into Globals. Each object member becomes a key below its parent
    /// ("{strings:{title:{text:'Hi'}}}" under "sheet" gives "sheet.strings.title.text"), and the
    /// parent key holds the set of its member names, so "sheet.strings" reads as a HashSet of the
    /// row ids. An array of rows is keyed by each row's "id" (a spreadsheet page
    /// "{page:[{id:'a',col:1}]}" gives "page.a.col"), other arrays by position; an array of plain
    /// values is stored whole as a list. Loading again merges: keys already present and not in the
    /// new text keep their values, which is how a patch overrides single cells.
    /// </summary>
    public static class GlobalsJSONX
    {
        public static void LoadJSON(Globals globals, string prefix, string json)
        {
            Load(globals, prefix, JToken.Parse(json));
        }

        private static void Load(Globals globals, string path, JToken token)
        {
            JObject obj = token as JObject;
            if (obj != null)
            {
                List<KeyValuePair<string, JToken>> members = new List<KeyValuePair<string, JToken>>();
                foreach (JProperty property in obj.Properties())
                {
                    members.Add(new KeyValuePair<string, JToken>(property.Name, property.Value));
                }
                LoadMembers(globals, path, members);
                return;
            }
            JArray array = token as JArray;
            if (array != null)
            {
                if (IsPlain(array))
                {
                    List<object> list = new List<object>();
                    foreach (JToken item in array)
                    {
                        list.Add(((JValue)item).Value);
                    }
                    globals.Set(path, list);
                    return;
                }
                List<KeyValuePair<string, JToken>> rows = new List<KeyValuePair<string, JToken>>();
                for (int i = 0; i < array.Count; i++)
                {
                    JObject row = array[i] as JObject;
                    JToken id = row != null ? row["id"] : null;
                    string name = id != null && id.Type != JTokenType.Null ? id.ToString() : i.ToString();
                    rows.Add(new KeyValuePair<string, JToken>(name, array[i]));
                }
                LoadMembers(globals, path, rows);
                return;
            }
            globals.Set(path, ((JValue)token).Value);
        }

        private static void LoadMembers(Globals globals, string path, List<KeyValuePair<string, JToken>> members)
        {
            if (!string.IsNullOrEmpty(path))
            {
                HashSet<string> names = globals.Get(path) as HashSet<string>;
                if (names == null)
                {
                    names = new HashSet<string>();
                }
                foreach (KeyValuePair<string, JToken> member in members)
                {
                    names.Add(member.Key);
                }
                globals.Set(path, names);
            }
            foreach (KeyValuePair<string, JToken> member in members)
            {
                Load(globals, string.IsNullOrEmpty(path) ? member.Key : path + "." + member.Key, member.Value);
            }
        }

        private static bool IsPlain(JArray array)
        {
            foreach (JToken item in array)
            {
                if (!(item is JValue))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
