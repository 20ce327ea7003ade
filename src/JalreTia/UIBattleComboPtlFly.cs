/*
 * Spawns a combo particle at a board cell's position and tweens it to flyEndPos in the UI.
 * CreateFlyParticle maps the cell through the main camera to screen space and back through the UI
 * camera. It picks a prefab tier by combo count and places the particle and an empty start marker
 * under montherObj. The marker feeds the tween's from and is destroyed later by a scheduled task.
 * Start looks up mainpage from the object tagged MainPage, and CreateFlyParticle depends on it.
 */
using UnityEngine;
using EvvaRo;
namespace JalreTia
{
	public class UIBattleComboPtlFly : MonoBehaviour {
		
		public Transform flyEndPos;
		
		public GameObject prefabParticle_1;
		public GameObject prefabParticle_10;
		public GameObject prefabParticle_20;
		public GameObject prefabParticle_30;
		
		public GameObject montherObj;
		
		MainPageControl mainpage;
		UIBattleCtrl battle;
		// Use this for initialization
		void Start () {
			
			if(mainpage==null)
			{
				GameObject mainPageObj = GameObject.FindGameObjectWithTag("MainPage");
				if(mainPageObj!=null)
				{
					mainpage = mainPageObj.GetComponent<MainPageControl>();
				}
			}		
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}
		
		public void CreateFlyParticle(int iIndex,UIBattleCtrl ctrl, int iCurCombo)
		{
			battle = ctrl;
			// Only indices 0 to 15 are handled; any other index does nothing.
			if(iIndex >=0 && iIndex < 16)
			{
				Transform trans = mainpage.GetCellPosByIndex(iIndex );
				
				if(trans == null){
					return;
				}
				Vector3 cellPos = Camera.main.WorldToScreenPoint( trans.transform.position);
		
				// ScreenToWorldPoint reads z as distance from the camera, so zeroing it puts the
				// point on the UI camera's own plane.
				cellPos.z=0;		
				Vector3 position = UICamera.currentCamera.ScreenToWorldPoint(cellPos);
				
				GameObject particleObject = CreateFlyParticle(iCurCombo );
				
				if(particleObject!=null)
				{
					particleObject.transform.position = position;
				}
				
				GameObject startPos = CreateFlyStartPos();
				if(startPos != null)
				{
					startPos.transform.position = position;
				}
				
				TweenTransform tween  = particleObject.GetComponent<TweenTransform>();
				
				
				if(tween!=null)
				{
					tween.from = startPos.transform;
					tween.to = flyEndPos;
				}
				tween.PlayForward();
				
				// The marker outlives the tween: with a duration of 1 and a delay of 0 this passes
				// 1.2 s, and DelayDestroyStartPos adds another second, giving 2.2.
				DelayDestroyStartPos(startPos,tween.duration+tween.delay+0.2f);
			}
		}
		
		void DelayDestroyStartPos(GameObject objSender ,float time)
		{

			Task task = new Task(TaskCDCallBack);
			task.param = objSender;
			task.fCurTime = task.fTimeInterval = (time+1f);
			SingletonMono<TaskExecutor>.Instance.ScheduleTask(task);
		}
		
		/// <summary>
		/// Receives the marker passed as task.param and destroys it.
		/// </summary>
		void TaskCDCallBack(object obj, int nLoop)
        {
             if (obj != null)
             {
                 GameObject objSender = (GameObject)obj;
                 if (objSender != null)
                 {
                     GameObject.Destroy(objSender);
                 }
             }
        }
		
		GameObject CreateFlyParticle(int iCurCombo)
		{
			GameObject particleObject = null;
			
			
			if(montherObj != null &&prefabParticle_10 != null && prefabParticle_20 != null && prefabParticle_30 != null )
			{
				GameObject perfab = null;
				// Tiers work as follows: 50 or more uses prefabParticle_30, 25 to 49 uses _20, 10
				// to 24 uses _10, and below 10 uses _1. For example, a combo of 30 picks
				// prefabParticle_20.
				if(iCurCombo >= 50)
					perfab = prefabParticle_30;
				else if(iCurCombo >= 25)
					perfab = prefabParticle_20;
				else if(iCurCombo >= 10)
					perfab = prefabParticle_10;
				else
					perfab = prefabParticle_1;

				particleObject = GameObject.Instantiate(perfab,(this.gameObject.transform.position),this.gameObject.transform.rotation) as GameObject;
				if(particleObject!=null)
				{
					particleObject.transform.parent = montherObj.transform;
					// Setting parent keeps world scale, so local scale is reset to one to take on
					// montherObj's scale.
					particleObject.transform.localScale = new Vector3(1,1,1);
					
				}
			}
			return particleObject;
		}
	
		GameObject CreateFlyStartPos()
		{
			GameObject startPos = null;
			
			if(montherObj != null)
			{
				startPos = new GameObject();
				if(startPos != null)
				{
					startPos.transform.parent = montherObj.transform;
					startPos.transform.localPosition =  new Vector3(0,0,0);	
					startPos.transform.localScale = new Vector3(1,1,1);
				}
			}
			return startPos;
		}
		
		
	}
}
