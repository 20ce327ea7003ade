/*
 * Flies a coloured particle from a board cell to the star box of that colour. It works like the
 * score particle: Start finds MainPageControl by the "MainPage" tag, and the cell position goes
 * from world to screen to UI world space. Here, though, the prefab and the tween target are both
 * picked by the cell colour. After the tween duration, a coroutine asks the last UIBattleCtrl
 * passed in to shake that colour's target. The empty start marker is destroyed one second after
 * the duration by a TaskExecutor task.
 */
using UnityEngine;
using System.Collections;
using EvvaRo;
using MelsaNo;

namespace JalreTia
{

	public class UIBattleStarboxPtlFly : MonoBehaviour
	{
		public Transform flyEndPos_red;
		public Transform flyEndPos_green;
		public Transform flyEndPos_blue;
		public GameObject prefabParticle_red;
		public GameObject prefabParticle_green;
		public GameObject prefabParticle_blue;
		public GameObject montherObj;
		private MainPageControl mainpage;
		private UIBattleCtrl battle;
		// Use this for initialization
		void Start ()
		{
			if (mainpage == null) {
				GameObject objMaincontrol = GameObject.FindGameObjectWithTag ("MainPage");
				if (objMaincontrol != null) {
					mainpage = objMaincontrol.GetComponent<MainPageControl> ();
				}
			} 	
		}

		// Update is called once per frame
		void Update ()
		{

		}

		public void CreateFlyParticle (int iIndex, UIBattleCtrl ctrl, MelsaNo.ECellColor color)
		{
			battle = ctrl;
			// Only cell indices 0 through 15 are handled. Others do nothing.
			if (iIndex >= 0 && iIndex < 16) {
				Transform cellTransForm = mainpage.GetCellPosByIndex (iIndex);
				if (cellTransForm == null) {
					return;
				}
				Vector3 oldpos = Camera.main.WorldToScreenPoint (cellTransForm.transform.position);
				oldpos.z = 0;
				Vector3 newPos = UICamera.currentCamera.ScreenToWorldPoint (oldpos);
				GameObject objParticle = CreateFlyParticle (color);
				if (objParticle != null) {
					objParticle.transform.position = newPos;
				}
				GameObject objFlyStart = CreateFlyStartPos ();
				if (objFlyStart) {
					objFlyStart.transform.position = newPos;
				}

				TweenTransform tweenTrans = objParticle.GetComponent<TweenTransform> ();
				if (tweenTrans != null) {
					tweenTrans.from = objFlyStart.transform;
					// Null or unlisted colours leave the tween's end point as the prefab had it.
					switch (color) {
					case MelsaNo.ECellColor.ECell_Color_Null:
						break;
					case MelsaNo.ECellColor.ECell_Color_Red:
						tweenTrans.to = flyEndPos_red;
						break;
					case MelsaNo.ECellColor.ECell_Color_Green:
						tweenTrans.to = flyEndPos_green;
						break;
					case MelsaNo.ECellColor.ECell_Color_Blue:
						tweenTrans.to = flyEndPos_blue;
						break;
					default:
						break;
					}

				}
				tweenTrans.PlayForward ();
				// Unlike the score flight, this timing uses the duration alone and does not add
				// the tween's delay.
				DelayDestroyStartPos (objFlyStart, tweenTrans.duration);
				// The coroutine runs on this MonoBehaviour, so it stops if this object is
				// deactivated or destroyed before the wait ends.
				StartCoroutine (ShakeTarget (color, tweenTrans.duration));
			}
		}
		private IEnumerator ShakeTarget (MelsaNo.ECellColor color, float delayTime)
		{
			yield return new WaitForSeconds (delayTime);

			if (battle != null) {
				// The colour picked above is passed on, so only the star box that received the
				// particle shakes.
				battle.ShackTargetStarCube (color);
			}
		}
		private void DelayDestroyStartPos (GameObject objSender, float time)
		{
			Task tsk = new Task (TaskCDCallBack);
			tsk.param = objSender;
			// Both timers get the duration plus one second. For example, a 0.8 s tween removes the
			// marker after 1.8 s.
			tsk.fCurTime = tsk.fTimeInterval = time + 1.0f;
			SingletonMono<TaskExecutor>.Instance.ScheduleTask (tsk);
		}
		private void TaskCDCallBack (object obj, int nLoop)
		{
			if (obj != null) {
				GameObject objflystart = (GameObject)obj;
				if (objflystart != null) {
					Destroy (objflystart);
				}
			}
		}
		private GameObject CreateFlyParticle (MelsaNo.ECellColor color)
		{
			GameObject objParticle = null;
			// All three prefabs and montherObj must be assigned, otherwise this returns null.
			if (montherObj != null && prefabParticle_red != null && prefabParticle_green != null && prefabParticle_blue != null) {
				GameObject tmpPrefab = null;
				// Red, green and blue each map to their own prefab. Null and other colours leave
				// tmpPrefab null.
				switch (color) {
				case MelsaNo.ECellColor.ECell_Color_Null:
						break;
				case MelsaNo.ECellColor.ECell_Color_Red:
						tmpPrefab = prefabParticle_red;
						break;
				case MelsaNo.ECellColor.ECell_Color_Green:
						tmpPrefab = prefabParticle_green;
						break;
				case MelsaNo.ECellColor.ECell_Color_Blue:
						tmpPrefab = prefabParticle_blue;
						break;
				default:
						break;
				}
				objParticle = Instantiate (tmpPrefab, this.gameObject.transform.position, this.gameObject.transform.rotation)as GameObject;
				if (objParticle != null) {
					objParticle.transform.parent = montherObj.transform;
					objParticle.transform.localScale = new Vector3 (1, 1, 1);
				}
			}
			return objParticle;
		}
		private GameObject CreateFlyStartPos ()
		{
			GameObject objFlystart = null;
			if (montherObj != null) {
				objFlystart = new GameObject ();
				if (objFlystart != null) {
					objFlystart.transform.parent = montherObj.transform;
					objFlystart.transform.localPosition = new Vector3 (0, 0, 0);
					objFlystart.transform.localScale = new Vector3 (1, 1, 1);
				}
			}
			return objFlystart;
		}
	}
}
