/*
 * Forwards taps to board cells. While the battle manager reports a playing or guiding state, each
 * newly begun touch is raycast into the 2D scene from the main camera. Any hit object that carries
 * a CellControl gets OnTouchClick. MousePick does the same for a released left mouse button.
 */
using UnityEngine;
using EvvaRo;
using MelsaNo;


namespace JalreTia{
	public class TouchControl : MonoBehaviour
	{
		public TouchControl()
		{
		}
		
	
		void Start ()
		{
			
		}
		
		
		void Update()
		{
			
			if(	EvvaRo.CxSingleton<BattleMgr>.Instance.GetGameState() == MelsaNo.EGameState.EGameState_playing ||  	
				EvvaRo.CxSingleton<BattleMgr>.Instance.GetGameState() == MelsaNo.EGameState.EGameState_guiding	)
			{
				TouchClick();
			}
		}
		
		void MousePick()
		{
			if (Input.GetMouseButtonUp(0))
	        {
	           Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);      
	           RaycastHit2D hit = Physics2D.GetRayIntersection(ray);     
	           if (hit.transform != null &&hit.transform.gameObject != null)      
	           {
	           		CellControl script = hit.transform.gameObject.GetComponent<CellControl>();
	          		if(script != null)
	          		{
	          			script.OnTouchClick();
	          		}
	           }
	        }
		}
		
		void TouchClick()
		{
			// Every touch is checked, so several fingers that start in the same frame can each hit
			// a cell.
			for(int i = 0; i < Input.touchCount; i ++)
	        {
	            // Only the Began phase counts, so a finger that is held or moving fires once per
	            // press.
	            if(Input.GetTouch(i).phase == TouchPhase.Began)
	            {
	                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);      
	                RaycastHit2D hit = Physics2D.GetRayIntersection(ray);     
	                if(hit.transform == null)
	                {
	                	continue;
	                }
	                Debug.Log(hit.transform.name);
	                CellControl script = hit.transform.gameObject.GetComponent<CellControl>();     
	                if(script != null)
	                {
	               		script.OnTouchClick();
	                }
	            }
	        }
		}
		
	}
}
