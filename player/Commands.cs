// The player's input, one command a line: the finger on NGUI's buttons and widgets, the device, the physics engine's contacts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace InsaneEaglesPlayer
{
    /// <summary>
    /// Each public method here is one command run against the live scene. A bad command surfaces as
    /// an ArgumentException, which Execute turns into an "error:" line so a script of commands can
    /// go on.
    /// </summary>
    public static class Commands
    {
        /// <summary>Simulated seconds run after a tap, so the screen's animations (tweens, waits) finish.</summary>
        public const float kTapSettleTime = 1f;

        /// <summary>The eagle's layer in the menu scene (MainMenuEagleOrbitController's ray looks for it).</summary>
        public const int kEagleLayer = 8;

        public const string Help =
            "tap <Component>.<Method> [on <object>] | set <Component>.<field> <value> | wait <seconds> | tilt <x> <y> | " +
            "touch <x> <y> [began|moved|stationary|ended] [on <object>] | hit <object> | show | quit";

        /// <summary>Runs one command line; false for quit. Errors in the command are written to output.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            // A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps
            // that runs of spaces leave. So an empty line and a line starting with "#" are skipped
            // as blank or comment lines.
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#", StringComparison.Ordinal))
            {
                return true;
            }
            // Only ArgumentException and its subclasses are caught and reported. Any other
            // exception raised by a command leaves Execute.
            try
            {
                switch (words[0])
                {
                    case "tap":
                        // "on" counts only as the third word with at least one word after it. "tap
                        // X on" taps with no object, and any other trailing words are ignored. The
                        // object's name is the remaining words, joined by single spaces.
                        Tap(Arg(words, 1), words.Length > 3 && words[2] == "on" ? string.Join(" ", words, 3, words.Length - 3) : null);
                        break;
                    case "set":
                        // Arg is evaluated first, so a missing widget throws before the Join. The
                        // value is the rest of the line and may be empty, which sets a label to
                        // "".
                        Set(Arg(words, 1), string.Join(" ", words, 2, Math.Max(0, words.Length - 2)));
                        break;
                    case "wait":
                        Wait(Number(Arg(words, 1)));
                        break;
                    case "tilt":
                        Tilt(Number(Arg(words, 1)), Number(Arg(words, 2)));
                        break;
                    case "touch":
                        Touch(words, output);
                        break;
                    case "hit":
                        output.WriteLine("hit " + Hit(Rest(words, 1)).name);
                        break;
                    case "show":
                        Show(output);
                        break;
                    case "quit":
                        return false;
                    default:
                        throw new ArgumentException("unknown command; commands: " + Help);
                }
            }
            catch (ArgumentException e)
            {
                output.WriteLine("error: " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// The NGUI button wired to that handler is pressed: Component.Method() on the live script, then kTapSettleTime of frames.
        /// onObject: the button is the object of that name (a shop item, a category): the script is the one on it if it has one,
        /// and a parameter is what the button's OnClick passes (NGUI's EventDelegate): a component on it, or a component's field.
        /// </summary>
        public static void Tap(string handler, string onObject = null)
        {
            // "A.B.C" splits at the first dot into "A" and "B.C".
            string[] parts = Split(handler);
            GameObject button = onObject == null ? null : NamedObject(onObject);
            // Given an object, the script of that class on it wins; otherwise, or if the object
            // has none, the scene's live one is used.
            MonoBehaviour script = (button == null ? null : button.GetComponent(parts[0]) as MonoBehaviour) ?? Script(parts[0]);
            // Only a tap with an object may reach a method with parameters, because only a button
            // can supply them. Without one, only parameterless methods of that name match. The
            // first match by name is taken.
            MethodInfo method = Array.Find(script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public), m => m.Name == parts[1] && (button != null || m.GetParameters().Length == 0));
            if (method == null)
            {
                throw new ArgumentException(parts[0] + " has no public method " + parts[1] + "()");
            }
            if (Array.Exists(method.GetParameters(), p => p.ParameterType == typeof(string)))
            {
                // Unity's UnitySendMessage passes one string: the Android plug-in calls these back, no button does.
                throw new ArgumentException(handler + " is a callback of the Android plug-in, not a button");
            }
            // A tap on a disabled or hidden button still runs the settle time, so the clock moves
            // as it would after a real tap.
            if (!Pressable(script, parts[1]))
            {
                Console.WriteLine("(the button of " + handler + " is disabled or hidden: nothing happens)");
                EngineHost.Run(kTapSettleTime);
                return;
            }
            try
            {
                // When button is null the method has no parameters, so ButtonValue is never called
                // with a null button.
                method.Invoke(script, Array.ConvertAll(method.GetParameters(), p => ButtonValue(button, p.ParameterType)));
            }
            catch (TargetInvocationException e)
            {
                // as Unity does with an exception in an event handler: logged, and the frame goes on.
                Console.WriteLine("Exception: " + e.InnerException);
            }
            // The settle time also runs after a handler that threw.
            EngineHost.Run(kTapSettleTime);
        }

        /// <summary>
        /// NGUI ignores a press on a disabled button, or one inactive or on a hidden panel. The buttons wired to a handler
        /// "XSelected"/"XClicked" are the script's UIButton or GameObject fields named X and, for X "YButton", Y or X + "GameObject",
        /// else X + "Button" (PlayButtonSelected: PlayButton; OkButtonSelected: OkButtonGameObject; ScrollUP: ScrollUPButton),
        /// and those the scene wires to it besides (Wiring); a handler with no such button is pressed as it is.
        /// </summary>
        private static bool Pressable(MonoBehaviour script, string handler)
        {
            // 8 and 7 are the lengths of "Selected" and "Clicked". PlayButtonSelected gives
            // PlayButton, so the candidates are PlayButton, Play and PlayButtonGameObject.
            // ScrollUP gives ScrollUP and ScrollUPButton.
            string name = handler.EndsWith("Selected", StringComparison.Ordinal) ? handler.Substring(0, handler.Length - 8)
                : handler.EndsWith("Clicked", StringComparison.Ordinal) ? handler.Substring(0, handler.Length - 7) : handler;
            bool isButton = name.EndsWith("Button", StringComparison.Ordinal);
            List<string> names = new List<string> { name, isButton ? name.Substring(0, name.Length - 6) : name + "Button" };
            if (isButton)
            {
                names.Add(name + "GameObject");
            }
            string[] wired;
            if (Wiring.TryGetValue(script.GetType().Name + "." + handler, out wired))
            {
                names.AddRange(wired);
            }
            // found records whether any candidate field holds a button. The tap goes through as
            // soon as one is enabled and visible. It is refused only when buttons exist and all
            // are disabled or hidden; with none at all, the handler is pressed as it is.
            bool found = false;
            foreach (string candidate in names)
            {
                FieldInfo field = script.GetType().GetField(candidate, BindingFlags.Instance | BindingFlags.Public);
                object value = field == null ? null : field.GetValue(script);
                // Only public instance fields holding a UIButton or a GameObject count; other
                // field types are passed over.
                GameObject button = value is UIButton ? ((UIButton)value).gameObject : value as GameObject;
                if (button != null)
                {
                    found = true;
                    UIButton uiButton = button.GetComponent<UIButton>();
                    // A plain GameObject with no UIButton, such as a confirmation screen, counts
                    // as enabled, so only its visibility decides.
                    if ((uiButton == null || uiButton.isEnabled) && Screens.IsVisible(button))
                    {
                        return true;
                    }
                }
            }
            return !found;
        }

        // Buttons the scene wires to a handler of another name: the environment screen's Continue (multiplayer) is its Play;
        // the shop item's Buy is BuyBtn or, for a coin pack, CoinBuyBtn; Earn Coins' buttons sit on its confirmation or reward screen.
        private static readonly Dictionary<string, string[]> Wiring = new Dictionary<string, string[]>
        {
            { "EnvironmentSelectionController.PlayButtonSelected", new[] { "Continue" } },
            { "HostGameController.PlayButtonSelected", new[] { "PlayGameButton" } },
            { "JoinGameController.AcceptButtonSelected", new[] { "AcceptChallengeButton" } },
            { "JoinGameController.DeclineButtonSelected", new[] { "DeclineChallengeButton" } },
            { "EagleShopItemDetailsController.BuyButtonClicked", new[] { "BuyBtn", "CoinBuyBtn" } },
            { "EagleShopItemDetailsController.UseButtonClicked", new[] { "UseBtn" } },
            { "EagleShopItemDetailsController.ShelveButtonClicked", new[] { "ShelveBtn" } },
            { "EarnCoinsController.EarnCoinsButtonSelected", new[] { "ConfirmationScreen" } },
            { "EarnCoinsController.ConfirmationCloseButtonSelected", new[] { "ConfirmationScreen" } },
            { "EarnCoinsController.RewardCloseButtonSelected", new[] { "RewardsScreen" } },
        };

        /// <summary>A finger moves a slider or progress bar (value 0..1), sets a toggle (on/off, true/false) or types into a label.</summary>
        public static void Set(string widget, string value)
        {
            string[] parts = Split(widget);
            MonoBehaviour script = Script(parts[0]);
            // Non-public fields are looked up too. A missing field leaves target null, which ends
            // in the "not a slider" error.
            FieldInfo field = script.GetType().GetField(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object target = field == null ? null : field.GetValue(script);
            // UIProgressBar also covers NGUI's UISlider, which derives from it.
            if (target is UIProgressBar)
            {
                ((UIProgressBar)target).value = Number(value);
            }
            else if (target is UIToggle)
            {
                ((UIToggle)target).value = value == "on" || value == "true" || value == "1";
            }
            else if (target is UILabel)
            {
                ((UILabel)target).text = value;
            }
            else
            {
                throw new ArgumentException(widget + " is not a slider, toggle or label");
            }
        }

        /// <summary>Runs that much simulated time.</summary>
        public static void Wait(float seconds)
        {
            EngineHost.Run(seconds);
        }

        /// <summary>The device's tilt (Input.acceleration x and y), from the next frame on.</summary>
        public static void Tilt(float x, float y)
        {
            EngineHost.SetAcceleration(new Vector3(x, y, 0f));
        }

        /// <summary>
        /// One finger at (x, y) in that phase, for one frame. Physics.Raycast then hits the collider of the named object,
        /// or else the first collider on the eagle's layer (8: the menu eagle under the finger), or nothing.
        /// </summary>
        public static void Touch(float x, float y, TouchPhase phase, string onObject = null)
        {
            Collider hit = null;
            if (onObject != null)
            {
                // With a named object, the first of its enabled colliders is hit. Without one, it
                // is the first enabled collider on kEagleLayer in FindObjectsOfType order. If
                // there is none, the ray hits nothing.
                List<Collider> named = Colliders(onObject);
                hit = named.Count > 0 ? named[0] : null;
                if (hit == null)
                {
                    throw new ArgumentException("no object " + onObject + " with a collider");
                }
            }
            else
            {
                foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
                {
                    Collider c = (Collider)o;
                    if (c.gameObject.layer == kEagleLayer && c.enabled)
                    {
                        hit = c;
                        break;
                    }
                }
            }
            // The ray hit and the touch are set before the single Step, so that frame's raycast
            // and Input.touches agree.
            EngineHost.SetRayHit(hit);
            EngineHost.SetTouches(new UnityEngine.Touch { fingerId = 0, position = new Vector2(x, y), phase = phase });
            EngineHost.Step();
        }

        /// <summary>
        /// A trigger contact: OnTriggerEnter on the eagle's collision handler with the collider of the object of that name,
        /// tag or level object kind (the nearest ahead of the eagle when several match; objects with a disabled collider are passed by).
        /// </summary>
        public static GameObject Hit(string nameOrTag)
        {
            MonoBehaviour handler = Script("EagleCollisionHandler");
            MonoBehaviour eagle = Screens.Find("EagleController");
            // Distances are measured from the running eagle if there is one, else from the
            // collision handler's own object.
            Vector3 from = (eagle != null ? eagle.transform : handler.transform).position;
            Collider best = null;
            float bestScore = float.MaxValue;
            foreach (Collider c in Colliders(nameOrTag))
            {
                Vector3 offset = c.transform.position - from;
                // ahead first (along +z, the way the eagle flies), then the nearest.
                float score = offset.magnitude + (offset.z < 0f ? 1e6f : 0f);
                // An object behind the eagle scores 1e6 more. One ahead at 50 units (50) beats one
                // behind at 5 units (1000005).
                if (score < bestScore)
                {
                    best = c;
                    bestScore = score;
                }
            }
            if (best == null)
            {
                throw new ArgumentException("no object " + nameOrTag + " with an enabled collider");
            }
            // The handler's object gets the trigger with the chosen collider, as a physics contact
            // would deliver it.
            EngineHost.SendTrigger(handler.gameObject, best);
            return best.gameObject;
        }

        /// <summary>Writes the scene's name (and the eagle's place in a run, the menu eagle's facing in the menu) and what the visible panels show, grouped by screen (Screens.Visible).</summary>
        public static void Show(TextWriter output)
        {
            output.WriteLine("scene " + EngineHost.LoadedLevelName);
            MonoBehaviour eagle = Screens.Find("EagleController");
            if (eagle != null)
            {
                // where the game camera shows the eagle in its lane (x: left/right, y: height above the ground)
                output.WriteLine("eagle " + eagle.transform.position);
            }
            MainMenuEagleOrbitController orbit = Screens.Find("MainMenuEagleOrbitController") as MainMenuEagleOrbitController;
            if (orbit != null && orbit.TargetObject != null)
            {
                output.WriteLine("menu eagle facing " + MenuEagleFacing(orbit).ToString("0.#", CultureInfo.InvariantCulture));
            }
            // screen stays null unless Screens.Visible yields a header, an item with no Name. Only
            // then is "(no visible panel)" skipped.
            string screen = null;
            foreach (Screens.Item item in Screens.Visible())
            {
                if (item.Name == null)
                {
                    screen = item.Screen;
                    output.WriteLine("[" + screen + "]");
                }
                else
                {
                    output.WriteLine("  " + item);
                }
            }
            if (screen == null)
            {
                output.WriteLine("(no visible panel)");
            }
        }

        /// <summary>The menu eagle's turn about the vertical axis (a swipe turns it), in degrees 0..360.</summary>
        public static double MenuEagleFacing(MainMenuEagleOrbitController orbit)
        {
            Vector3 facing = orbit.TargetObject.transform.localRotation * Vector3.forward;
            // Atan2(x, z) measures from +z. Forward (0,0,1) gives 0, (1,0,0) gives 90, and
            // (-1,0,0) gives -90, which becomes 270. Adding 360 before the modulo keeps the result
            // in [0, 360).
            return (Math.Atan2(facing.x, facing.z) * 180.0 / Math.PI + 360.0) % 360.0;
        }

        #region Helpers

        private static void Touch(string[] words, TextWriter output)
        {
            // Words from the fourth on are phases, until "on". A later phase replaces an earlier
            // one, case is ignored, and the default is Began.
            TouchPhase phase = TouchPhase.Began;
            string on = null;
            for (int i = 3; i < words.Length; i++)
            {
                if (words[i] == "on")
                {
                    // Everything after "on" is the object's name, spaces included.
                    on = Rest(words, i + 1);
                    break;
                }
                else if (!Enum.TryParse(words[i], true, out phase))
                {
                    throw new ArgumentException("touch phase: began, moved, stationary or ended");
                }
            }
            Touch(Number(Arg(words, 1)), Number(Arg(words, 2)), phase, on);
        }

        // The live, active object of that name (a button).
        private static GameObject NamedObject(string name)
        {
            // FindObjectsOfType returns only active objects. A component's name is its
            // GameObject's name, so the first component found names the object.
            foreach (Object o in Object.FindObjectsOfType(typeof(Component)))
            {
                if (o.name == name)
                {
                    return ((Component)o).gameObject;
                }
            }
            throw new ArgumentException("no object " + name);
        }

        // What a button passes to its handler: a component of that type on it, or a field of that type of one of its components.
        private static object ButtonValue(GameObject button, Type type)
        {
            // Only components on the button itself count, not those of its children. For each one
            // in order, the component itself is tried first, then its first public field of
            // exactly that type.
            foreach (Component c in Array.FindAll(button.GetComponentsInChildren<Component>(true), c => c.gameObject == button))
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
                FieldInfo field = Array.Find(c.GetType().GetFields(), f => f.FieldType == type);
                if (field != null)
                {
                    return field.GetValue(c);
                }
            }
            throw new ArgumentException(button.name + " passes no " + type.Name);
        }

        private static MonoBehaviour Script(string className)
        {
            MonoBehaviour script = Screens.Find(className);
            if (script == null)
            {
                throw new ArgumentException("no live " + className + " in " + EngineHost.LoadedLevelName);
            }
            return script;
        }

        // The enabled colliders of the live, active objects of that name or tag (on the object or one of its children).
        private static List<Collider> Colliders(string nameOrTag)
        {
            List<Collider> found = new List<Collider>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                // The loop never starts for a disabled collider. Otherwise it walks up from the
                // collider's object through its parents, so a child collider of a named object
                // matches. The break adds each collider at most once.
                for (Transform t = c.transform; t != null && c.enabled; t = t.parent)
                {
                    if (t.gameObject.name == nameOrTag || t.gameObject.tag == nameOrTag || KindOf(t) == nameOrTag)
                    {
                        found.Add(c);
                        break;
                    }
                }
            }
            return found;
        }

        // A level object's kind (the name of its prefab in the environment's bundle: Coin, WhiteDiamond, FireHydrant, Taxi...),
        // which LevelGridRenderer renames Object_<i>.
        private static string KindOf(Transform t)
        {
            LevelObjectBehaviour l = t.GetComponent<LevelObjectBehaviour>();
            // Null when the object is not a level object; it then never equals the searched name.
            return l == null || l.LevelObjectData == null ? null : l.LevelObjectData.ObjectType.ToString();
        }

        private static string[] Split(string target)
        {
            int dot = target.IndexOf('.');
            // This rejects a missing dot, a dot first (no component) and a dot last (no member).
            if (dot <= 0 || dot == target.Length - 1)
            {
                throw new ArgumentException("expected <Component>.<member>, got " + target);
            }
            return new[] { target.Substring(0, dot), target.Substring(dot + 1) };
        }

        private static string Arg(string[] words, int index)
        {
            if (index >= words.Length)
            {
                throw new ArgumentException("missing argument; commands: " + Help);
            }
            return words[index];
        }

        // The words from index to the end of the line: an object's name, which may hold spaces (as with tap).
        private static string Rest(string[] words, int index)
        {
            // Called only to throw the missing-argument error when index is past the end.
            Arg(words, index);
            return string.Join(" ", words, index, words.Length - index);
        }

        private static float Number(string text)
        {
            float value;
            // The invariant culture makes "0.5" parse whatever the machine's locale.
            // NumberStyles.Float allows a sign and an exponent, but not thousands separators.
            if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new ArgumentException("not a number: " + text);
            }
            return value;
        }

        #endregion
    }
}
