/*
 * Plays sound effects and background sounds by ESoundType. Awake turns the inspector items into a
 * type-to-path map, and clips are then loaded from Resources on first use and cached by type.
 * Effects play as one-shots on the AudioSource of the MainCamera-tagged object, while each
 * background sound gets its own AudioSource on a new child object. Looping background sources are
 * kept in listBack so ReSetAllBackSound can mute or unmute them, and bNoSound is the shared mute
 * state read by both play paths.
 */
using UnityEngine;
using System.Collections.Generic;
using MelsaNo;

namespace EvvaRo
{
    /// <summary>
	/// 声音管理
	/// </summary>
	[Prefab("Prefab/StaticSoundMgr")]
    public class StaticSoundMgr : SingletonMono<StaticSoundMgr>,IUnDestroyable
    {
        public SoundPrefab[] items;
        private bool bInit = false;
        [HideInInspector]
        public bool bNoSound = false;
        private Dictionary<ESoundType, string> prefabStringMap = new Dictionary<ESoundType, string>();   // 类型 - 名称
		private Dictionary<ESoundType, AudioClip> prefabMap = new Dictionary<ESoundType, AudioClip>();   // 类型 - clip
        /// <summary>
        /// Holds looping background sources only. Entries become null once their objects are
        /// destroyed, and ReSetAllBackSound prunes them.
        /// </summary>
        private List<AudioSource> listBack = new List<AudioSource>();

		private void InitPrefebTypes(SoundPrefab[] types)
        {
            if (bInit)
            {
                Debug.LogError("重复初始化。。。");
                return;
            }

            foreach(var type in types)
            {
                if (prefabStringMap.ContainsKey(type.type))
                {
                    Debug.Log("重复的类型。。。");
                    continue;
                }
                // The first path given for a type wins; later duplicates are logged and dropped.
                prefabStringMap.Add(type.type,type.path);
            }
            bInit = true;
        }	

		// 通过 AssetBundle 初始化 Prefab 加速游戏启动
        private void InitAudioClipFromAssetBundle()
        {
            // With no sound bundle nothing is loaded here, and clips come from Resources later on
            // demand.
            var ab = SingletonMono<StaticAssetBundleMgr>.Instance.GetAssetBundleByType(EAssetBundleType.AB_Sound) ;
            if (ab != null)
            {
                foreach (var kvi in prefabStringMap)
                {
                    string clipName = GetAudioClipName(kvi.Value);
                    if (ab.Contains(clipName))
                    {
                        AudioClip clip = ab.Load(clipName) as AudioClip;
                        prefabMap.Add(kvi.Key, clip);
                        Debug.Log("Succed load audioclip from ad! name =" + clipName);
                    }
                    else
                    {
                        Debug.Log("Get AudioClip from AssetBundle Error! name = " + kvi.Value);
                    }                    
                }
                // Unload(false) frees the bundle but leaves the clips already loaded from it
                // usable in prefabMap.
                ab.Unload(false);
            }           
        }

		// 时间久远 , 原先 SOUND 特效资源直接使用的路径格式 , 后续为了动态加载修改逻辑；解析的时候变更
        private string GetAudioClipName(string strFilePath)
        {
            // Drops the first ten characters of the stored path to get the name inside the bundle.
            // A path shorter than ten characters makes Substring throw.
            return strFilePath.Substring(10);
        }
		
		public void Awake()
        {
            InitPrefebTypes(items);
        }

        private void Start()
        {
        }

        void Update()
        {

        }

        private AudioSource audioSource = null;

        public void PlaySoundEffect(ESoundType type) // 静音之后可能还继续播放声音 暂时复杂化判断
        {     
			// Lets a caller play a sound even before Awake has built the map.
			if(!bInit)
            {
                InitPrefebTypes(items);
            }
			// While muted, effects are skipped entirely rather than played at zero volume.
			if(!bNoSound)
            {
                InitializeNewSoundByType(type);
            }
        }

        public void ReSetAllBackSound(bool bSound)
        {
            // A bSound of true mutes. The value also becomes bNoSound, so later effects are
            // skipped and new background sources start at volume 0.
            bNoSound = bSound;
            // Walks backwards so that RemoveAt on a destroyed source does not skip the next
            // element. Unity compares destroyed objects equal to null.
            for(int i = listBack.Count-1;i >= 0;-- i)
            {
                if(listBack[i] != null)
                {
                    if (bSound == true)
                    {
                        listBack[i].volume = 0f;
                    }
                    else
                    {
                        listBack[i].volume = 1f;
                    }                  
                }
                else
                {
                    listBack.RemoveAt(i);
                }
            }
        }

        public void PlaySoundBackground(ESoundType type, Transform objMonther, bool bLoop)
        {
            if (!bInit)
            {
                InitPrefebTypes(items);
            }
            AudioClip clip = GetOrLoadPrefabByType(type);
            if (clip != null && objMonther != null)
            {
                // The child is parented to objMonther, so it follows that object and is destroyed
                // along with it.
                GameObject go = new GameObject("Audio: " + clip.name);
                go.transform.position = objMonther.position;
                go.transform.parent = objMonther;
                AudioSource source = go.AddComponent<AudioSource>();
                source.clip = clip;
                source.loop = bLoop;
                source.Play();
                // Only looping sources are tracked, so one-shot background clips are not affected
                // by later muting; a one-shot one is destroyed when its clip has played.
                if (bLoop)
                {
                    listBack.Add(source);
                }
                else
                {
                    Destroy(go, clip.length);
                }
                // New sources still play while muted, only at volume 0, so a looping one is heard
                // again once ReSetAllBackSound(false) runs.
                if(bNoSound)
                {
                    source.volume = 0f;
                }
            }
        }

        void InitializeNewSoundByType(ESoundType eType)
        {
            AudioClip clip = GetOrLoadPrefabByType(eType);
            if(clip != null)
            {
                // The source is looked up on the MainCamera-tagged object and then cached; with none
                // there the effect is not played.
                if (audioSource == null)
                {
                    GameObject tempGo = null;
                    tempGo = GameObject.FindGameObjectWithTag("MainCamera");
                    if(tempGo != null)
                    {
                        audioSource = tempGo.GetComponent<AudioSource>();
                    }
                }
                if (audioSource != null)
                {
                    audioSource.PlayOneShot(clip);
                }
            }
            else
            {
                Debug.LogWarning("加载声音文件失败 声音类型为:" + eType);
            }
        }

        AudioClip GetOrLoadPrefabByType(ESoundType eType)
        {
            AudioClip clip = null;
			// Cached clips are returned without touching Resources. A failed load is not cached,
			// so it is retried and warned about on every call. A type with no path gives null
			// without a warning here.
			if (prefabMap.ContainsKey(eType))
            {
				prefabMap.TryGetValue(eType, out clip);
            }
            else
            {
                string pathName = string.Empty;
				if (prefabStringMap.TryGetValue(eType, out pathName))
                {
					clip = Resources.Load(pathName) as AudioClip;
                    if(clip == null)
                    {
                        Debug.LogWarning("加载音效文件失败 路径:" + pathName);
                        return null;
                    }
                    prefabMap.Add(eType, clip);
                }
            }
            return clip;
        }
    }
  
    [System.Serializable]
    public class SoundPrefab
    {
        public ESoundType type;
        public string soundname;
        public string path;
    }
	
}
