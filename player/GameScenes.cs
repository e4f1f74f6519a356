// The game's build settings as Unity's player has them: the five scenes in build order, their root scripts, and the prefabs under Resources.
using System;
using UnityEngine;

namespace InsaneEaglesPlayer
{
    public static class GameScenes
    {
        /// <summary>Seconds of simulated time the start may take until the main menu is up.</summary>
        public const float kStartTimeout = 30f;

        /// <summary>
        /// Registers the scenes (build order 0-4) and the prefabs with the engine; call after EngineHost.Reset.
        /// The gameplay scenes also hold the scripts the code reaches only through their shared instance
        /// (EnemyMasterController, LevelRendererPool, PausableWaitManager); the rest come in through the inspector fields.
        /// </summary>
        public static void Register()
        {
            Inspector.Reset();
            EngineHost.RegisterScene("SplashScene", BuildSplashScene);
            EngineHost.RegisterScene("MenuScene", () => Build(typeof(MenuSceneController)));
            EngineHost.RegisterScene("GameLoadingScene", () => Build(typeof(GameLoadingSceneController)));
            Type[] gameplay = { typeof(EnemyMasterController), typeof(LevelRendererPool), typeof(PausableWaitManager) };
            EngineHost.RegisterScene("GameScene", () => Build(typeof(GameSceneController), gameplay));
            EngineHost.RegisterScene("GameTutorialScene", () => Build(typeof(GameTutorialSceneController), gameplay));
            foreach (EagleType eagleType in Enum.GetValues(typeof(EagleType)))
            {
                EagleType type = eagleType;
                EngineHost.RegisterPrefab("MenuEaglePrefabs/" + type, () => MenuEagle(type));
                EngineHost.RegisterPrefab("GameEaglePrefabs/" + type, () => GameEagle(type));
            }
        }

        /// <summary>Registers the scenes and loads the first one, as the player does at start; then runs until the main menu
        /// is up (MainMenuUp), at most kStartTimeout: false if it did not come up.</summary>
        public static bool Start()
        {
            Register();
            EngineHost.LoadLevel(0);
            return EngineHost.RunUntil(MainMenuUp, kStartTimeout);
        }

        /// <summary>The start is over: the menu scene is loaded and its main menu panel is visible.</summary>
        public static bool MainMenuUp()
        {
            return EngineHost.LoadedLevelName == "MenuScene" && Screens.IsShowing("MainMenuController");
        }

        // The scene's controller and the other roots: each root object holds one script and is named after it (the Android
        // plug-in answers "OnlineGameManager" etc. by name).
        private static void Build(Type controller, params Type[] roots)
        {
            Inspector scene = new Inspector();
            scene.Add(new GameObject(controller.Name), controller);
            foreach (Type root in roots)
            {
                scene.Add(new GameObject(root.Name), root);
            }
            scene.Fill();
        }

        // Scene 0: the scripts that live through the whole game. AudioController does not keep itself
        // (DontDestroyOnLoad) but every scene uses it, so it sits under AppController, which Unity keeps.
        private static void BuildSplashScene()
        {
            Inspector scene = new Inspector();
            AppController app = scene.Root<AppController>();
            scene.Root<SplashSceneController>();
            scene.Root<InAppPurchaseHelper>();
            scene.Root<OnlineGameManager>();
            scene.Root<GameMissionController>();
            scene.Root<EagleEnergyTracker>();
            scene.Root<EagleCustomisationResourceManager>();
            scene.Root<ScreenAssetManager>();
            GameObject audio = new GameObject(typeof(AudioController).Name);
            audio.transform.parent = app.transform;
            scene.Add(audio, typeof(AudioController));
            scene.Fill();
        }

        // Resources/MenuEaglePrefabs/<EagleType>: the eagle model in the main menu, on layer 8 with a collider (the
        // orbit controller's ray picks it by layer), customisable and animated (MainMenuEagleController.LoadEagle...).
        private static GameObject MenuEagle(EagleType eagleType)
        {
            GameObject eagle = Eagle(eagleType, typeof(MainMenuEagleAnimationController));
            eagle.layer = Commands.kEagleLayer;
            eagle.AddComponent<BoxCollider>();
            return eagle;
        }

        // Resources/GameEaglePrefabs/<EagleType>: the eagle model EagleController.LoadEagleForCurrentGame instantiates.
        private static GameObject GameEagle(EagleType eagleType)
        {
            return Eagle(eagleType, typeof(EagleHealthGainAnimationHelper));
        }

        private static GameObject Eagle(EagleType eagleType, Type script)
        {
            GameObject eagle = new GameObject(eagleType.ToString());
            Inspector prefab = new Inspector(eagle);
            ((EagleCustomizationController)prefab.Add(eagle, typeof(EagleCustomizationController))).EagleType = eagleType;
            prefab.Add(eagle, script);
            prefab.Fill();
            return eagle;
        }
    }
}
