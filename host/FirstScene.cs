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
            { "InviteFriendUI", typeof(InviteFriendUI) },
        };

        /// <summary>
        /// What the scene holds on each screen beside the references it wires: the list containers, rows,
        /// templates and buttons that the code looks up by type, name, tag or purpose.
        /// </summary>
        static readonly Dictionary<string, Action<GameObject>> Holds = new Dictionary<string, Action<GameObject>>
        {
            { "SkateboardUI", screen =>
                {
                    Add<UIWrapContent>(screen, "WrapContent");
                    screen.GetComponent<PetUI>().SkateboardPrefab = Row<PetUIModel>(BtnPurposeType.SelectPet, BtnPurposeType.OpenPetInfoUI);
                } },
            { "PetWikiUI", screen =>
                {
                    Add<UIGrid>(screen, "Grid");
                    screen.GetComponent<PetWikiUI>().WikiModelPrefab = Row<PetWikiModel>(BtnPurposeType.OpenPetInfoFromWikiUI);
                } },
            { "InviteFriendUI", screen =>
                {
                    Add<UIGrid>(screen, "Grid");
                    screen.GetComponent<InviteFriendUI>().FriendInvitePrefab = Row<FriendInviteDisplayer>();
                } },
            { "SkateboardInfoUI", screen => Button(screen, BtnPurposeType.LevelUpPet).name = "LevelUpButton" },
            { "RelaySelectUI", screen => Add<RelayCharacterBorder>(Add<UIWrapContent>(screen, "WrapContent").gameObject, "original") },
            { "CharacterUI", screen =>
                {
                    for (ushort id = 1; id <= 3; id++)
                    {
                        var row = Add<CharacterBorder>(screen, "Character" + id);
                        row.CharacterId = id;
                        foreach (BtnPurposeType purpose in new[] { BtnPurposeType.SelectCharacter, BtnPurposeType.BuyCharacter, BtnPurposeType.LevelUpCharacter, BtnPurposeType.OpenCharacterInfoUI })
                        {
                            Button(row.gameObject, purpose);
                        }
                    }
                } },
            { "DiamondShopUI", screen => Tagged(screen, BtnPurposeType.BuyJewel, TagConst.JewelShopItems, typeof(ShopItemModel)) },
            { "CoinShopUI", screen => Tagged(screen, BtnPurposeType.BuyCoin, TagConst.CoinShopItems) },
            { "HeartShopUI", screen => Tagged(screen, BtnPurposeType.BuyAP, TagConst.HeartShopItems) },
            { "SkateboardShopUI", screen => Tagged(screen, BtnPurposeType.BuyPet, TagConst.SkateboardShopGroups) },
            { "TreasureShopUI", screen => Tagged(screen, BtnPurposeType.BuyTreasure, TagConst.TreasureShopGroups) },
            { "GiftLotteryUI", screen => Tagged(screen, BtnPurposeType.BuyGift, TagConst.TreasureShopGroups) },
            { "LevelUI", screen =>
                {
                    Add<Input_Jump_Receiver>(screen, "JumpArea");
                    Add<Input_Slider_Receiver>(screen, "SlideArea");
                } },
        };

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        static UIButton Button(GameObject parent, BtnPurposeType purpose)
        {
            var holder = Add<BtnPurposeDataHolder>(parent, purpose.ToString());
            holder.Purpose = purpose;
            return holder.GetComponent<UIButton>();
        }

        /// <summary>A shop's entries (each a row of the given type, if any) and their buttons, the button's tag naming the entry.</summary>
        static void Tagged(GameObject screen, BtnPurposeType purpose, List<string> tags, Type row = null)
        {
            foreach (string tag in tags)
            {
                GameObject entry = Child(screen, tag);
                if (row != null) entry.AddComponent(row);
                Button(entry, purpose).tag = tag;
            }
        }

        /// <summary>A list row prefab with its buttons, wired as the prefab would be.</summary>
        static GameObject Row<T>(params BtnPurposeType[] purposes) where T : Component
        {
            GameObject prefab = EngineLoop.Prefab(typeof(T).Name);
            prefab.AddComponent<T>();
            foreach (BtnPurposeType purpose in purposes)
            {
                Button(prefab, purpose);
            }
            return EngineLoop.Place(prefab);
        }

        /// <summary>What the prefabs loaded from Resources hold that the code reads: the runner's physics parts, a trigger on each shot.</summary>
        static void RegisterPrefabs()
        {
            EngineLoop.RegisterPrefab("Prefabs/PlayerSetting", prefab =>
            {
                prefab.AddComponent<Rigidbody2D>();
                prefab.AddComponent<PlayerControl>();
                Child(prefab, "GroundCheck");
                Child(prefab, "CeilingCheck");
            });
            foreach (string shot in new[] { "pet_wind_fly", "pet_water_fly", "pet_fire_fly", "wind_fly", "water_fly", "fire_fly" })
            {
                EngineLoop.RegisterPrefab("Prefabs/Effect/" + shot, prefab => prefab.AddComponent<BoxCollider2D>().isTrigger = true);
            }
        }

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

            RegisterPrefabs();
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
                bool screenType = Screens.TryGetValue(field.Name, out Type type);
                if (screenType) screen.AddComponent(type);
                bool holds = Holds.TryGetValue(field.Name, out Action<GameObject> hold);
                if (holds) hold(screen);
                if (screenType || holds) EngineLoop.Place(screen, ShownAtStart.Contains(field.Name));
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
