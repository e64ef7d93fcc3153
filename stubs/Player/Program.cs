// Stand-in for the Unity player: creates the Main GameObject, runs the frame loop, and reads the user's
// screen and touches as text commands: screen, click <path>, type <path> <text>, frames <n>, quit.
using System;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        const int FramesBetweenCommands = 30;

        public static void Main(string[] args)
        {
            new GameObject("Main").AddComponent<Assets.Scripts.Game.Main>();
            Frames(FramesBetweenCommands);
            string line;
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                switch (words[0])
                {
                    case "screen": Console.Write(Screen()); break;
                    case "frames": Frames(words.Length > 1 ? int.Parse(words[1]) : 1); continue;
                    case "click": Report(words.Length > 1 && UICamera.Click(Find(words[1])), line); break;
                    case "type": Report(words.Length > 2 && UICamera.Type(Find(words[1]), words[2]), line); break;
                    case "quit": Application.Quit(); break;
                    default: Console.WriteLine("commands: screen | click <path> | type <path> <text> | frames <n> | quit"); continue;
                }
                Frames(FramesBetweenCommands);
            }
            EngineLoop.Shutdown();
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count && !EngineLoop.QuitRequested; i++)
            {
                EngineLoop.RunFrame();
                Thread.Sleep(10);
            }
        }

        static void Report(bool hit, string command)
        {
            if (!hit) Console.WriteLine("nothing there: " + command);
        }

        /// <summary>Finds an active object by its path from a root, e.g. UIRoot/WindowLayer/WindowReg/BtnLogin.</summary>
        static GameObject Find(string path)
        {
            string[] names = path.Trim('/').Split('/');
            foreach (GameObject root in EngineLoop.Roots.Where(r => r && r.activeInHierarchy && r.name == names[0]))
            {
                Transform found = names.Length == 1 ? root.transform : root.transform.Find(string.Join("/", names.Skip(1)));
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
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
            for (int i = 0; i < node.childCount; i++)
            {
                Transform child = node.GetChild(i);
                if (child.gameObject.activeSelf) Print(child, path + "/" + child.name, text);
            }
        }
    }
}
