/*
 * Flies a score particle from a board cell to flyEndPos. Start finds the MainPageControl on the
 * object tagged "MainPage", which CreateFlyParticle needs for cell positions. CreateFlyParticle
 * maps the cell's world position through the main camera to the screen, and through the UI camera
 * back to world space. It then creates a particle and an empty start marker under montherObj at
 * that point and tweens the particle from the marker to flyEndPos. After the tween's duration plus
 * its delay, the score label of the last UIBattleCtrl passed in is shaken, and a TaskExecutor task
 * destroys the marker one second later.
 */
using UnityEngine;
using EvvaRo;

namespace JalreTia
{
	public class UIBattleSorPtlFly : MonoBehaviour
	{
		public Transform flyEndPos;
		public GameObject prefabParticle;
		public GameObject montherObj;
		private MainPageControl mainpage;
		/// <summary>
		/// Only the control passed in the latest call is kept, so an earlier pending shake uses the
		/// newest control.
		/// </summary>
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
		public void CreateFlyParticle (int iIndex, UIBattleCtrl ctrl)
		{
			battle = ctrl;
			// Only cell indices 0 through 15 are handled. Others do nothing.
			if (iIndex >= 0 && iIndex < 16) {
				Transform cellTransForm = mainpage.GetCellPosByIndex (iIndex);
				if (cellTransForm == null) {
					return;
				}
				Vector3 oldpos = Camera.main.WorldToScreenPoint (cellTransForm.transform.position);
				// Depth is zeroed before converting the screen point through the UI camera.
				oldpos.z = 0;
				Vector3 newPos = UICamera.currentCamera.ScreenToWorldPoint (oldpos);
				GameObject objParticle = CreateFlyParticle ();
				if (objParticle != null) {
					objParticle.transform.position = newPos;
				}
				// TweenTransform tweens between Transforms, so a fixed marker stands in for the
				// start position.
				GameObject objFlyStart = CreateFlyStartPos ();
				if (objFlyStart) {
					objFlyStart.transform.position = newPos;
				}

				DelayStartFly(objParticle,objFlyStart);
			}
		}
		private void DelayStartFly(GameObject objParticle,GameObject objFlyStart)
		{
			TweenTransform tweenTrans = objParticle.GetComponent<TweenTransform> ();
			if (tweenTrans != null) {
				tweenTrans.from = objFlyStart.transform;
				tweenTrans.to = flyEndPos;
			}
			tweenTrans.PlayForward ();
			DelayDestroyStartPos (objFlyStart, tweenTrans.duration+tweenTrans.delay);
			Invoke ("ShakeScoreLable",tweenTrans.duration+tweenTrans.delay);
		}
		private void ShakeScoreLable()
		{
			if (battle != null) {
				battle.ShakeScoreLable ();
			}
		}
		private void DelayDestroyStartPos (GameObject objSender, float time)
		{
			Task tsk = new Task (TaskCDCallBack);
			tsk.param = objSender;
			// Both timers get the tween time plus one second. For example, a duration of 0.8 and a
			// delay of 0.2 remove the marker after 2.0 s.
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
		private GameObject CreateFlyParticle ()
		{
			GameObject objParticle = null;
			if (montherObj != null && prefabParticle != null) {
				// Spawned at this object and then reparented, with its scale reset to 1 under
				// montherObj.
				objParticle = Instantiate (prefabParticle, this.gameObject.transform.position, this.gameObject.transform.rotation)as GameObject;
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
