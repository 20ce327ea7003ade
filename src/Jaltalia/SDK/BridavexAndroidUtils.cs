/*
 * Wraps one Java class reached through Unity's AndroidJavaClass. Each method forwards to the
 * static Java method of the same name, passing its arguments in order. getInstance lazily creates
 * the single shared instance, which holds the Java class handle. Most methods report level, task,
 * purchase and player analytics, while AiYouXiPay, AYXMoreGame and AYXExitGame drive the payment
 * SDK screens used by AYXduandai.
 */
using UnityEngine;

namespace Jaltalia.SDK
{
    public class BridavexAndroidUtils
    {
        private static BridavexAndroidUtils instance = null;
        /// <summary>
        /// The Java class handle is created along with the instance, so through getInstance it is
        /// created only once.
        /// </summary>
        AndroidJavaClass ssdk = new AndroidJavaClass("com.bridavex.android.utils.JavaForSDK");

        /// <summary>
        /// The constructor is private, so getInstance is the only way to obtain an instance.
        /// </summary>
        private BridavexAndroidUtils() { }
        public static BridavexAndroidUtils getInstance()
        {
            // The instance is created on the first call, and every later call returns that same
            // object.
            if (instance == null)
            {
                instance = new BridavexAndroidUtils();
            }
            return instance;
        }

        /// <summary>
        /// 游戏登录认证
        /// </summary>
        public void sdklogin()
        {
            ssdk.CallStatic("sdklogin");
        }

        /// <summary>
        /// 游戏过关统计开始
        /// </summary>
        public void startLevel(string level)
        {
            ssdk.CallStatic("startLevel", level);
        }

        /// <summary>
        /// 游戏过关统计结束
        /// </summary>
        public void finishLevel(string level)
        {
            ssdk.CallStatic("finishLevel", level);
            
        }

        /// <summary>
        /// 游戏过关统计结束(失败的情况)
        /// </summary>
        public void failLevel(string level, string reason)
        {
            ssdk.CallStatic("failLevel", level, reason);
        }

        /// <summary>
        /// 游戏任务统计开始
        /// </summary>
        public void startTask(string task, string type)
        {
            ssdk.CallStatic("startTask", task, type);
        }

        /// <summary>
        /// 游戏任务统计结束
        /// </summary>
        public void finishTask(string task)
        {
            ssdk.CallStatic("finishTask", task);
        }

        /// <summary>
        /// 游戏任务统计结束（失败的情况）
        /// </summary>
        public void failTask(string task, string reason)
        {
            ssdk.CallStatic("failTask", task, reason);
        }

        /// <summary>
        /// 游戏充值统计
        /// </summary>
        public void pay(int cash, int coin, int source, string level, string rank)
        {
            // The Java side receives five arguments here and six in the overload below, and the
            // argument count selects which Java method runs.
            ssdk.CallStatic("pay", cash, coin, source, level, rank);
        }

        /// <summary>
        /// 游戏充值统计
        /// </summary>
        public void pay(int cash, int number, string props, int source, string level, string rank)
        {
            ssdk.CallStatic("pay", cash, number, props, source, level, rank);
        }

        /// <summary>
        /// 游戏购买统计
        /// </summary>
        public void buy(string name, int number, int coin)
        {
            ssdk.CallStatic("buy", name, number, coin);
        }

        /// <summary>
        /// 初始化时添加玩家属性
        /// </summary>
        public void player(string id, int age, int gender, string source, string rank, string server, string comment)
        {
            ssdk.CallStatic("player", id, age, gender, source, rank, server, comment);
        }

        /// <summary>
        /// 更新玩家属性
        /// </summary>
        public void role(string role)
        {
            ssdk.CallStatic("role", role);
        }

        /// <summary>
        /// 爱游戏支付
        /// </summary>
        /// <param name="tools_alias">计费点代码，计费点列表页获取（多个计费点用逗号“,”分隔）</param>
        /// <param name="order_id"> 支付流水号，需唯一</param>
        /// <param name="charge_point">编号，需和代码配合</param>
        /// <param name="price">金额，标价，单位为元（人民币），和代码配合</param>
        public void AiYouXiPay(string tools_alias, string order_id, string charge_point, string price)
        {
            // An empty alias means no Java calls are made, so no payment starts and no result
            // comes back.
            if (tools_alias.Length > 0)
            {
                // This is sent before AYXEGamePay on every payment. The names match the scene
                // object Main Camera and the PayResult handler in AYXduandai.
                ssdk.CallStatic("setGameObject", "Main Camera", "PayResult");
                ssdk.CallStatic("AYXEGamePay", tools_alias, order_id, charge_point, price);
            }
            else
            {
                Debug.LogError("AYX pay alias can't empty!");
            }
            
        }
        
        /// <summary>
        /// 爱游戏更多游戏
        /// </summary>
        public void AYXMoreGame()
        {
            ssdk.CallStatic("AYXMoreGame");
        }
        
        public void AYXExitGame()
        {
            ssdk.CallStatic("AYXExitGame");
        }
    }
}
