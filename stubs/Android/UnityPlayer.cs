// Stand-in for the Java classes com.unity3d.player.UnityPlayer and its activity: the ad spot logs.
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static AndroidJavaObject currentActivity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
	}

	public class UnityPlayerActivity
	{
		public void showSpot()
		{
			Debug.Log("UnityPlayerActivity.showSpot");
		}
	}
}
