/*
 * Loads help text from a JSON language asset and indexes the help entries by their numeric type.
 * The first access through Singleton builds the object, and the constructor hands the asset's text
 * to InitParse, which fills the dictionary. GetHelpModel casts a HelpType to int to look up an
 * entry. It returns null when the type is not present.
 */
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Utils.Text;
using Assets.Scripts.Game.Config;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.UI
{
    class Help
    {
        private Dictionary<int, HelpModel> helpDict = null;

        public static Help Singleton
        {
            get
            {
                return SingletonProvider<Help>.Instance;
            }
        }

        public Help()
        {
            TextAsset textAsset = AssetsManager.Instance.LoadLang(ResourcePath.BUILDIN_CONFIG_PATH + "help");
            this.InitParse(textAsset.text);
        }

        public void InitParse(string jsonvalue)
        {
            // 先转成Json再读
            Dictionary<string, object> jsonTable = (Dictionary<string, object>)Json.Deserialize(jsonvalue);

            // Replacing the dictionary means a second InitParse call drops the earlier entries
            // instead of merging with them.
            helpDict = new Dictionary<int, HelpModel>();

            Dictionary<string, object> helpTable = (Dictionary<string, object>)jsonTable["help"];
            List<object> helpList = helpTable["models"] as List<object>;
            foreach (var each in helpList)
            {
                Dictionary<string, object> table = each as Dictionary<string, object>;
                HelpModel helpData = new HelpModel();
                helpData.type = table["type"].ToString();
                // The type string becomes the dictionary key below, so an entry with an empty type
                // is skipped before any other field is read.
                if (string.IsNullOrEmpty(helpData.type))
                {
                    continue;
                }
                helpData.systemName = table["systemName"].ToString();
                helpData.title = table["title"].ToString();
                List<object> childlist = table["childs"] as List<object>;
                foreach (var childjson in childlist)
                {
                    Dictionary<string, object> childtable = childjson as Dictionary<string, object>;
                    var child = new ChildModel();
                    child.childTitle = childtable["childTitle"].ToString();
                    child.childDesc = childtable["childDesc"].ToString();
                    child.other = childtable["other"].ToString();
                    helpData.childs.Add(child);
                }
                // The type must parse as an int. A type that appears twice makes Add throw, which
                // ends the parse with the earlier entries kept.
                helpDict.Add(int.Parse(helpData.type), helpData);
            }
        }

        public HelpModel GetHelpModel(HelpType helpType)
        {
            int type = (int)helpType;
            // Callers must check for null, because an unknown type, or a dictionary that was never
            // filled, gives no model.
            if (helpDict != null && helpDict.ContainsKey(type))
            {
                return helpDict[type];
            }
            return null;
        }
    }

    class HelpModel
    {
        public string type; // 属于哪一个系统
        public string systemName;
        public string title;
        public List<ChildModel> childs = new List<ChildModel>();
    }

    class ChildModel
    {
        public string childTitle;
        public string childDesc;
        public string other;
    }
}
