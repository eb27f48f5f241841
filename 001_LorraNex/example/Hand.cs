using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace LorraNexHost
{
    /// <summary>
    /// A user's hand on the screen, one typed line an action, on objects named by their path:
    ///   click PATH            press a button
    ///   type PATH TEXT        type into an input field
    ///   pick PATH INDEX       pick a dropdown entry
    ///   slide PATH VALUE      move a slider
    ///   hold KEY / release KEY  hold or let go a key or mouse button (KeyCode names: W, J, Mouse0 …)
    ///   move DX DY            move the mouse
    ///   show                  what the screen shows now
    /// </summary>
    public static class Hand
    {
        public static string Do(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            try
            {
                switch (words[0])
                {
                    case "show": return Show();
                    case "hold": Input.SetKey(Enum.Parse<KeyCode>(words[1], true), true); return "ok";
                    case "release": Input.SetKey(Enum.Parse<KeyCode>(words[1], true), false); return "ok";
                    case "move":
                        Input.SetAxis("Mouse X", float.Parse(words[1], CultureInfo.InvariantCulture));
                        Input.SetAxis("Mouse Y", float.Parse(words[2], CultureInfo.InvariantCulture));
                        return "ok";
                }
                GameObject target = GameObject.Find(words[1]);
                if (target == null) return "no active object " + words[1];
                string arg = words.Length > 2 ? words[2] : "";
                switch (words[0])
                {
                    case "click":
                        Button b = target.GetComponent<Button>();
                        if (!b.interactable) return "not interactable";
                        b.onClick.Invoke();
                        return "ok";
                    case "type": target.GetComponent<InputField>().text = arg; return "ok";
                    case "pick": target.GetComponent<Dropdown>().value = int.Parse(arg); return "ok";
                    case "slide": target.GetComponent<Slider>().value = float.Parse(arg, CultureInfo.InvariantCulture); return "ok";
                }
                return "unknown action " + words[0];
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
            {
                return "cannot: " + line;
            }
        }

        /// <summary>The active objects, indented by depth, with what they show.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (GameObject root in EngineLoop.Roots)
                Show(root, 0, sb);
            return sb.ToString().TrimEnd();
        }

        private static void Show(GameObject g, int depth, StringBuilder sb)
        {
            if (!g.activeInHierarchy) return;
            sb.Append(new string(' ', depth * 2)).Append(g.name);
            Vector2 at = ((RectTransform)g.transform).anchoredPosition;
            if (at.x != 0 || at.y != 0) sb.Append(string.Format(CultureInfo.InvariantCulture, " @({0:0.#}, {1:0.#})", at.x, at.y));
            foreach (Component c in g.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text t: sb.Append(" [text \"").Append(t.text.Replace("\n", "\\n")).Append("\" ").Append(t.color).Append(']'); break;
                    case Image i: sb.Append(" [image ").Append(i.sprite != null ? i.sprite.name : "-").Append(" fill ").Append(i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)).Append(' ').Append(i.color).Append(']'); break;
                    case RawImage r: sb.Append(" [raw ").Append(r.texture != null ? r.texture.name : "-").Append(']'); break;
                    case Slider s: sb.Append(" [slider ").Append(s.value.ToString(CultureInfo.InvariantCulture)).Append(']'); break;
                    case Dropdown d: sb.Append(" [dropdown ").Append(d.value).Append(']'); break;
                    case InputField f: sb.Append(" [input \"").Append(f.text).Append("\"]"); break;
                    case Button b: sb.Append(b.interactable ? " [button]" : " [button, disabled]"); break;
                }
            }
            sb.AppendLine();
            foreach (Transform child in g.transform)
                Show(child.gameObject, depth + 1, sb);
        }
    }
}
