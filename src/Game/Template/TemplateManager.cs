using System;
using System.Collections.Generic;
using System.Text.Json;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Load;
using UnityEngine;

namespace Assets.Scripts.Game.Template
{
    /// <summary>
    /// Reads each template table once from Resources/Data/Templates/&lt;TableClass&gt;.json and keeps
    /// it until Reset. One generic reader for all tables: the JSON object's members are the table
    /// class's public collection fields (rows keyed by id), each row's members its public fields.
    /// A missing file or member leaves that collection empty.
    /// </summary>
    public class TemplateManager : BaseManager
    {
        public const string TEMPLATE_PATH = "Data/Templates/";

        static readonly Dictionary<Type, object> tables = new Dictionary<Type, object>();

        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
        };

        public static TemplateManager Instance
        {
            get
            {
                return SingletonProvider<TemplateManager>.Instance;
            }
        }

        public override void Init()
        {
            tables.Clear();
        }

        public override void Reset()
        {
            tables.Clear();
        }

        public static T GetTemplate<T>() where T : class, new()
        {
            object table;
            if (!tables.TryGetValue(typeof(T), out table))
            {
                table = Load<T>();
                tables[typeof(T)] = table;
            }
            return (T)table;
        }

        /// <summary>
        /// The file name is the table class name; the cross-server table keeps its lower-case
        /// folder name from ResourcePath.CrossWar.
        /// </summary>
        static T Load<T>() where T : class, new()
        {
            string name = typeof(T).Name;
            if (name == "Cross")
            {
                name = "cross";
            }
            TextAsset asset = AssetsManager.Instance.LoadTemplate(TEMPLATE_PATH + name);
            // AssetsManager already logs a missing file; the table then stays empty.
            if (asset == null || string.IsNullOrEmpty(asset.text))
            {
                return new T();
            }
            return JsonSerializer.Deserialize<T>(asset.text, options) ?? new T();
        }
    }
}
