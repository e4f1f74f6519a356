// Unity's scene loading, as far as the game needs it: the inspector fields of the scene's scripts, filled before Awake.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace InsaneEaglesPlayer
{
    /// <summary>
    /// Fills the inspector fields of one scene's scripts (or of one prefab's) as the scene file would have them.
    /// Unity serialises public instance fields and [SerializeField] private ones, not static, const, readonly,
    /// [NonSerialized], properties or events; a field that already holds a value from its initialiser is left alone.
    /// Rules:
    /// - a field of one of the game's scripts gets the scene's object of that type: one per scene, a new root object
    ///   named after the class (in a prefab: a child of the prefab), itself filled the same way;
    /// - a field of an engine or NGUI component (UILabel, UISlider, Camera, AudioSource, Transform...) or a GameObject
    ///   gets a new blank object named after the field, a child of the owner's screen panel (below), else of the owner;
    ///   a widget "XLabel" (or XSprite, XSlider, XProgressBar, XButton) is a child of the owner's "XGameObject" if it has one
    ///   (HUD's CountDownLabel shows with CountDownGameObject);
    /// - the screen panel of a script is its first panel field: a UIPanel field, or a GameObject field named "...Panel..."
    ///   (the code fetches UIPanel and TweenAlpha from those). Every panel object carries a UIPanel and a TweenAlpha
    ///   (0 to 1 in kFadeTime);
    ///   the screen panel starts faded out (alpha 0), as the screens fade themselves in with that TweenAlpha, while
    ///   further panels (scroll views) stay at alpha 1. A UITweener field of a script with a screen panel is that
    ///   panel's TweenAlpha (NGUI's screen animation); without one, a child with a TweenAlpha;
    /// - an Animator field gets the Animator on the owner's own object (Unity animates the model the script is on), so
    ///   the scripts of one eagle model share it;
    /// - an asset (AudioClip, Texture2D, Material...) is a blank placeholder from Resources;
    /// - a [Serializable] class of the game gets a new instance, filled the same way (placed as its owner's fields);
    /// - an array or List gets new elements: as many as Lengths says, else one per value of the enum that keys the
    ///   element (a [Serializable] element whose first field is an enum gets the values in order), else kDefaultLength;
    /// - a GameObject field listed in References is the object of another script of the scene;
    /// - a script field listed in OnOwner gets its script on the owner's own object (the eagle's parts);
    /// - a GameObject field listed in OwnPanels is a panel of its own on the owner's object, beside its screen panel;
    /// - a field listed in PrefabFields holds a prefab (an asset the code instantiates), with the parts the code expects;
    /// - objects listed in Tweens carry the tweens the code fetches by name (GetComponent("TweenScale") etc.);
    /// - objects listed in Parts carry what else the scene has on or under them (a UIButton, the shop's category buttons).
    /// </summary>
    public sealed class Inspector
    {
        /// <summary>
        /// Types of this assembly are the game's own scripts and classes. Any other type is treated
        /// as an engine, NGUI or system type.
        /// </summary>
        public static readonly Assembly Game = typeof(AppController).Assembly;

        // The length of an array or List neither in Lengths nor keyed by an enum. The code implies it for MissionStatusController's
        // lists (3 current missions) and LevelUpScreenController.UnlockedEnvironments (indexed by EagleLevel - 2: levels 2 to 4).
        private const int kDefaultLength = 3;

        // A screen panel's fade (its TweenAlpha's duration as set in the scene): short enough to end within a tap's second.
        private const float kFadeTime = 0.5f;

        // Lengths the code implies (owner class.field). 5 eagle types, 4 environments.
        private static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
        {
            { "EnvironmentSelectionController.EnivronmentList", 4 },
            { "HistoryGridItem.Enviournment", 4 },                      // indexed by GameEnvironment - 1
            { "PlayerDetails.EagleType", 5 },                           // indexed by EagleType - 1
            { "EagleShopCategoryListController.EagleNameList", 5 },     // indexed by EagleType - 1
            { "EagleShopCategoryListController.DifficultyLevelList", 5 },
            { "MyEaglesController.LevelLabels", 5 },
            { "MyEaglesController.XPLabels", 5 },
            { "MyEaglesController.CoinsLabels", 5 },
            { "EagleTypeComponentObject.ComponentGameObjects", 2 },     // LoadDefaultBelt takes [1] (the belt)
        };

        // Prefab fields (grep Instantiate in src) and what the code expects on the instances besides the field's own type.
        private static readonly Dictionary<string, Action<GameObject>> PrefabFields = new Dictionary<string, Action<GameObject>>
        {
            { "EagleController.MissilePrefab", go => go.AddComponent<MissileController>() },
            { "EagleController.ExplosionPrefab", null },
            { "EagleController.CoinPickupFX", null },
            { "EagleController.FeatherPrefab", null },
            { "EagleCustomizationController.EagleRagdollPrefab", go => Children<Rigidbody>(go, 1) },   // the camera looks at its Rigidbody
            { "MainMenuEagleController.EagleSwipeIndicator", null },
            { "HistoryController.HistoryGridItem", null },
            { "LevelUpScreenController.GridItemPrefab", null },
            { "EagleShopItemListController.EagleShopItem", null },
            { "LeaderBoardController.GridRow", go => { Children<UILabel>(go, 3); Children<UISprite>(go, 2); } },   // 3 labels, 2 backgrounds
        };

        // GameObject fields that are another script's object in the scene (guess from their use).
        private static readonly Dictionary<string, Type> References = new Dictionary<string, Type>
        {
            { "CameraController.target", typeof(EagleController) },   // the camera follows the eagle
        };

        // GameObject fields that are panels of their own beside the script's screen panel: the HUD shows its count down and
        // tilt calibration while its screen panel is hidden.
        private static readonly HashSet<string> OwnPanels = new HashSet<string>
        {
            "HUDController.CountDownGameObject", "HUDController.CalibrateScreenGameObject",
        };

        // Script fields whose script sits on the owner's own object (the eagle's parts: the locomotion moves, and the
        // collision handler's collider is, the eagle the enemies, destructibles and camera follow).
        private static readonly HashSet<string> OnOwner = new HashSet<string>
        {
            "EagleController.AnimationController", "EagleController.EagleLocomotionController",
            "EagleController.EaglePowerupController", "EagleController.EagleCollissionHandler",
        };

        // What the scene holds on or under a field's object besides what the code makes there (grep GetComponent<UIButton> in src).
        private static readonly Dictionary<string, Action<GameObject>> Parts = new Dictionary<string, Action<GameObject>>
        {
            { "EagleShopCategoryListController.Grid", ShopCategoryButtons },
            { "LeaderBoardController.GlobalListGrid", go => go.AddComponent<SpringPanel>() },   // the list scrolls by the grid's SpringPanel
            { "EagleShopItemDetailsController.BuyBtn", go => { go.AddComponent<UIButton>(); Caption(go, "BUY"); } },
            { "EagleShopItemDetailsController.CoinBuyBtn", go => { go.AddComponent<UIButton>(); Caption(go, "BUY"); } },
            { "EagleShopItemDetailsController.UseBtn", go => Caption(go, "USE") },
            { "EagleShopItemDetailsController.ShelveBtn", go => Caption(go, "SHELVE") },
        };

        // Objects whose tweens the code fetches by name (grep GetComponent *(" in src).
        private static readonly Dictionary<string, Type[]> Tweens = new Dictionary<string, Type[]>();

        /// <summary>
        /// Shared by all Inspectors, so each prefab field is registered with EngineHost once until
        /// Reset.
        /// </summary>
        private static readonly HashSet<string> _registeredPrefabFields = new HashSet<string>();

        /// <summary>
        /// Holds the first script added of each type, which is the one Script returns. Later
        /// scripts of the same type are still filled but never handed out.
        /// </summary>
        private readonly Dictionary<Type, MonoBehaviour> _scripts = new Dictionary<Type, MonoBehaviour>();
        /// <summary>
        /// Scripts that fields bring in are queued and filled by the same Fill loop, so Fill ends
        /// only when no new script appears.
        /// </summary>
        private readonly Queue<MonoBehaviour> _toFill = new Queue<MonoBehaviour>();
        private readonly GameObject _prefab;

        static Inspector()
        {
            Type[] both = { typeof(TweenScale), typeof(TweenPosition) };
            Type[] position = { typeof(TweenPosition) };
            Type[] scale = { typeof(TweenScale) };
            Tween("SinglePlayerGameOverController", both, "ScoreToScore", "ScoreToXP", "ScoreToCoins", "EarningCoinsToOvrallCoins", "EarningXpToOvrallXp", "EarningDaimondToOvrallCoins");
            Tween("SinglePlayerGameOverController", position, "MissionOneCoinsToOverallCoins", "MissionOneXpToOverallXp", "MissionTwoCoinsToOverallCoins", "MissionTwoXpToOverallXp", "MissionThreeCoinsToOverallCoins", "MissionThreeXpToOverallXp");
            Tween("SinglePlayerGameOverController", scale, "MissionOneCheck", "MissionTwoCheck", "MissionThreeCheck");
            Tween("MultiplayerGameOverController", scale, "PlayerOneGroup", "PlayerTwoGroup", "BeatGameObject");
            Tween("LevelUpScreenController", scale, "CongratsGameObject", "TopBarGameObject", "PrayGameObject", "AttachementGameObject", "EnvironmentGameObject");
            // The tutorial's screens (panels of their own, hidden until shown) and the Help pages say which they are, as their art would.
            foreach (FieldInfo f in typeof(GameTutorialController).GetFields())
            {
                // Each tutorial screen becomes a panel of its own. It is captioned with its field
                // name minus "GameObject" (MoveTutorialGameObject: "MoveTutorial") and starts
                // inactive.
                if (f.Name.EndsWith("TutorialGameObject", StringComparison.Ordinal))
                {
                    OwnPanels.Add("GameTutorialController." + f.Name);
                    Parts["GameTutorialController." + f.Name] = go => { Caption(go, go.name.Replace("GameObject", "")); go.SetActive(false); };
                }
            }
            // The key is the list's, so every page gets a caption, each with its own element name
            // ("PageList[0]", "PageList[1]"...).
            Parts["HelpController.PageList"] = go => Caption(go, go.name);
        }

        private static void Tween(string owner, Type[] tweens, params string[] fields)
        {
            foreach (string field in fields)
            {
                Tweens[owner + "." + field] = tweens;
            }
        }

        /// <summary>For a scene; prefab: the root of the prefab being built (asset mode), whose scripts these are.</summary>
        public Inspector(GameObject prefab = null)
        {
            _prefab = prefab;
        }

        /// <summary>Forgets the prefab fields registered so far (after EngineHost.Reset).</summary>
        public static void Reset()
        {
            _registeredPrefabFields.Clear();
        }

        /// <summary>A new root object named after the script, holding it.</summary>
        public T Root<T>() where T : MonoBehaviour
        {
            // The new object has no parent, so it is a root even when this Inspector builds a
            // prefab.
            return (T)Add(new GameObject(typeof(T).Name), typeof(T));
        }

        /// <summary>A script on an object of the scene (or prefab): it is the scene's object of its type, filled by Fill.</summary>
        public MonoBehaviour Add(GameObject go, Type script)
        {
            MonoBehaviour b = (MonoBehaviour)go.AddComponent(script);
            Adopt(b);
            return b;
        }

        /// <summary>A script already on an object of the scene (or prefab): filled by Fill, the scene's object of its type.</summary>
        private void Adopt(MonoBehaviour b)
        {
            if (!_scripts.ContainsKey(b.GetType()))
            {
                _scripts[b.GetType()] = b;
            }
            _toFill.Enqueue(b);
        }

        /// <summary>Fills the fields of every script added so far and of those the fields bring in.</summary>
        public void Fill()
        {
            while (_toFill.Count > 0)
            {
                MonoBehaviour b = _toFill.Dequeue();
                FieldInfo panel = PanelField(b.GetType());
                // The screen panel is filled first so that later fields' objects can be parented
                // under it, and a UITweener field can find its TweenAlpha. Only a panel made here
                // starts at alpha 0; one already set keeps its alpha.
                if (panel != null && panel.GetValue(b) == null)
                {
                    FillField(b, b, panel);
                    ((UIPanel)PanelObject(b, panel).GetComponent(typeof(UIPanel))).alpha = 0f;
                }
                // The panel field comes up again here, but FillField skips it because it is now
                // set.
                foreach (FieldInfo f in SerialisedFields(b.GetType()))
                {
                    FillField(b, b, f);
                }
            }
        }

        #region Fields

        /// <summary>The fields Unity serialises, base class first, of the game's own classes.</summary>
        private static List<FieldInfo> SerialisedFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            // The recursion stops at the first base type outside the game, so fields of
            // MonoBehaviour and of NGUI or engine bases are never filled.
            if (type == null || type.Assembly != Game)
            {
                return fields;
            }
            fields.AddRange(SerialisedFields(type.BaseType));
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                bool serialised = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                // IsInitOnly excludes readonly fields; static and const fields are already
                // excluded by the binding flags. Delegate-typed fields, which include events'
                // backing fields, are skipped.
                if (serialised && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    fields.Add(f);
                }
            }
            return fields;
        }

        /// <summary>The script's screen panel field: its first UIPanel field or GameObject field named "...Panel..." (not OwnPanels).</summary>
        private static FieldInfo PanelField(Type type)
        {
            // The first match in base-first order, so a base class's panel field wins over a
            // derived one's.
            return SerialisedFields(type).Find(f => IsPanel(f) && !OwnPanels.Contains(f.DeclaringType.Name + "." + f.Name));
        }

        private static bool IsPanel(FieldInfo f)
        {
            // The name test is case-sensitive: "Panel" matches, "panel" does not.
            return f.FieldType == typeof(UIPanel) || (f.FieldType == typeof(GameObject) && (f.Name.Contains("Panel") || OwnPanels.Contains(f.DeclaringType.Name + "." + f.Name)));
        }

        /// <summary>The objects of the script's panel fields (its screen panel first) that are set.</summary>
        public static List<GameObject> Panels(MonoBehaviour b)
        {
            List<GameObject> panels = new List<GameObject>();
            foreach (FieldInfo f in SerialisedFields(b.GetType()))
            {
                GameObject go = IsPanel(f) ? PanelObject(b, f) : null;
                if (go != null)
                {
                    panels.Add(go);
                }
            }
            return panels;
        }

        private static GameObject PanelObject(object owner, FieldInfo f)
        {
            object value = f.GetValue(owner);
            return value is UIPanel ? ((UIPanel)value).gameObject : value as GameObject;
        }

        private void FillField(object target, MonoBehaviour owner, FieldInfo f)
        {
            // A field that already holds a value is kept, whether set by its initialiser or filled
            // earlier, for instance as a widget's group.
            if (f.GetValue(target) != null)
            {
                return;
            }
            string key = f.DeclaringType.Name + "." + f.Name;
            object value = Make(f.FieldType, owner, f.Name, key, IsPanel(f));
            // A null from Make leaves the field at its default.
            if (value != null)
            {
                f.SetValue(target, value);
            }
        }

        // The value of a field (or element) of that type; name: the new object's name; key: owner class.field.
        private object Make(Type type, MonoBehaviour owner, string name, string key, bool panel)
        {
            // Prefab fields are tested first, so a prefab GameObject or component is never made as
            // a blank child. Lists are tested next, so a List or array of GameObjects is made
            // element by element.
            if (PrefabFields.ContainsKey(key))
            {
                GameObject prefab = LoadPrefab(key, type);
                return type == typeof(GameObject) ? (object)prefab : prefab.GetComponent(type);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                return MakeList(type, owner, name, key);
            }
            if (type == typeof(GameObject))
            {
                return References.ContainsKey(key) ? Script(References[key]).gameObject : NewObject(owner, name, key, panel);
            }
            if (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly == Game)
            {
                // An OnOwner script is added to the owner's object only while the scene has none
                // of that type. After that, the existing one is shared.
                if (OnOwner.Contains(key) && !_scripts.ContainsKey(type))
                {
                    return Add(owner.gameObject, type);
                }
                return type.IsAbstract ? null : Script(type);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return MakeComponent(type, owner, name, key);
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                // The key ("Class.field") is the Resources path. A field of the bare
                // UnityEngine.Object type stays null.
                return type == typeof(UnityEngine.Object) ? null : Resources.Load(key, type);
            }
            if (type.Assembly == Game && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                // The instance is filled with the same owner, so its objects are placed as the
                // owner's own fields would be.
                object instance = Activator.CreateInstance(type, true);
                foreach (FieldInfo f in SerialisedFields(type))
                {
                    FillField(instance, owner, f);
                }
                return instance;
            }
            return null;
        }

        private object MakeList(Type type, MonoBehaviour owner, string name, string key)
        {
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            List<FieldInfo> elementFields = SerialisedFields(element);
            // An element whose first serialised field is an enum is keyed by it. Non-game element
            // types have no serialised fields here, so they are never keyed.
            FieldInfo enumKey = elementFields.Count > 0 && elementFields[0].FieldType.IsEnum ? elementFields[0] : null;
            object[] keys = enumKey == null ? null : Enum.GetValues(enumKey.FieldType).Cast<object>().ToArray();
            int length;
            if (!Lengths.TryGetValue(key, out length))
            {
                // Lengths wins. Otherwise one element per enum value, so a key enum of 4 values
                // gives 4 elements in value order. Otherwise kDefaultLength.
                length = keys != null ? keys.Length : kDefaultLength;
            }
            IList list = type.IsArray ? Array.CreateInstance(element, length) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < length; i++)
            {
                // Every element shares the list's key, so Lengths, Parts and Tweens entries for a
                // list apply to each element.
                object item = Make(element, owner, name + "[" + i + "]", key, false);
                // If Lengths asks for more elements than the enum has values, the extra elements
                // keep their key field's default.
                if (enumKey != null && item != null && i < keys.Length)
                {
                    enumKey.SetValue(item, keys[i]);
                }
                if (type.IsArray)
                {
                    list[i] = item;
                }
                else
                {
                    // an element of a value type that Make leaves out is its default, as in an array
                    list.Add(item ?? (element.IsValueType ? Activator.CreateInstance(element) : null));
                }
            }
            return list;
        }

        #endregion

        #region Objects

        // The scene's (or prefab's) object of that script type, made on first use.
        private MonoBehaviour Script(Type type)
        {
            MonoBehaviour b;
            if (_scripts.TryGetValue(type, out b))
            {
                return b;
            }
            GameObject go = new GameObject(type.Name);
            if (_prefab != null)
            {
                // In a prefab, every script made on demand is a child of the prefab's root, so it
                // belongs to that prefab.
                go.transform.parent = _prefab.transform;
            }
            return Add(go, type);
        }

        private Component MakeComponent(Type type, MonoBehaviour owner, string name, string key)
        {
            // This is a field typed UITweener or TweenAlpha. It gets the screen panel's TweenAlpha
            // if the owner has a panel, otherwise a TweenAlpha on a new child.
            if (typeof(UITweener).IsAssignableFrom(type) && type.IsAssignableFrom(typeof(TweenAlpha)))
            {
                FieldInfo panel = PanelField(owner.GetType());
                GameObject panelObject = panel == null ? null : PanelObject(owner, panel);
                if (panelObject != null)
                {
                    return panelObject.GetComponent<TweenAlpha>();
                }
                type = typeof(TweenAlpha);
            }
            if (type == typeof(Animator))
            {
                // The owner's own Animator, so all scripts on one model drive the same one.
                return owner.GetComponent<Animator>() ?? owner.gameObject.AddComponent<Animator>();
            }
            GameObject go = NewObject(owner, name, key, type == typeof(UIPanel));
            if (type == typeof(Transform))
            {
                return go.transform;
            }
            if (type == typeof(Collider))
            {
                // Collider is abstract in the engine, so BoxCollider stands in as a concrete one.
                type = typeof(BoxCollider);
            }
            if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
            {
                return null;
            }
            // GetComponent first: a panel object already carries the UIPanel that NewObject added,
            // so a UIPanel field gets that one rather than a second.
            return go.GetComponent(type) ?? go.AddComponent(type);
        }

        // A blank child of the owner's screen panel (else of the owner) named after the field; panels get their parts.
        private GameObject NewObject(MonoBehaviour owner, string name, string key, bool panel)
        {
            GameObject parent = Group(owner, name);
            GameObject go = new GameObject(name);
            FieldInfo screen = PanelField(owner.GetType());
            // A widget's group comes first, then the screen panel. An OwnPanels field, and the
            // screen panel itself (still unset while it is being made), go directly on the owner's
            // object.
            parent = parent ?? (screen == null || OwnPanels.Contains(key) ? null : PanelObject(owner, screen));
            go.transform.parent = (parent ?? owner.gameObject).transform;
            if (panel)
            {
                go.AddComponent<UIPanel>();
                go.AddComponent<TweenAlpha>().duration = kFadeTime;
            }
            Action<GameObject> parts;
            if (Parts.TryGetValue(key, out parts))
            {
                // Parts run before Tweens and may deactivate the object, as the tutorial screens
                // do.
                parts(go);
            }
            Type[] tweens;
            if (Tweens.TryGetValue(key, out tweens))
            {
                foreach (Type t in tweens)
                {
                    go.AddComponent(t);
                }
            }
            return go;
        }

        // The group a widget belongs to by name: "CountDownLabel" sits in the owner's "CountDownGameObject" (made first if need be).
        private GameObject Group(MonoBehaviour owner, string name)
        {
            foreach (string suffix in new[] { "Label", "Sprite", "Slider", "ProgressBar", "Button" })
            {
                // GetField finds only public fields. The first suffix that matches decides:
                // "OkButton" looks for "OkGameObject".
                FieldInfo group = name.EndsWith(suffix, StringComparison.Ordinal) ? owner.GetType().GetField(name.Substring(0, name.Length - suffix.Length) + "GameObject") : null;
                if (group != null && group.FieldType == typeof(GameObject))
                {
                    // The group is filled before it is returned, so widgets that share a group
                    // share one object.
                    FillField(owner, owner, group);
                    return group.GetValue(owner) as GameObject;
                }
            }
            return null;
        }

        // A prefab field: registered as a prefab asset under "Class.field" and loaded as the scene file's reference would be.
        private static GameObject LoadPrefab(string key, Type type)
        {
            if (_registeredPrefabFields.Add(key))
            {
                EngineHost.RegisterPrefab(key, () =>
                {
                    // The root is named after the field: "EagleController.MissilePrefab" gives
                    // "MissilePrefab".
                    GameObject root = new GameObject(key.Substring(key.IndexOf('.') + 1));
                    if (type != typeof(GameObject))
                    {
                        root.AddComponent(type);
                    }
                    if (PrefabFields[key] != null)
                    {
                        PrefabFields[key](root);
                    }
                    // A separate Inspector with this root keeps the prefab's scripts apart from
                    // the scene's and makes them children of the root.
                    Inspector inspector = new Inspector(root);
                    foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true))
                    {
                        // Only the game's scripts on the root itself are adopted; those on
                        // children reach the prefab through its fields.
                        if (b.gameObject == root && b.GetType().Assembly == Game)
                        {
                            inspector.Adopt(b);
                        }
                    }
                    inspector.Fill();
                    return root;
                });
            }
            // This is loaded under the same key it was registered with.
            return (GameObject)Resources.Load(key, typeof(GameObject));
        }

        // The shop's category buttons, one per EagleShopCategory, named after it: each passes its EagleShopMainCategory's
        // data to EagleShopCategoryListController.EagleShopCategorySelected (`tap ... on Helmets`).
        private static void ShopCategoryButtons(GameObject grid)
        {
            // One button per EagleShopCategory value, named by its ToString, so `tap ... on
            // Helmets` finds it by that name.
            foreach (EagleShopCategory category in Enum.GetValues(typeof(EagleShopCategory)))
            {
                GameObject button = new GameObject(category.ToString());
                button.transform.parent = grid.transform;
                button.AddComponent<EagleShopMainCategory>().EagleShopCategoryData = new EagleShopCategoryData { EagleShopCategory = category };
            }
        }

        // A button's caption: a label child named after the button ("UseBtnLabel: USE" in `show` while the button is up).
        private static void Caption(GameObject button, string text)
        {
            GameObject label = new GameObject(button.name + "Label");
            label.transform.parent = button.transform;
            label.AddComponent<UILabel>().text = text;
        }

        private static void Children<T>(GameObject parent, int count) where T : Component
        {
            for (int i = 0; i < count; i++)
            {
                // Children are named after their type and index, for example UILabel0, UILabel1,
                // UILabel2.
                GameObject child = new GameObject(typeof(T).Name + i);
                child.transform.parent = parent.transform;
                child.AddComponent<T>();
            }
        }

        #endregion
    }
}
