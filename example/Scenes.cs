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
        public const string strFirstScene = "logo";

        /// <summary>Starts the player: the hook for later loads, the server setting, then the first scene.</summary>
        public static void Start(string strServer)
        {
            Engine.onSceneLoaded = Load;
            if (strServer != null)
            {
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
                    new GameObject("ShowLogo").AddComponent<ShowLogoCtrl>();
                    break;
                case "story":
                    LoadStory();
                    break;
                case "levelshow":
                    MainCamera(typeof(InitLevelShowScene), typeof(AYXduandai), typeof(AppSwitchFocus_main), typeof(ApplicationQuit)).SetActive(true);
                    break;
                default:
                    Debug.LogWarning("[Example] no start classes known for scene " + level);
                    break;
            }
        }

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

        /// <summary>The story scene: seven frames, the mask, and the skip button.</summary>
        static void LoadStory()
        {
            GameObject cam = MainCamera(typeof(InitStoryScene));
            GameObject root = new GameObject("Story");
            root.SetActive(false);
            StoryCtrl story = root.AddComponent<StoryCtrl>();
            List<StroyCtrlItem> items = new List<StroyCtrlItem>();
            for (int i = 0; i < 7; i++)
            {
                GameObject frame = Child(root, "Story" + (i + 1));
                frame.AddComponent<UISprite>().spriteName = "story_" + (i + 1);
                frame.SetActive(false);
                items.Add(new StroyCtrlItem { objStory = frame, fDuration = 3.5f });
            }
            story.storyarray = items.ToArray();
            GameObject mask = Child(root, "Mask");
            story.storyMask = mask.AddComponent<UIStoryMask>();
            story.storyMask.spritemask = mask.AddComponent<UISprite>();
            story.storyMask.spritemask.spriteName = "mask";
            GameObject skip = Child(root, "Btn_Skip");
            UIButton button = skip.AddComponent<UIButton>();
            skip.AddComponent<UILabel>().text = "Skip";
            button.onClick.Add(new EventDelegate(story, "SkipStory"));
            button.onClick.Add(new EventDelegate(cam.GetComponent<InitStoryScene>(), "SkipStory"));
            cam.SetActive(true);
            root.SetActive(true);
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }
    }
}
