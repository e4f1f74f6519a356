// What the screen shows: the widgets on the visible NGUI panels, grouped by the script whose screen they are.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace InsaneEaglesPlayer
{
    public static class Screens
    {
        /// <summary>The live scripts of the game, in creation order (active objects only, as FindObjectsOfType).</summary>
        public static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (Object o in Object.FindObjectsOfType(typeof(MonoBehaviour)))
            {
                if (o.GetType().Assembly == Inspector.Game)
                {
                    scripts.Add((MonoBehaviour)o);
                }
            }
            return scripts;
        }

        /// <summary>The live script of that class (the first one), else null.</summary>
        public static MonoBehaviour Find(string className)
        {
            return Scripts().Find(b => b.GetType().Name == className);
        }

        /// <summary>Drawn: active in the hierarchy, and neither it nor a panel or widget above it is faded out (alpha 0).</summary>
        public static bool IsVisible(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                UIPanel panel = t.GetComponent<UIPanel>();
                UIWidget widget = t.GetComponent<UIWidget>();
                if ((panel != null && panel.alpha <= 0f) || (widget != null && widget.alpha <= 0f))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>One of the panels of the live script of that class is visible.</summary>
        public static bool IsShowing(string className)
        {
            MonoBehaviour b = Find(className);
            return b != null && Inspector.Panels(b).Exists(IsVisible);
        }

        /// <summary>One thing a visible panel shows: a label's text, a slider's or progress bar's value, a toggle's on/off;
        /// each screen with a visible panel starts with an item without Name (the screen itself).</summary>
        public sealed class Item
        {
            public string Screen;   // the script whose panel it is on
            public string Name;     // the widget's object: named after its field
            public string Text;
            public bool IsLabel;

            public override string ToString()
            {
                return Name + ": " + Text;
            }
        }

        /// <summary>What the visible panels show, by screen; labels without text are left out.</summary>
        public static List<Item> Visible()
        {
            List<Item> shown = new List<Item>();
            HashSet<Component> seen = new HashSet<Component>();
            foreach (MonoBehaviour b in Scripts())
            {
                foreach (GameObject panel in Inspector.Panels(b))
                {
                    if (!IsVisible(panel))
                    {
                        continue;
                    }
                    if (!shown.Exists(i => i.Screen == b.GetType().Name))
                    {
                        shown.Add(new Item { Screen = b.GetType().Name });
                    }
                    foreach (MonoBehaviour w in panel.GetComponentsInChildren<MonoBehaviour>())
                    {
                        string text = Describe(w);
                        if (text != null && seen.Add(w) && IsVisible(w.gameObject))
                        {
                            shown.Add(new Item { Screen = b.GetType().Name, Name = w.name, Text = text, IsLabel = w is UILabel });
                        }
                    }
                }
            }
            return shown;
        }

        /// <summary>The texts of the labels on the visible panels.</summary>
        public static List<string> VisibleLabels()
        {
            return Visible().FindAll(i => i.IsLabel).ConvertAll(i => i.Text);
        }

        private static string Describe(MonoBehaviour w)
        {
            if (w is UILabel)
            {
                string text = ((UILabel)w).text;
                return string.IsNullOrEmpty(text) ? null : text;
            }
            if (w is UIProgressBar)
            {
                return ((UIProgressBar)w).value.ToString("0.##", CultureInfo.InvariantCulture);
            }
            if (w is UIToggle)
            {
                return ((UIToggle)w).value ? "on" : "off";
            }
            return null;
        }
    }
}
