/*
 * Plays NGUI sprite animations for a fixed time and then hides them. PlayAnimation shows the
 * object, resets its UISprite to the atlas's first sprite, adds a UISpriteAnimation and records
 * the object with its duration; each Update adds the frame time to every record and stops those
 * that have run out. Stopping, by timeout or StopAnimation, hides the object, destroys the
 * animation component and resets the sprite again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EvvaRo
{
	public class StaticNGUIAnimationControl : SingletonMono<StaticNGUIAnimationControl> {
		int animationPlaySpeed = 10;
		List<CalulateAniDuratinTime> listShowingAnis = new List<CalulateAniDuratinTime>();
			
		void Start () {
		}
		
		void Update () {
			RefreshDeltaTime();
			RefreshTimeOut();
		}

        public void SetAniPlaySpeed(GameObject obj, int iAniPlaySpeed)
        {
            if (obj != null && iAniPlaySpeed > 0)
            {
                UISpriteAnimation ani = obj.GetComponent<UISpriteAnimation>();
                if (ani != null)
                {
                    ani.framesPerSecond = iAniPlaySpeed;
                }
                else
                {
                    Debug.LogWarning("找不到UISpriteAnimation");
                }
            }
        }

        //播放动画
		public void PlayAnimation(GameObject obj, float durationTime, int iAniPlaySpeed)
		{
			if (obj != null && durationTime > 0)
			{
				// Stopping any tracked run first leaves an object with at most one record, so
				// replaying restarts its timer instead of adding a second one.
				StopAnimation(obj);
				NGUITools.SetActive(obj, true);
				SetUISpriteNameByFirstFrame(obj);
                
                UISpriteAnimation ani = obj.AddComponent<UISpriteAnimation>();
                ani.framesPerSecond = iAniPlaySpeed;
				if (listShowingAnis != null)
				{
					CalulateAniDuratinTime cell = new CalulateAniDuratinTime(obj, durationTime);
					listShowingAnis.Add(cell);
				}
			}
			else
			{
				Debug.LogWarning("播放动画失败 sprite为空,或者持续时间为0");
			}
		}

        //停止动画
		public void StopAnimation(GameObject obj)
		{
			if (obj != null && listShowingAnis != null)
			{
				for (int i = 0; i < listShowingAnis.Count; i ++)
				{
					// Only the first matching record is removed, and the break ends the loop right
					// after RemoveAt shifts the list.
					if (listShowingAnis[i].GetObjAni() == obj)
					{
						InnnerStopAnimation(obj);
						listShowingAnis.RemoveAt(i);
						break;
					}
				}
			}
		}

		void RefreshDeltaTime()
		{
			if (listShowingAnis != null)
			{
				for (int i = 0; i < listShowingAnis.Count; i ++)
				{
					CalulateAniDuratinTime listCell = listShowingAnis[i];
					listCell.UpdateTime(Time.deltaTime);
				}
			}
		}


		void RefreshTimeOut()
		{
			if (listShowingAnis != null)
			{
				// Walks backward so removing a timed-out record does not skip the one after it.
				// For example, a 1.5 second run at about 60 frames per second times out around the
				// 90th frame and is stopped in that same Update, since the time is added first.
				for (int i = listShowingAnis.Count - 1; i >= 0; i --)
				{
					CalulateAniDuratinTime listCell = listShowingAnis[i];
					if (listCell.IfTimeOut())
					{
                        InnnerStopAnimation(listCell.GetObjAni());
						listShowingAnis.Remove(listCell);
					}
				}
			}
		}

		void InnnerStopAnimation(GameObject obj)
		{
			if (obj != null)
			{
				NGUITools.SetActive(obj, false);
                UnityEngine.Object.Destroy(obj.GetComponent<UISpriteAnimation>());
				SetUISpriteNameByFirstFrame(obj);
			}
		}

		void SetUISpriteNameByFirstFrame(GameObject obj)
		{
			UISprite sprite = FindUIsprite(obj);
			// Does nothing when the object has no UISprite or its atlas holds no sprites.
			if (sprite != null && sprite.atlas.spriteList.Count > 0)
			{
				string strSpriteName = sprite.atlas.spriteList[0].name;
				sprite.spriteName = strSpriteName;
			}
		}

		UISprite FindUIsprite(GameObject obj)
		{
			UISprite sprite = null;
			if (obj != null)
			{
				sprite = obj.GetComponent<UISprite>();
			}
			return sprite;
		}

		class CalulateAniDuratinTime
		{
			GameObject objAni;
			float durationTime;
			float timeGo;
			bool bTimeOut = false;

			public CalulateAniDuratinTime(GameObject objAni, float durationTime)
			{
				this.objAni = objAni;
				this.durationTime = durationTime;
			}

			public GameObject GetObjAni()
			{
				return objAni;
			}
			
			public void UpdateTime(float timeDelta)
			{
				timeGo += timeDelta;
				if (!bTimeOut && timeGo >= durationTime)
				{
					bTimeOut = true;
				}
			}

			public bool IfTimeOut()
			{
				return bTimeOut;
			}
		}
	}
}
