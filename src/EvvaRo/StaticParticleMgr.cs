/*
 * Spawns particle prefabs by EParticleType and destroys each spawned instance once its lifetime
 * task has fired. The type-to-resource-path table comes from items in Awake, or on the first Play
 * call if that comes earlier; prefabs are loaded with Resources.Load on first use and cached.
 * Every instance is wrapped in a ParticleCell whose scheduled Task sets bDelete, and Update then
 * destroys flagged instances and drops their cells.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MelsaNo;

namespace EvvaRo
{
	[PrefabAttribute("Prefab/StaticParticleMgr")]
    public class StaticParticleMgr : SingletonMono<StaticParticleMgr>, IUnDestroyable {
        /// <summary>
        /// Lifetime used by the PlayParticle overload without a time, which also hands the instance
        /// back to the caller.
        /// </summary>
        private const float MAXPARTICLELIFETIME = 9999;
        public ParticlePrefab[] items;
        private bool bInit = false;

        Dictionary<EParticleType, string> prefabStringMap = new Dictionary<EParticleType, string>();
		Dictionary<EParticleType, GameObject> prefabMap = new Dictionary<EParticleType, GameObject>();
		
		List<ParticleCell> listPar = new List<ParticleCell>();
		
        private void InitPrefebTypes(ParticlePrefab[] types)
        {
            if (bInit) { Debug.LogError("重复初始化。。。"); return; }

            foreach (ParticlePrefab type in types)
            {
                if (prefabStringMap.ContainsKey(type.type)) { Debug.Log("重复的类型。。。"); continue; }
                prefabStringMap.Add(type.type, type.path);
            }
            bInit = true;
        }
        private void Awake()
        {
            InitPrefebTypes(items);
        }
        void Start () {
        }
		
		void Update () {
			CheckParticleList();
		}

		void CheckParticleList()
		{
			if (listPar != null)
			{
				// Iterates backward so RemoveAt does not skip the next cell.
				for (int i = listPar.Count - 1; i >= 0; i --)
				{
					if (listPar[i] != null && listPar[i].bDelete)
					{
						GameObject.Destroy(listPar[i].objIns);
						listPar.RemoveAt(i);
					}
				}
			}
		}
		
		GameObject InitializeNewParticleByType(EParticleType eType, Vector3 vecPos, float fTime)
		{
			GameObject BasePrefab = GetOrLoadPrefabByType(eType);
			if (BasePrefab != null)
			{
				GameObject newParticle = GameObject.Instantiate(BasePrefab, vecPos, transform.rotation) as GameObject;
				
				// Forces z to -1 whatever vecPos.z was, keeping only its x and y.
				newParticle.transform.position = new Vector3(vecPos.x, vecPos.y, -1);
				ParticleCell cell = new ParticleCell();
				cell.SetParticleIns(newParticle ,fTime);
				cell.StartParticle();
				listPar.Add(cell);
				
				return newParticle;
			}
			else
			{
				Debug.LogWarning("加载粒子效果失败 粒子类型为:" + eType.ToString());
				return null;
			}
		}

		GameObject InitializeNewParticleByTypeAsChild(EParticleType eType, Transform monther, float fTime)
		{
			GameObject BasePrefab = GetOrLoadPrefabByType(eType);
			if (BasePrefab != null && monther != null)
			{
				GameObject newParticle = GameObject.Instantiate(BasePrefab, monther.localPosition, monther.rotation) as GameObject;
				
				if (newParticle != null)
				{
					// Assigning parent keeps the world position, so local position and scale are
					// reset afterwards to place the particle on the parent's origin at the
					// parent's scale.
					newParticle.transform.parent = monther;
					newParticle.transform.localPosition = new Vector3(0, 0, 0);
					newParticle.transform.localScale = new Vector3(1, 1, 1);
					ParticleCell cell = new ParticleCell();
					cell.SetParticleIns(newParticle ,fTime);
					cell.StartParticle();
					listPar.Add(cell);
				}
				
				return newParticle;
			}
			else
			{
				Debug.LogWarning("加载粒子效果失败 粒子类型为:" + eType.ToString());
				return null;
			}
		}
		
		
		GameObject GetOrLoadPrefabByType(EParticleType eType)
		{
			GameObject BasePrefab = null;
			
			// A failed load is not cached, so the next request for that type tries Resources.Load
			// again; a type with no path yields null.
			if (prefabMap.ContainsKey(eType))
			{
				prefabMap.TryGetValue(eType, out BasePrefab);
			}
			else
			{
				string strPath = string.Empty;
				if (prefabStringMap.TryGetValue(eType, out strPath))
				{
					BasePrefab = Resources.Load(strPath) as GameObject;
					if (BasePrefab == null)
					{
						Debug.LogWarning("加载UI预制失败 路径:" + strPath);
						return null;
					}
					prefabMap.Add(eType, BasePrefab);
				}
			}
			
			return BasePrefab;
		}
		
		public void PlayParticle(EParticleType type, Vector3 vecPos, float fTime)
        {
            // Builds the path table here when a call arrives before Awake has run.
            if (!bInit)
            {
                InitPrefebTypes(items);
            }
			InitializeNewParticleByType(type, vecPos, fTime);
        }

		public void PlayParticleAsChild(EParticleType type, Transform monther, float fTime)
		{
			if (!bInit)
			{
				InitPrefebTypes(items);
			}
			InitializeNewParticleByTypeAsChild(type, monther, fTime);
		}

        public GameObject PlayParticle(EParticleType type, Vector3 vecPos)
        {
            if (!bInit)
            {
                InitPrefebTypes(items);
            }
            return InitializeNewParticleByType(type, vecPos, MAXPARTICLELIFETIME);
        }
	}
	



	[System.Serializable]
	public class ParticlePrefab
	{
		public EParticleType type;
		public string particlename;
		public string path;
	}
	
	/// <summary>
	/// Ties one spawned instance to its lifetime; bDelete is read, and the object destroyed, by
	/// StaticParticleMgr rather than here.
	/// </summary>
	public class ParticleCell
	{
		int iCellId;
		public bool bDelete;
		public GameObject objIns;
		float fTime;
		
		public void SetParticleIns(GameObject objInsSender, float fTimeSender)
		{
			objIns = objInsSender;
			fTime = fTimeSender;
			bDelete = false;
		}
		
		public void StartParticle()
		{
			Task t = new Task(TaskCDCallBack);
			// Both the task's current time and its interval are set to fTime; when TaskExecutor
			// invokes TaskCDCallBack it only sets bDelete, and the manager's next Update destroys
			// objIns.
			t.fCurTime = t.fTimeInterval = fTime;
			TaskExecutor.Instance.ScheduleTask(t);
		}
		
		void TaskCDCallBack(System.Object obj, int nLoop)
		{
			bDelete = true;
		}
	}
}
