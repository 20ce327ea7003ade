/*
 * Shows one on-screen button that sends a fixed diamond request and maps the third-party prop code
 * to a local prop type. When the code maps, it marks the first-charge tag for that type and
 * refreshes the diamond mall window if that window is open.
 */
using UnityEngine;
using EvvaRo;
using MelsaNo;
using JalreTia;

public class test0604 : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnGUI()
	{
		if(GUI.Button(new Rect(100, 100, 100, 50), "fasdfa"))
		{
			Test1();
		}
	}

	private void Test1()
	{
		SingletonMono<BCNet.BCGameHttp>.Instance.RequestSubdiamond(4, "2", "10030521433402004694");

		EGamePropType type = PublicFunction.ThirdPropType2LocalPropType("04");
		if(type != EGamePropType.Prop_null)
		{	
			CxSingleton<JalreTia.PlayerInfo>.Instance.ChangeFirstChargeTag(type);

			RefreshRMBPay(type);
		}
	}

	private void RefreshRMBPay(EGamePropType type)
	{
		Window win = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.MallGotDiamonld);
		if(win != null)
		{
			UIDiamonld uiDiamond = win.gameObject.GetComponent<UIDiamonld>();
			if(uiDiamond != null)
			{
				uiDiamond.RefreshInfoByType(type);
			}
		}
	}
}
