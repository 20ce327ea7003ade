/*
 * Checks the settings, about and quit paths of the map screen, both offline and with a test
 * server, plus one direct check of StaticSoundMgr. StartOnTheMap takes each run past the title,
 * and the tests then click through UI paths and read sprites, child objects and saved prefs. Quit
 * paths are seen through Engine.bQuitRequested rather than by the program stopping. This lets a
 * later GameRun.Start check what the saved data does on the next run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using EvvaRo;
using JalreTia;
using MelsaNo;
using Example;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Game.Tests
{
    public class SettingTests
    {
        static void StartOnTheMap(string server)
        {
            // Start is pressed only after the title window exists and BCGameHttp reports bNewDeal.
            // The WaitFor result is asserted, so a timeout fails the test here.
            GameRun.StartOnTheMap(server);
            Assert.True(GameRun.WaitFor(() => GameRun.Find<UIGameTitleCtrl>() != null && SingletonMono<BCNet.BCGameHttp>.Instance.bNewDeal));
            GameRun.Do("click GameTitle(Clone)/BtnStart", "wait 0.5");
        }

        /// <summary>
        /// Returns the sprite name of the UISprite at a path; the sound button shows its state only
        /// through this name.
        /// </summary>
        static string Sprite(string path) { return Player.Find(path).GetComponent<UISprite>().spriteName; }

        /// <summary>J14 offline: sound toggle, avatar saved, back closes; about closes; the back key asks the SDK's exit dialog; watch the story again and clear data quit the game.</summary>
        [Fact]
        public void SettingsAboutAndQuitOffline()
        {
            StartOnTheMap("http://127.0.0.1:9/");
            GameRun.Do("click BtnSetting");
            const string father = "Main_GameSetting(Clone)/Father/";
            Assert.Equal("UI_Btn_MusicOn", Sprite(father + "BtnSound"));
            Assert.NotNull(Player.Find(father + "BtnHeadTuzi/Head"));
            // One click turns sound off and another picks the Lu avatar; offline, the choice
            // applies at once.
            GameRun.Do("click " + father + "BtnSound", "click " + father + "BtnHeadLu");
            Assert.True(SingletonMono<StaticSoundMgr>.Instance.bNoSound);
            Assert.Equal("UI_Btn_MusicOff", Sprite(father + "BtnSound"));
            Assert.Equal(EHeadType.EHeadType_lu, CxSingleton<PlayerInfo>.Instance.GetHeadType());
            // Lu is saved as 2 under PlayerHeadImg. The chosen avatar is marked by a Head child
            // under its button, which moves from Tuzi to Lu.
            Assert.Equal(2, ObscuredPrefs.GetInt("PlayerHeadImg", 0));
            Assert.NotNull(Player.Find(father + "BtnHeadLu/Head"));
            Assert.Null(Player.Find(father + "BtnHeadTuzi/Head"));
            GameRun.Do("click " + father + "BtnClose", "wait 0.5");
            Assert.Null(GameRun.Find<UIGameSetting>());

            GameRun.Do("click BtnAbout");
            Assert.NotNull(GameRun.Find<UIAboutGame>());
            GameRun.Do("click UIAboutGame(Clone)/Father/BtnClose", "wait 0.5");
            Assert.Null(GameRun.Find<UIAboutGame>());

            // The Escape key only logs a call into JavaForSDK.AYXExitGame, leaving the exit dialog
            // to the SDK, so no quit is requested yet.
            Assert.Contains(GameRun.Logged("key Escape"), s => s.Contains("JavaForSDK.AYXExitGame"));
            Assert.False(Engine.bQuitRequested);

            GameRun.Do("click BtnSetting", "click Main_GameSetting(Clone)/Father/BtnWatchStory", "wait 0.2");
            // Watching the story resets havedoneshowcg to 0 at once, but the quit is requested
            // only after a delay. The flag is checked at 0.2 s and the quit again after 1.5 s
            // more.
            Assert.Equal(0, ObscuredPrefs.GetInt("havedoneshowcg", 1));
            Assert.False(Engine.bQuitRequested);
            GameRun.Wait(1.5f);
            Assert.True(Engine.bQuitRequested);
            // With the save kept and havedoneshowcg now 0, the next start goes to the story scene
            // again.
            GameRun.Start("http://127.0.0.1:9/", keepSave: true);
            Assert.True(GameRun.WaitFor(() => Application.loadedLevelName == "story"));

            StartOnTheMap("http://127.0.0.1:9/");
            Assert.True(ObscuredPrefs.HasKey("PlayerGold"));
            // Clear data deletes the saved keys, among them gold and the story flag, and requests
            // the quit within the 1.6 s wait.
            GameRun.Do("click BtnSetting", "click Main_GameSetting(Clone)/Father/BtnCleanData", "wait 1.6");
            Assert.False(ObscuredPrefs.HasKey("PlayerGold"));
            Assert.False(ObscuredPrefs.HasKey("havedoneshowcg"));
            Assert.True(Engine.bQuitRequested);
            Assert.Empty(GameRun.Errors());
        }

        /// <summary>J14: the sound manager keeps the entries after a repeated type in its list, and skips an effect when no main camera carries an AudioSource.</summary>
        [Fact]
        public void SoundManagerSkipsARepeatedTypeAndAMissingCamera()
        {
            GameRun.Restart();
            GameObject go = new GameObject("StaticSoundMgr");
            // The object is inactive while the component is added, so items can be filled in
            // before Unity runs the component's Awake and OnEnable on activation.
            go.SetActive(false);
            StaticSoundMgr sound = go.AddComponent<StaticSoundMgr>();
            // Two entries share ESound_cellclick_on, and the test expects the entry after the
            // repeat, cellclick_off, still to load.
            sound.items = new[] {
                new SoundPrefab { type = ESoundType.ESound_cellclick_on, path = "Sound/SFX/cellclick_on" },
                new SoundPrefab { type = ESoundType.ESound_cellclick_on, path = "Sound/SFX/cellclick_on" },
                new SoundPrefab { type = ESoundType.ESound_cellclick_off, path = "Sound/SFX/cellclick_off" } };
            go.SetActive(true);
            // Expects playing the effect to skip quietly, with no logged error, when no main
            // camera carries an AudioSource.
            sound.PlaySoundEffect(ESoundType.ESound_cellclick_off);
            Assert.Empty(GameRun.Errors());
        }

        /// <summary>J14 online: the avatar goes to the server, and the reply sets and shows it.</summary>
        [Fact]
        public void AvatarOnlineGoesThroughTheServer()
        {
            using (GameRun.Server server = new GameRun.Server())
            {
                StartOnTheMap(server.url);
                Assert.True(SingletonMono<BCNet.BCGameHttp>.Instance.bNetCont);
                GameRun.Do("click BtnSetting");
                // Online, the avatar handler is called directly; the head type stays Tuzi until
                // the server's reply arrives and sets Ciwei.
                GameRun.Find<UIGameSetting>().BtnClickChangeHeadImg_ciwei();
                Assert.Equal(EHeadType.EHeadType_tuzi, CxSingleton<PlayerInfo>.Instance.GetHeadType());
                Assert.True(GameRun.WaitFor(() => CxSingleton<PlayerInfo>.Instance.GetHeadType() == EHeadType.EHeadType_ciwei));
                // A short wait lets the window refresh its Head markers after the reply; Ciwei is
                // saved as 3.
                GameRun.Wait(0.1f);
                Assert.NotNull(Player.Find("Main_GameSetting(Clone)/Father/BtnHeadCiwei/Head"));
                Assert.Null(Player.Find("Main_GameSetting(Clone)/Father/BtnHeadTuzi/Head"));
                Assert.Equal(3, ObscuredPrefs.GetInt("PlayerHeadImg", 0));
                Assert.Empty(GameRun.Errors());
            }
        }
    }
}
