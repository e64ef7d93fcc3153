/*
 * Loads and caches three kinds of text config through AssetsManager: frame event lists keyed by
 * the requested name, model configs keyed by name and then by model Type, and per-model scale
 * values keyed by model name. Init must run first, because it fills the command table that
 * ParseFrameEvent uses to turn a command name into a new FrameCommand, and it loads the scale
 * config once. Each Load method stores its parsed result inside the asset callback, so the
 * matching Get method returns null until that callback has run. All three parsers strip carriage
 * returns and skip empty lines and lines that begin with //.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Base;
using Assets.Scripts.Core.Load;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.Scene.Element.Command;
namespace Assets.Scripts.Core.World.Scene.Element
{
    public class FrameEventManager : BaseManager
    {
        /// <summary>
        /// Parsed event lists, keyed by the exact name passed to LoadFramEvent;
        /// GetFrameEventDataList looks up the same key.
        /// </summary>
        private readonly Dictionary<string, List<FrameEventData>> frameEventDataDict = new Dictionary<string, List<FrameEventData>>();

        /// <summary>
        /// Model configs keyed by config name; each inner dictionary maps a model Type to its row.
        /// </summary>
        private readonly Dictionary<string, Dictionary<int, ModelData>> modelDataDict = new Dictionary<string, Dictionary<int, ModelData>>();
        private readonly Dictionary<string, ModelScale> modelScaleDataDict = new Dictionary<string, ModelScale>();

        /// <summary>
        /// Maps each command name used in a frame event file to the FrameCommand type that Create
        /// instantiates.
        /// </summary>
        private readonly Dictionary<string, Type> frameCommandDict = new Dictionary<string, Type>();
        public FrameEventManager()
        {
        }
        public static FrameEventManager Instance
        {
            get { return SingletonProvider<FrameEventManager>.Instance; }
        }
        private bool isInit = false;
        /// <summary>
        /// The isInit guard matters because RegFrameCommand uses Dictionary.Add, which throws
        /// ArgumentException when a name is registered twice, and loading the scale config a second
        /// time would throw the same way on names already stored.
        /// </summary>
        public override void Init()
        {
            if (isInit)
            {
                return;
            }
            // Commands must be registered before any frame event file is parsed, or every event
            // gets a null Cmd and an invalid command warning.
            RegFrameCommand();
            LoadModelScaleConfig();
            isInit = true;
        }
        /// <summary>
        /// An empty name loads nothing. If the asset callback receives null, no entry is stored, so
        /// a later call with the same name tries again.
        /// </summary>
        public void LoadFramEvent(string frameEventDataName)
        {
            // Repeated calls for a name already cached do nothing. A second call made before the
            // first load completes loads the file again, and its result replaces the first.
            if (frameEventDataDict.ContainsKey(frameEventDataName))
            {
                return;
            }
            if (!string.IsNullOrEmpty(frameEventDataName))
            {
                AssetsManager.Instance.LoadFrameEvent(frameEventDataName,
                textAsset =>
                {
                    if (textAsset != null)
                    {
                        var frameEventDataList = ParseFrameEvent(textAsset.text, true, frameEventDataName);
                        frameEventDataDict[frameEventDataName] = frameEventDataList;
                        UnityEngine.Resources.UnloadAsset(textAsset);
                    }
                });
            }
        }
        /// <summary>
        /// Reads tab-separated events, and one line may hold several events in a row. With
        /// triggerMode each event is begin frame, end frame, command name and parameters; without
        /// it, only command name and parameters. Example:
        /// "10&lt;tab&gt;20&lt;tab&gt;shake_camera&lt;tab&gt;0.5, 3" gives BeginFrame 10, EndFrame
        /// 20 and a CmdShakeCamera parsed from ["0.5", "3"], after which the next pass of the loop
        /// finds no fields left and stops. The line counter is only used in warnings.
        /// </summary>
        public List<FrameEventData> ParseFrameEvent(string content, bool triggerMode, string frameEventDataName)
        {
            var dataList = new List<FrameEventData>(128);
            int line = 0;
            string[] lines = content.Split('\n');
            foreach (string rawLine in lines)
            {
                line++;
                string lineText = rawLine.Replace("\r", string.Empty);
                // Only a line whose very first characters are // is a comment; a line with spaces
                // or tabs before // is parsed.
                if (lineText != string.Empty && lineText.IndexOf("//", StringComparison.Ordinal) != 0)
                {
                    int pos = 0;
                    string[] command = lineText.Split('\t');
                    while (true)
                    {
                        // Skips empty fields, so several tabs in a row act as one separator.
                        for (; (command.Length != pos) && (command[pos] == string.Empty); pos++);
                        FrameEventData data = new FrameEventData();
                        if (triggerMode)
                        {
                            if (pos == command.Length)
                            {
                                // Whenever the fields run out part way through an event, the loop
                                // ends and that partly read event is dropped, not added; this is
                                // also the normal exit once every event on the line has been read.
                                break;
                            }
                            int beginFrame;
                            if (!int.TryParse(command[pos++], out beginFrame))
                            {
                                // On a failed parse TryParse leaves beginFrame at 0, so after the
                                // warning the event still gets BeginFrame 0; EndFrame is handled
                                // the same way.
                                UnityEngine.Debug.LogWarning(frameEventDataName + ":invalid begin frame, at line " + line);
                            }
                            data.BeginFrame = beginFrame;
                            if (pos == command.Length)
                            {
                                break;
                            }
                            int endFrame;
                            if (!int.TryParse(command[pos++], out endFrame))
                            {
                                UnityEngine.Debug.LogWarning(frameEventDataName + ":invalid end frame, at line " + line);
                            }
                            data.EndFrame = endFrame;
                        }
                        if (pos == command.Length)
                        {
                            break;
                        }
                        string cmdName = command[pos++];
                        FrameCommand cmd = Create(cmdName);
                        // An unknown name gives a null command; the event is still added with Cmd
                        // null as long as a parameter field follows.
                        if (cmd == null)
                        {
                            UnityEngine.Debug.LogWarning(frameEventDataName + ":invalid command, at line " + line);
                        }
                        if (pos == command.Length)
                        {
                            break;
                        }
                        string param = command[pos++];
                        // Only a comma followed by exactly one space is collapsed, so "1, 2"
                        // splits into "1" and "2" while "1,  2" keeps a leading space on the
                        // second argument.
                        param = param.Replace(", ", ",");
                        string[] args = param.Split(',');
                        if (cmd != null)
                        {
                            if (!cmd.Parse(args))
                            {
                                UnityEngine.Debug.LogWarning(frameEventDataName + ":invalid param, at line " + line);
                            }
                        }
                        data.Cmd = cmd;
                        dataList.Add(data);
                    }
                }
            }
            return dataList;
        }

        /// <summary>
        /// Same caching rule as LoadFramEvent: a name already stored is not loaded again, an empty
        /// name loads nothing, and a null asset stores nothing.
        /// </summary>
        public void LoadModelConfig(string name)
        {
            if (modelDataDict.ContainsKey(name))
            {
                return;
            }
            if (!string.IsNullOrEmpty(name))
            {
                AssetsManager.Instance.LoadModelConfig(name,
                textAsset =>
                {
                    if (textAsset != null)
                    {
                        Dictionary<int, ModelData> modelDataList = ParseModelConfig(textAsset.text);
                        modelDataDict.Add(name, modelDataList);
                        UnityEngine.Resources.UnloadAsset(textAsset);
                    }
                });
            }
        }

        /// <summary>
        /// Each row needs 5 to 8 tab-separated fields in the order Type, Rotation, Scale, Pos,
        /// Height, Offset, OffsetY, TextureScale; missing trailing fields default to 0, 0 and 1.
        /// Example: "3&lt;tab&gt;90&lt;tab&gt;1.5&lt;tab&gt;0.2&lt;tab&gt;1" gives Type 3, Rotation
        /// 90, Scale 1.5, Pos 0.2, Height 1, Offset 0, OffsetY 0, TextureScale 1. Empty fields are
        /// not skipped here, so a doubled tab changes the field count.
        /// </summary>
        public Dictionary<int, ModelData> ParseModelConfig(string content)
        {
            Dictionary<int, ModelData> dataList = new Dictionary<int, ModelData>();
            int line = 0;
            string[] lines = content.Split('\n');
            foreach (string rawLine in lines)
            {
                line++;
                string lineText = rawLine.Replace("\r", string.Empty);
                if (lineText != string.Empty && lineText.IndexOf("//", StringComparison.Ordinal) != 0)
                {
                    string[] arr = lineText.Split('\t');
                    if (arr.Length == 5 || arr.Length == 6 || arr.Length == 7 || arr.Length == 8)
                    {
                        string strType = arr[0];
                        string strRotation = arr[1];
                        string strScale = arr[2];
                        string strPos = arr[3];
                        string strHeight = arr[4];
                        string strOffset = arr.Length >= 6 ? arr[5] : "0";
                        string strOffsetY = arr.Length >= 7 ? arr[6] : "0";
                        string strTextureScale = arr.Length >= 8 ? arr[7] : "1";
                        ModelData modelData = new ModelData();
                        // int.Parse and float.Parse throw FormatException on text that is not a
                        // number, which ends the whole parse; the invariant culture makes a dot
                        // the decimal separator on any device locale.
                        modelData.Type = int.Parse(strType);
                        modelData.Rotation = int.Parse(strRotation);
                        modelData.Scale = float.Parse(strScale, CultureInfo.InvariantCulture);
                        modelData.Pos = float.Parse(strPos, CultureInfo.InvariantCulture);
                        modelData.Height = float.Parse(strHeight, CultureInfo.InvariantCulture);
                        modelData.Offset = float.Parse(strOffset, CultureInfo.InvariantCulture);
                        modelData.OffsetY = float.Parse(strOffsetY, CultureInfo.InvariantCulture);
                        modelData.TextureScale = float.Parse(strTextureScale, CultureInfo.InvariantCulture);
                        // Rows are keyed by Type, so two rows with the same Type make Add throw
                        // ArgumentException.
                        dataList.Add(modelData.Type, modelData);
                    }
                    else
                    {
                        UnityEngine.Debug.Log("line error:" + lineText);
                    }
                }
            }
            return dataList;
        }
        public Dictionary<int, ModelData> GetModelConfig(string name)
        {
            Dictionary<int, ModelData> list = null;
            modelDataDict.TryGetValue(name, out list);
            return list;
        }
        public void LoadModelScaleConfig()
        {
            AssetsManager.Instance.LoadModelScaleConfig(
            textAsset =>
            {
                if (textAsset != null)
                {
                    ParseModelScaleConfig(textAsset.text);
                    UnityEngine.Resources.UnloadAsset(textAsset);
                }
            });
        }
        /// <summary>
        /// Each line is a model name and a scale separated by exactly one space, e.g. "hero_a 1.2"
        /// stores Scale 1.2 under "hero_a"; two spaces, or a name containing a space, give more
        /// than two parts and the line is logged and skipped. Names go in with Add, so a name
        /// already present throws ArgumentException.
        /// </summary>
        public void ParseModelScaleConfig(string content)
        {
            int line = 0;
            string[] lines = content.Split('\n');
            foreach (string rawLine in lines)
            {
                line++;
                string lineText = rawLine.Replace("\r", string.Empty);
                if (lineText != string.Empty && lineText.IndexOf("//", StringComparison.Ordinal) != 0)
                {
                    string[] arr = lineText.Split(' ');
                    if (arr.Length == 2)
                    {
                        string name = arr[0];
                        string strScale = arr[1];
                        ModelScale modelScale = new ModelScale();
                        modelScale.Name = name;
                        modelScale.Scale = float.Parse(strScale, CultureInfo.InvariantCulture);
                        modelScaleDataDict.Add(modelScale.Name, modelScale);
                    }
                    else
                    {
                        UnityEngine.Debug.Log("line error:" + lineText);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a name with no scale row; ModelEntiy then keeps its base scale of 1.
        /// </summary>
        public ModelScale GetModelScaleConfig(string name)
        {
            ModelScale model = null;
            modelScaleDataDict.TryGetValue(name, out model);
            return model;
        }
        public override void Destroy()
        {
        }
        /// <summary>
        /// animName must be the same string given to LoadFramEvent.
        /// </summary>
        public List<FrameEventData> GetFrameEventDataList(string animName)
        {
            List<FrameEventData> list = null;
            frameEventDataDict.TryGetValue(animName, out list);
            return list;
        }
        private void RegFrameCommand()
        {
            frameCommandDict.Add("shake_camera", typeof(CmdShakeCamera));
            frameCommandDict.Add("set_char_tint_color", typeof(CmdSetCharTintColor));
            frameCommandDict.Add("play_music", typeof(CmdPlayMusic));
            frameCommandDict.Add("play_effect", typeof(CmdPlayEffect));
            frameCommandDict.Add("play_fly_effect", typeof(CmdPlayFlyEffect));
            frameCommandDict.Add("stop_effect", typeof(CmdStopEffect));
            frameCommandDict.Add("play_anim", typeof(CmdPlayAnim));
            frameCommandDict.Add("commit_end", typeof(CmdCommitEnd));
            frameCommandDict.Add("commit_result", typeof(CmdCommitResult));
            frameCommandDict.Add("change_camera_clear_color", typeof(CmdChangeCameraClearColor));
            frameCommandDict.Add("change_camera_clip_plane", typeof(CmdChangeCameraClipPlane));
            frameCommandDict.Add("change_camera_fov", typeof(CmdChangeCameraFov));
            frameCommandDict.Add("change_fog_color", typeof(CmdChangeFogColor));
            frameCommandDict.Add("change_fog_dist", typeof(CmdChangeFogDist));
        }
        /// <summary>
        /// Returns a new instance on every call, so each parsed event owns its own command; an
        /// unregistered name gives null. Activator.CreateInstance needs a public parameterless
        /// constructor on the registered type.
        /// </summary>
        private FrameCommand Create(string cmdName)
        {
            FrameCommand cmd = null;
            Type type;
            frameCommandDict.TryGetValue(cmdName, out type);
            if (type != null)
            {
                cmd = Activator.CreateInstance(type) as FrameCommand;
            }
            return cmd;
        }
        /// <summary>
        /// Keeps the text before the first space, e.g. "npc_01 idle" becomes "npc_01"; a name
        /// without a space is returned unchanged.
        /// </summary>
        public static string TrimName(string name)
        {
            int post = name.IndexOf(' ');
            if (post != -1) name = name.Substring(0, post);
            return name;
        }
    }
}
