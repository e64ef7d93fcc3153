// Stand-in for the Unity player: creates the Main GameObject, runs the frame loop, and reads the user's
// screen and touches as text commands: screen, click <path>, type <path> <text>, where <path>, frames <n>, quit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public const int FramesBetweenCommands = 30;

        public static void Main(string[] args)
        {
            // The device's publisher SDK answers the game's calls to the Android bridge.
            PublisherSdk.NativeSdk.Install();
            StartScene();
            // The start scene's Main plays the game, not the battle preview (its IsPreview is off).
            new GameObject("Main").AddComponent<Assets.Scripts.Game.Main>().IsPreview = false;
            Frames(FramesBetweenCommands);
            string line;
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                string command = line.Trim();
                string rest = command.Contains(' ') ? command.Substring(command.IndexOf(' ') + 1) : string.Empty;
                switch (command.Split(' ')[0])
                {
                    case "": continue;
                    case "screen": Console.Write(Screen()); break;
                    case "frames": Frames(rest.Length > 0 ? int.Parse(rest) : 1); continue;
                    case "click": Report(Touch(Find(rest)), line); break;
                    case "type": Report(Type(rest), line); break;
                    case "drag": Report(Drag(rest), line); break;
                    case "where": Console.WriteLine(Where(Find(rest)) ?? "nothing there: " + line); continue;
                    case "quit": Application.Quit(); break;
                    default: Console.WriteLine("commands: screen | click <path> | type <path> <text> | drag <path> -> <path> | where <path> | frames <n> | quit"); continue;
                }
                Frames(FramesBetweenCommands);
            }
            EngineLoop.Shutdown();
        }

        /// <summary>
        /// The engine opens the start scene before Main runs: each view under Resources/Scenes is one of
        /// its root objects, named as the code finds it.
        /// </summary>
        public static void StartScene()
        {
            foreach (string file in System.IO.Directory.GetFiles(System.IO.Path.Combine(Resources.RootFolder, "Scenes"), "*.prefab"))
            {
                string name = System.IO.Path.GetFileNameWithoutExtension(file);
                UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/" + name)).name = name;
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !EngineLoop.QuitRequested; i++)
            {
                EngineLoop.RunFrame();
                Thread.Sleep(10);
            }
        }

        /// <summary>A touch: through NGUI's event path on the UI; on a scene object that a 3D camera shows (a building's
        /// collider) the pointer goes down and up over it, one frame each, where that camera shows it.</summary>
        public static bool Touch(GameObject target)
        {
            Camera camera = null;
            for (Transform t = target != null ? target.transform.parent : null; t != null && camera == null; t = t.parent)
            {
                camera = t.GetComponentsInChildren<Camera>().FirstOrDefault(c => c.isActiveAndEnabled);
            }
            Collider collider = target != null ? target.GetComponentInChildren<Collider>() : null;
            if (camera == null || camera.GetComponent<UICamera>() != null || collider == null) return UICamera.Click(target);
            Input.mousePosition = camera.WorldToScreenPoint(collider.bounds.center);
            Input.SetMouseButton(0, true);
            EngineLoop.RunFrame();
            Input.SetMouseButton(0, false);
            EngineLoop.RunFrame();
            return true;
        }

        /// <summary>Where an object stands: its local position, rotation and scale (what a tween moves).</summary>
        static string Where(GameObject target)
        {
            if (target == null) return null;
            Transform t = target.transform;
            return "position " + t.localPosition + " rotation " + t.localEulerAngles + " scale " + t.localScale;
        }

        static void Report(bool hit, string command)
        {
            if (!hit) Console.WriteLine("nothing there: " + command);
        }

        /// <summary>A drag of one UI object dropped on another ("from -> to"), through NGUI's drag and drop path.</summary>
        static bool Drag(string fromAndTo)
        {
            string[] paths = fromAndTo.Split(" -> ");
            GameObject from = Find(paths[0]), to = paths.Length > 1 ? Find(paths[1]) : null;
            return from != null && to != null && UICamera.Drag(from, Vector2.zero, to);
        }

        /// <summary>Paths may hold spaces: the text starts after the shortest prefix that names an object;
        /// a path with no text after it empties the field.</summary>
        static bool Type(string pathAndText)
        {
            for (int i = pathAndText.IndexOf(' '); i > 0; i = pathAndText.IndexOf(' ', i + 1))
            {
                GameObject target = Find(pathAndText.Substring(0, i));
                if (target != null) return UICamera.Type(target, pathAndText.Substring(i + 1));
            }
            return UICamera.Type(Find(pathAndText), string.Empty);
        }

        /// <summary>Finds an active object by its path from a root, e.g. UIRoot/WindowLayer/WindowReg/BtnLogin; among active
        /// siblings of one name (a list's items) "Name#2" is the second, as the screen shows it, and a plain name takes
        /// the first whose rest of the path is found.</summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Trim('/').Split('/');
            foreach (GameObject root in EngineLoop.Roots.Where(r => r && r.activeInHierarchy && r.name == names[0]))
            {
                Transform found = Find(root.transform, names, 1);
                if (found != null) return found.gameObject;
            }
            return null;
        }

        static Transform Find(Transform node, string[] names, int depth)
        {
            if (depth == names.Length) return node;
            string part = names[depth];
            int mark = part.LastIndexOf('#'), nth = 0;
            bool numbered = mark > 0 && int.TryParse(part.Substring(mark + 1), out nth);
            string name = numbered ? part.Substring(0, mark) : part;
            var children = Enumerable.Range(0, node.childCount).Select(node.GetChild).Where(c => c.name == name && c.gameObject.activeSelf);
            foreach (Transform child in numbered ? children.Skip(nth - 1).Take(1) : children)
            {
                Transform found = Find(child, names, depth + 1);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Each active object's path, with the text of its label or input.</summary>
        static string Screen()
        {
            var text = new StringBuilder();
            foreach (GameObject root in EngineLoop.Roots.Where(r => r && r.activeInHierarchy))
            {
                Print(root.transform, root.name, text);
            }
            return text.ToString();
        }

        static void Print(Transform node, string path, StringBuilder text)
        {
            UIInput input = node.GetComponent<UIInput>();
            UILabel label = node.GetComponent<UILabel>();
            string shown = input != null ? input.value : label != null ? label.text : null;
            text.AppendLine(shown == null ? path : path + " \"" + shown.Replace("\n", "\\n") + "\"");
            var seen = new Dictionary<string, int>();
            for (int i = 0; i < node.childCount; i++)
            {
                Transform child = node.GetChild(i);
                if (!child.gameObject.activeSelf) continue;
                seen[child.name] = seen.TryGetValue(child.name, out int n) ? n + 1 : 1;
                Print(child, path + "/" + child.name + (seen[child.name] > 1 ? "#" + seen[child.name] : ""), text);
            }
        }
    }
}
