// Stand-in for the Java class com.ehoo.PayInterface: the pay SDK's init logs (the game makes no pay call through it).
using UnityEngine;

namespace com.ehoo
{
	public class PayInterface
	{
		public static void initPaySDK(AndroidJavaObject activity, string initstr)
		{
			Debug.Log("PayInterface.initPaySDK " + initstr);
		}
	}
}
