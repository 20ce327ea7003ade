/*
 * Builds by hand the objects a scene would have held: for a scene name it creates the start-class
 * components and fills their fields with the references they need. Most builders create objects
 * inactive, wire them, then activate them, so Awake and OnEnable of the start classes run after
 * their fields are set. Start registers Load as the engine's scene-load hook, applies the server
 * override to BCGameHttp, and loads the first scene. MainCamera and Child are the builders that
 * every scene shares. An unknown scene name only logs a warning and creates nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using EvvaRo;
using EvvaRo.Pay;
using JalreTia;
using BCStory;

namespace Example
{
    /// <summary>
    /// Plays Unity's part on a scene load: creates that scene's start classes and the references
    /// among them, as the scene files would, and nothing else.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Must match a case in Load, or the first scene starts empty.
        /// </summary>
        public const string strFirstScene = "logo";

        /// <summary>Starts the player: the hook for later loads, the server setting, then the first scene.</summary>
        public static void Start(string strServer)
        {
            // Set before the first load, so a scene change asked for while the logo runs also
            // comes back to Load.
            Engine.onSceneLoaded = Load;
            if (strServer != null)
            {
                // Both addresses are replaced, so the override holds whichever one bConnectOut
                // later picks; a null setting keeps the built-in addresses.
                SingletonMono<BCNet.BCGameHttp>.Instance.strServerUrl = strServer;
                SingletonMono<BCNet.BCGameHttp>.Instance.strServerUrlOut = strServer;
            }
            Load(strFirstScene);
        }

        public static void Load(string level)
        {
            switch (level)
            {
                case "logo":
                    // The logo scene is one active object with its controller, with no camera or
                    // other wiring.
                    new GameObject("ShowLogo").AddComponent<ShowLogoCtrl>();
                    break;
                case "story":
                    LoadStory();
                    break;
                case "levelshow":
                    // levelshow needs only the camera's components, so it is activated as soon as
                    // they are added.
                    MainCamera(typeof(InitLevelShowScene), typeof(AYXduandai), typeof(AppSwitchFocus_main), typeof(ApplicationQuit)).SetActive(true);
                    break;
                case "fight":
                    LoadFight();
                    break;
                default:
                    // The game goes on with an empty scene; only the log shows the gap.
                    Debug.LogWarning("[Example] no start classes known for scene " + level);
                    break;
            }
        }

        /// <summary>
        /// Tagged MainCamera so Camera.main finds it, which Show uses for tap coordinates. It is
        /// returned inactive with the start classes added in the order given, so the caller can
        /// wire fields before activating it.
        /// </summary>
        static GameObject MainCamera(params System.Type[] starts)
        {
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.SetActive(false);
            cam.AddComponent<Camera>();
            cam.AddComponent<AudioSource>();
            foreach (System.Type t in starts) cam.AddComponent(t);
            return cam;
        }

        /// <summary>
        /// The fight scene: the camera with FightScene and TouchControl, the effect camera, the
        /// battle music, the all-open background and the board (MainPage, 16 slots, the cell prefab).
        /// </summary>
        static void LoadFight()
        {
            // Orthographic size 5 with the camera at z = -10 looking at the board, which sits at z
            // = 0.
            GameObject cam = MainCamera(typeof(ShakeCameranew), typeof(FightScene), typeof(TouchControl), typeof(AppSwitchFocus));
            cam.transform.position = new Vector3(0, 0, -10);
            cam.GetComponent<Camera>().orthographicSize = 5;
            GameObject eff = new GameObject("EffectCamera");
            // The effect camera needs no wiring, so it stays active from the start.
            eff.tag = "EffectCamera";
            eff.AddComponent<Camera>();

            // The four child audio sources are handed to BattleAudioControl while its object is
            // still inactive.
            GameObject audio = new GameObject("AudioSource");
            audio.SetActive(false);
            BattleAudioControl music = audio.AddComponent<BattleAudioControl>();
            music.audioBackground = Child(audio, "Background").AddComponent<AudioSource>();
            music.audioBass = Child(audio, "Bass").AddComponent<AudioSource>();
            music.audioGuitar = Child(audio, "Guitar").AddComponent<AudioSource>();
            music.audioKeyboard = Child(audio, "Keyboard").AddComponent<AudioSource>();

            // Three child layers, each with its own SpriteRenderer; only the first gets a sprite,
            // and Resources.Load gives null if that asset is missing.
            GameObject bg = new GameObject("AllOpenBgd");
            bg.SetActive(false);
            AllOpenBgdMove move = bg.AddComponent<AllOpenBgdMove>();
            move.backOne = Child(bg, "Back1").transform;
            move.backTwo = Child(bg, "Back2").transform;
            move.backThree = Child(bg, "Back3").transform;
            move.spriteRender1 = move.backOne.gameObject.AddComponent<SpriteRenderer>();
            move.spriteRender2 = move.backTwo.gameObject.AddComponent<SpriteRenderer>();
            move.spriteRender3 = move.backThree.gameObject.AddComponent<SpriteRenderer>();
            move.spriteRender1.sprite = Resources.Load<Sprite>("Sprite/allopen_bg");

            GameObject page = new GameObject("MainPage");
            page.tag = "MainPage";
            page.SetActive(false);
            page.AddComponent<SpriteRenderer>();
            MainPageControl board = page.AddComponent<MainPageControl>();
            board.allOpen = move;
            // The cell prefab comes from Resources; the "as" cast leaves it null if the asset is
            // missing or is not a GameObject.
            board.objCellPrf = Resources.Load("Prefab/Battle/Cell", typeof(GameObject)) as GameObject;
            board.arrayPoss = new Transform[16];
            // Lays the 16 slots on a 4 by 4 grid with 1.2 spacing centred on the page: i % 4 is
            // the column and i / 4 the row, so Pos0 is at (-1.8, 1.8), Pos5 at (-0.6, 0.6) and
            // Pos15 at (1.8, -1.8).
            for (int i = 0; i < 16; i++)
                board.arrayPoss[i] = Child(page, "Pos" + i, new Vector3(-1.8f + 1.2f * (i % 4), 1.8f - 1.2f * (i / 4), 0)).transform;
            board.tran_nihong_blue = Child(page, "NihongBlue", new Vector3(-1.5f, -3.5f, 0)).transform;
            board.tran_nihong_red = Child(page, "NihongRed", new Vector3(0, -3.5f, 0)).transform;
            board.tran_nihong_green = Child(page, "NihongGreen", new Vector3(1.5f, -3.5f, 0)).transform;
            board.tran_full_fire_1 = Child(page, "FullFire1", new Vector3(-2, 0, 0)).transform;
            board.tran_full_fire_2 = Child(page, "FullFire2", new Vector3(2, 0, 0)).transform;
            // With no position given, these two sit at the page's origin.
            board.tran_full_ice_1 = Child(page, "FullIce").transform;
            board.tran_full_timeup = Child(page, "TimeUp").transform;
            // FightScene gets its board and music before the camera is activated.
            FightScene fight = cam.GetComponent<FightScene>();
            fight.mainPageControl = board;
            fight.audioControl = music;

            // Objects are activated in this order, which is the order their components wake:
            // camera, then music, background and board.
            cam.SetActive(true);
            audio.SetActive(true);
            bg.SetActive(true);
            page.SetActive(true);
        }

        /// <summary>The story scene: seven frames, the mask, and the skip button.</summary>
        static void LoadStory()
        {
            // The story scene's camera carries only InitStoryScene, which the skip button calls.
            GameObject cam = MainCamera(typeof(InitStoryScene));
            GameObject root = new GameObject("Story");
            root.SetActive(false);
            StoryCtrl story = root.AddComponent<StoryCtrl>();
            List<StroyCtrlItem> items = new List<StroyCtrlItem>();
            // Seven inactive frames named Story1 to Story7, showing sprites story_1 to story_7 for
            // 3.5 seconds each.
            for (int i = 0; i < 7; i++)
            {
                GameObject frame = Child(root, "Story" + (i + 1));
                frame.AddComponent<UISprite>().spriteName = "story_" + (i + 1);
                frame.SetActive(false);
                items.Add(new StroyCtrlItem { objStory = frame, fDuration = 3.5f });
            }
            story.storyarray = items.ToArray();
            // The mask object carries both UIStoryMask and the UISprite it drives.
            GameObject mask = Child(root, "Mask");
            story.storyMask = mask.AddComponent<UIStoryMask>();
            story.storyMask.spritemask = mask.AddComponent<UISprite>();
            story.storyMask.spritemask.spriteName = "mask";
            GameObject skip = Child(root, "Btn_Skip");
            UIButton button = skip.AddComponent<UIButton>();
            skip.AddComponent<UILabel>().text = "Skip";
            // One click calls SkipStory on StoryCtrl first and then on InitStoryScene. Its "Skip"
            // label and UIButton make Show list it as Story/Btn_Skip with [button], so "click
            // Btn_Skip" finds it through Find's second pass.
            button.onClick.Add(new EventDelegate(story, "SkipStory"));
            button.onClick.Add(new EventDelegate(cam.GetComponent<InitStoryScene>(), "SkipStory"));
            cam.SetActive(true);
            root.SetActive(true);
        }

        /// <summary>
        /// The parent is set before localPosition, so the position is relative to the parent; the
        /// default places the child at the parent's origin.
        /// </summary>
        static GameObject Child(GameObject parent, string name, Vector3 position = default(Vector3))
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.transform.localPosition = position;
            return go;
        }
    }
}
