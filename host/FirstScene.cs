using System;
using System.Collections.Generic;
using UnityEngine;

namespace SpeedRunning.Host
{
    /// <summary>
    /// Builds the game's first scene as the Unity scene would hold it; the tests build it through here too.
    /// The managers sit under the GameManager's object, which keeps itself (and so them) across scene loads.
    /// </summary>
    public static class FirstScene
    {
        /// <summary>The screen component that goes on each screen object UIManager holds, by field name.</summary>
        static readonly Dictionary<string, Type> Screens = new Dictionary<string, Type>
        {
            { "MainUI", typeof(MainUI) },
            { "LevelUI", typeof(LevelUIControl) },
            { "LevelCompleteUI", typeof(LevelCompleteUI) },
            { "CharacterInfoUI", typeof(CharacterBorder) },
            { "SkateboardUI", typeof(PetUI) },
            { "SkateboardShopUI", typeof(PetShopUI) },
            { "SkateboardInfoUI", typeof(PetInfoUI) },
            { "GetNewPetUI", typeof(GetNetPetUI) },
            { "GetUpgradePetUI", typeof(GetUpgradePetUI) },
            { "RelaySelectUI", typeof(RelaySelectUI) },
            { "DiamondShopUI", typeof(JewelShopUI) },
            { "PetWikiUI", typeof(PetWikiUI) },
            { "PetInfoFromWikiUI", typeof(PetInfoFromWikiUI) },
            { "LanguageSettingUI", typeof(LanguageSettingsUI) },
        };

        /// <summary>Screens the scene holds shown: their Start hides them.</summary>
        static readonly HashSet<string> ShownAtStart = new HashSet<string> { "DiamondShopUI" };

        static readonly Type[] Managers =
        {
            typeof(ServerRequest), typeof(ReplyDispatcher), typeof(SceneManager), typeof(LevelManager), typeof(TutorialManager),
            typeof(BackgroundManager), typeof(RewardNotifyManager), typeof(SummonAniPlayer), typeof(CollectablesManager),
            typeof(EffectManager),
        };

        /// <summary>The screen each scene shows; every other scene, a level, shows neither the login screen nor the menu.</summary>
        static readonly Dictionary<string, UIType> SceneScreens = new Dictionary<string, UIType>(StringComparer.OrdinalIgnoreCase)
        {
            { "LoginScreen", UIType.Login },
            { "StartScreen", UIType.Main },
        };

        public static void Build()
        {
            // NGUI's templates: a button carries its caption label, and a grid sits in a scroll view that
            // springs back when let go. The reward pop-up is hidden until shown, as in the scene.
            EngineLoop.BlankPlaced += blank =>
            {
                if (blank is RewardNotifyUI)
                {
                    blank.gameObject.SetActive(false);
                }
                else if (blank is UIButton)
                {
                    var label = new GameObject("Label");
                    label.transform.SetParent(blank.transform, false);
                    label.AddComponent<UILabel>();
                }
                else if (blank is UIGrid)
                {
                    blank.gameObject.AddComponent<UIScrollView>();
                    blank.gameObject.AddComponent<SpringPanelExtend>();
                }
            };

            var root = new GameObject("GameManager");
            root.AddComponent<GameManager>();
            foreach (Type manager in Managers)
            {
                var go = new GameObject(manager.Name);
                go.transform.SetParent(root.transform, false);
                go.AddComponent(manager);
            }
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.SetParent(root.transform, false);
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraControl>();
            EngineLoop.Place(root);

            var shared = new GameObject("SharedMsgUI");
            shared.AddComponent<SharedMsgUI>();
            EngineLoop.Place(shared);

            var uiRoot = new GameObject("UIManager");
            UIManager ui = uiRoot.AddComponent<UIManager>();
            EngineLoop.Place(uiRoot, false);
            foreach (var field in typeof(UIManager).GetFields())
            {
                object held = field.GetValue(ui);
                GameObject screen = held as GameObject ?? (held as Component)?.gameObject;
                if (screen == null) continue;
                screen.SetActive(false);
                if (Screens.TryGetValue(field.Name, out Type screenType))
                {
                    screen.AddComponent(screenType);
                    EngineLoop.Place(screen, ShownAtStart.Contains(field.Name));
                }
            }
            uiRoot.SetActive(true);
            ui.ShowUI(UIType.Login);

            EngineLoop.SceneLoaded += scene =>
            {
                ui.HideUI(UIType.Login);
                ui.HideUI(UIType.Main);
                if (SceneScreens.TryGetValue(scene, out UIType shown)) ui.ShowUI(shown);
            };
        }
    }
}
