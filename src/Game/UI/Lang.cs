/*
 * Holds localized strings in one flat dictionary keyed as "module number_key" and resolves them,
 * with optional string.Format arguments. InitParse walks a three-level JSON object (root, then
 * module name, then entry key) and stores each entry's "-text" value. GetValue reads the result
 * through the shared singleton. A lookup returns the key itself when nothing has been loaded yet
 * or when the key is missing.
 */
using Assets.Scripts.Game.UI;
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Utils.Text;
using UnityEngine;

namespace Assets.Scripts.Game.UI
{
    public class Lang
    {
        public Dictionary<string, string> value = new Dictionary<string, string>();

        public static Lang Instance
        {
            get
            {
                return SingletonProvider<Lang>.Instance;
            }
        }

        public static string GetValue(MoudleName MoudleName, string key, params object[] param)
        {
            return Instance.GetValueText(MoudleName, key, param);
        }

        string GetValueText(MoudleName MoudleName, string key, params object[] param)
        {
            if (value.Count == 0)
            {
                Debug.LogWarning("Lang has not ready ! pls use it after AppInit");
                return key;
            }
            string text = string.Empty;
            // The module is written as its enum number, not its name. For example, a module whose
            // value is 3 with key "ok" gives "3_ok", the same form InitParse builds.
            var fullKey = new System.Text.StringBuilder(((int)MoudleName).ToString());
            fullKey.Append('_');
            fullKey.Append(key);
            if (value.ContainsKey(fullKey.ToString()))
            {
                text = value[fullKey.ToString()];
                // Formatting runs only when arguments are passed, so text looked up without
                // arguments is returned as stored, braces included.
                if (param != null && param.Length > 0)
                {
                    text = string.Format(text, param);
                }
                return text;
            }
            else
            {
                return key;
            }
        }

        public Lang InitParse(string jsonvalue)
        {
            if (jsonvalue != null)
            {
                Dictionary<string, object> jsonTable = (Dictionary<string, object>)Json.Deserialize(jsonvalue);

                string mkey = string.Empty;
                // The keys of the outermost level are not used. Only their module-name children
                // and those children's entries reach the dictionary.
                foreach (KeyValuePair<string, object> each in jsonTable)
                {
                    foreach (var sonEach in (Dictionary<string, object>)each.Value)
                    {
                        foreach (var sonSonEach in (Dictionary<string, object>)sonEach.Value)
                        {
                            try
                            {
                                // Module names are turned into their enum number here so the
                                // stored keys match the ones GetValueText builds.
                                mkey = ((int)(MoudleName)Enum.Parse(typeof(MoudleName), sonEach.Key)) + "_" + sonSonEach.Key;
                            }
                            catch
                            {
                                Debug.LogError(mkey + ":" + sonEach.Key + ":" + sonSonEach.Key);
                            }
                            // The first occurrence of a key wins, and later entries with the same
                            // key are ignored.
                            if (!value.ContainsKey(mkey))
                            {
                                try
                                {
                                    // An entry that is not an object adds nothing: the failed cast
                                    // is logged and the entry skipped. An object without "-text"
                                    // also adds nothing.
                                    var dic = (Dictionary<string, object>)sonSonEach.Value;
                                    if (dic.ContainsKey("-text"))
                                    {
                                        value.Add(mkey, dic["-text"].ToString());
                                    }
                                }
                                catch (Exception)
                                {
                                    Debug.Log("Not found : " + mkey + "skiped");
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                Debug.Log("Not found :Lang ");
            }
            // Returning the instance lets a caller chain the parse onto it.
            return this;
        }
    }
}
