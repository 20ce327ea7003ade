/*
 * Each frame, places a particle and a start marker over the main-page cell whose index is
 * iCellIndex. The MainPageControl is found by the 'MainPage' tag on demand. The cell's world
 * position is taken to screen space with the main camera, then to world space with the UI camera.
 * The move runs again only after the index changes.
 */
using UnityEngine;
using EvvaRo;
using MelsaNo;
using JalreTia;
using Jaltalia.SDK;
using Jaltalia.Common;

public class quxian : MonoBehaviour 
{
	MainPageControl mainpage;

	public Transform objStart;
	public Transform objEnd;
	public GameObject objParticle;

	public int iCellIndex = 0;
	
	Vector3 startPosition = Vector3.zero;

	/// <summary>
	/// 999 differs from any index set so far, so the first frame with a page found moves the
	/// objects.
	/// </summary>
	int iOld = 999;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		MoveFun1 ();
	}

	void MoveFun1()
	{
		if (mainpage == null)
		{
			GameObject mp = GameObject.FindGameObjectWithTag("MainPage");
			if (mp != null)
				mainpage = mp.GetComponent<MainPageControl>();
		}

		if(iOld != iCellIndex && mainpage != null)
		{
			Transform posTransform = mainpage.GetCellPosByIndex( iCellIndex );
			if(null != objStart)
			{
				// iOld is updated only when objStart is set, so the move is retried each frame
				// until it exists.
				iOld = iCellIndex;

				Vector3 screenPos = Camera.main.WorldToScreenPoint(posTransform.transform.position);
				// Depth is dropped so that only the screen x and y carry over to the UI camera.
				screenPos.z = 0;
				Vector3 objWPos = UICamera.currentCamera.ScreenToWorldPoint (screenPos);

				objParticle.transform.position =  objWPos;
				objStart.position = objWPos;
				
				startPosition = objParticle.transform.localPosition;
			}
		}
	}
}
