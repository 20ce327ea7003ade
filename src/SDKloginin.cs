/*
 * Button handlers that forward to BridavexAndroidUtils. One starts the SDK login. The other shows
 * a toast and then makes a fixed series of level, task, payment, purchase and role calls with
 * sample values, letting the tracking calls be tried from the UI.
 */
using UnityEngine;
using EvvaRo;
using Jaltalia.SDK;

public class SDKloginin : MonoBehaviour 
{
	private bool bAnysdkinit = false;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void BtnClick360Loginin()
	{
		BridavexAndroidUtils.getInstance().sdklogin();
	}

	public void BtnClick360tongji()
	{
		CxSingleton<WindowManager>.Instance.ShowToast ("360Tongji calling...");
		BridavexAndroidUtils.getInstance().startLevel("level:1");
		BridavexAndroidUtils.getInstance().finishLevel("level:1");
		// Each level and task is started, finished and failed in turn, with the same sample names.
		BridavexAndroidUtils.getInstance().failLevel("level:1", "sb");

		BridavexAndroidUtils.getInstance().startTask("第一关","主线");
		BridavexAndroidUtils.getInstance().finishTask("第一关");
		BridavexAndroidUtils.getInstance().failTask("第一关","主角死亡");
		
		BridavexAndroidUtils.getInstance().pay(10,1000,(int)0, "0", "10");
		BridavexAndroidUtils.getInstance().buy("",1,100);
		BridavexAndroidUtils.getInstance().role("测试");
	}

	void ANYSDKinit()
	{
	}

    private void UserExternalCall(string msg)
    {
	}
}
