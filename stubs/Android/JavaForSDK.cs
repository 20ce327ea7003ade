// Stand-in for the Java class com.bridavex.android.utils.JavaForSDK: analytics calls log, pay answers unpaid unless a test set bNextPayPaid.
using UnityEngine;

namespace com.bridavex.android.utils
{
	public class JavaForSDK
	{
		/// <summary>
		/// Set by a test only: the next AYXEGamePay answers paid, then it goes back to unpaid.
		/// </summary>
		public static bool bNextPayPaid = false;

		private static string strGameObject = string.Empty;
		private static string strPayMethod = string.Empty;

		public static void sdklogin()
		{
			Debug.Log("JavaForSDK.sdklogin");
		}

		public static void startLevel(string level)
		{
			Debug.Log("JavaForSDK.startLevel " + level);
		}

		public static void finishLevel(string level)
		{
			Debug.Log("JavaForSDK.finishLevel " + level);
		}

		public static void failLevel(string level, string reason)
		{
			Debug.Log("JavaForSDK.failLevel " + level + " " + reason);
		}

		public static void startTask(string task, string type)
		{
			Debug.Log("JavaForSDK.startTask " + task + " " + type);
		}

		public static void finishTask(string task)
		{
			Debug.Log("JavaForSDK.finishTask " + task);
		}

		public static void failTask(string task, string reason)
		{
			Debug.Log("JavaForSDK.failTask " + task + " " + reason);
		}

		public static void pay(int cash, int coin, int source, string level, string rank)
		{
			Debug.Log("JavaForSDK.pay " + cash + " " + coin + " " + source + " " + level + " " + rank);
		}

		public static void pay(int cash, int number, string props, int source, string level, string rank)
		{
			Debug.Log("JavaForSDK.pay " + cash + " " + number + " " + props + " " + source + " " + level + " " + rank);
		}

		public static void buy(string name, int number, int coin)
		{
			Debug.Log("JavaForSDK.buy " + name + " " + number + " " + coin);
		}

		public static void player(string id, int age, int gender, string source, string rank, string server, string comment)
		{
			Debug.Log("JavaForSDK.player " + id + " " + age + " " + gender + " " + source + " " + rank + " " + server + " " + comment);
		}

		public static void role(string role)
		{
			Debug.Log("JavaForSDK.role " + role);
		}

		public static void setGameObject(string gameObject, string method)
		{
			strGameObject = gameObject;
			strPayMethod = method;
		}

		/// <summary>
		/// Billing: answers through the registered object and method. detail_code 1 is paid.
		/// </summary>
		public static void AYXEGamePay(string tools_alias, string order_id, string charge_point, string price)
		{
			bool bPaid = bNextPayPaid;
			bNextPayPaid = false;
			Debug.Log("JavaForSDK.AYXEGamePay " + tools_alias + " " + order_id + " " + charge_point + " " + price + (bPaid ? " paid" : " unpaid"));
			string result = "&detail_code=" + (bPaid ? "1" : "2") + "&type=" + tools_alias + "&order_id=" + order_id
				+ "&charge_point=" + charge_point + "&price=" + price + "&message=" + (bPaid ? "paid" : "unpaid") + "&other=";
			UnityPlayerBridge.UnitySendMessage(strGameObject, strPayMethod, result);
		}

		public static void AYXMoreGame()
		{
			Debug.Log("JavaForSDK.AYXMoreGame");
		}

		/// <summary>
		/// The exit dialog: the user cancels it, the game goes on.
		/// </summary>
		public static void AYXExitGame()
		{
			Debug.Log("JavaForSDK.AYXExitGame: exit dialog cancelled");
		}
	}
}
