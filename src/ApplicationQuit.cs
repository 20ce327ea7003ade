/*
 * On Android, Update checks each frame for Escape or Home and then calls OnApplicationQuit, which
 * asks the Android utility singleton to exit the game.
 */
using UnityEngine;
using JalreTia;
public class ApplicationQuit : MonoBehaviour {
	void Start () {
	
	}	
	// Update is called once per frame
	void Update () {
		if (Application.platform == RuntimePlatform.Android)
		{ 
	        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
	        {
	            OnApplicationQuit();
	        }
	    } 
	}

	void OnApplicationQuit() 
	{
		Jaltalia.SDK.BridavexAndroidUtils.getInstance().AYXExitGame();
	} 



}
