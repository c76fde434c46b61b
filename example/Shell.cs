// The start: not one of the game's scripts. Reads the player's typed commands, each running at least one
// frame of 1/50 s, and shows the screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    public class Shell
    {
        public const float FrameTime = 1 / 50f;

        /// <summary>Starts play mode with TitleScene loaded.</summary>
        public Shell()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Scenes.Register();
            Application.isPlaying = true;
            SceneManager.LoadScene("TitleScene");
            Engine.Step(FrameTime);
        }

        public string Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            string argument = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "click" when words.Length == 3:
                case "rclick" when words.Length == 3:
                    return Click(words[0] == "click" ? 0 : 1, float.Parse(words[1]), float.Parse(words[2]));
                case "key":
                case "hold":
                case "release":
                    if (!Enum.TryParse(argument, out KeyCode key) || key == KeyCode.None) return "unknown key " + argument;
                    if (words[0] != "release") Press(key, true);
                    if (words[0] != "hold") Press(key, false);
                    return "";
                case "axis" when words.Length == 3:
                    Engine.SetAxis(argument, float.Parse(words[2]));
                    return Frames(1);
                case "scroll":
                    Engine.SetAxis("Mouse ScrollWheel", float.Parse(argument));
                    Frames(1);
                    Engine.SetAxis("Mouse ScrollWheel", 0);
                    return "";
                case "button":
                    return Button(argument);
                case "hover":
                case "leave":
                    var target = Engine.Objects.FirstOrDefault(g => g.name == argument && g.activeInHierarchy);
                    if (target == null) return "no " + argument + " on the screen";
                    if (words[0] == "hover") Engine.PointerEnter(target);
                    else Engine.PointerExit();
                    return Frames(1);
                case "wait":
                    return Frames(Math.Max(1, (int)Math.Round(float.Parse(argument) / FrameTime)));
                case "show":
                    string screen = Show();
                    Frames(1);
                    return screen;
                default:
                    return "unknown command: " + line;
            }
        }

        static string Frames(int count)
        {
            for (int i = 0; i < count && Application.isPlaying; i++)
                Engine.Step(FrameTime);
            return "";
        }

        static void Press(KeyCode key, bool pressed)
        {
            Engine.SetKey(key, pressed);
            Frames(1);
        }

        /// <summary>The pointer leaves the UI, goes to the world tile through the camera, and presses and releases.</summary>
        static string Click(int mouseButton, float x, float y)
        {
            var camera = Object.FindObjectsOfType<Camera>().FirstOrDefault();
            if (camera == null) return "no camera in " + SceneManager.GetActiveScene().name;
            Engine.PointerExit();
            Engine.SetMousePosition(camera.WorldToScreenPoint(new Vector3(x, y)));
            Engine.SetMouseButton(mouseButton, true);
            Frames(1);
            Engine.SetMouseButton(mouseButton, false);
            return Frames(1);
        }

        static string Button(string name)
        {
            var button = Engine.Objects.Where(g => g.name == name).Select(g => g.GetComponent<Button>())
                .Where(b => b != null).OrderByDescending(b => b.gameObject.activeInHierarchy).FirstOrDefault();
            if (button == null) return "no button " + name;
            if (!button.gameObject.activeInHierarchy) return name + " is hidden";
            if (!button.interactable) return name + " is disabled";
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return Frames(1);
        }

        /// <summary>The scene, the camera, then each active object with its position and what it shows.</summary>
        static string Show()
        {
            var text = new StringBuilder("scene " + SceneManager.GetActiveScene().name);
            var camera = Object.FindObjectsOfType<Camera>().FirstOrDefault();
            if (camera != null)
                text.Append($"\ncamera {(Vector2)camera.transform.position} size {camera.orthographicSize:0.##}");
            foreach (var g in Engine.Objects.Where(g => g.activeInHierarchy))
            {
                text.Append($"\n{g.name} {(Vector2)g.transform.position}");
                if (g.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI label)
                    text.Append(" text \"" + label.text.Replace("\n", "\\n") + "\"");
                if (g.GetComponent<Button>() is Button button)
                    text.Append(button.interactable ? " button enabled" : " button disabled");
                if (g.GetComponent<Slider>() is Slider slider)
                    text.Append($" slider {slider.value:0.##}");
                if (g.GetComponent<Image>() is Image image)
                    text.Append(" image " + image.color);
                if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
                    text.Append(" sprite " + sprite.color);
            }
            return text.ToString();
        }
    }
}
