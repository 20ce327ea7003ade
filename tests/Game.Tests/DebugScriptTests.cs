/*
 * Starts the fight scene with the game pointed at an address on this machine, then serves two
 * downloads from a local HttpListener that answers each with the same three bytes. The debug and
 * effect components go on one inactive object, so their fields can be set before SetActive starts
 * them. After the listener stops, a second download must leave the stored model at three bytes,
 * and the private local-load coroutine, called by reflection, must bring the model into the scene.
 */
using System.IO;
using System.Net;
using UnityEngine;
using Xunit;
using EvvaRo;
using JalreTia;
using MelsaNo;
using Example;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Game.Tests
{
    public class DebugScriptTests
    {
        /// <summary>J16: the debug scripts and small effects run in the fight scene without an error; the two downloads go to their address setting, on this machine; a failed download keeps the stored model, which the local-load button loads.</summary>
        [Fact]
        public void DebugScriptsAndEffectsRun()
        {
            GameRun.StartOnTheMap("http://127.0.0.1:9/");
            GameRun.Wait(1.5f);
            CxSingleton<BattleMgr>.Instance.iCurChaLevel = 0;
            CxSingleton<GameSceneMgr>.Instance.LoadScreen(ESceneType.ESceneType_Fight);
            GameRun.Wait(0.2f);
            SingletonMono<BCNet.BCGameHttp>.Instance.strSession = "0123456789abcdef";
            Assert.StartsWith("http://127.0.0.1:", SingletonMono<StaticAssetBundleMgr>.Instance.strAssetUrl);

            HttpListener listener = new HttpListener();
            // A random port between 20000 and 40000 avoids clashing with the game's own address
            // setting.
            string url = "http://127.0.0.1:" + new System.Random().Next(20000, 40000) + "/";
            listener.Prefixes.Add(url);
            listener.Start();
            System.Threading.Tasks.Task.Run(() =>
            {
                // The listener answers exactly two requests, one for the model and one for the
                // bundle; later requests get no reply.
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext ctx = listener.GetContext();
                    ctx.Response.OutputStream.Write(new byte[] { 1, 2, 3 }, 0, 3);
                    ctx.Response.Close();
                }
            });
            GameObject go = new GameObject("Debug");
            // The object stays inactive so the settings below are in place before the components
            // start.
            go.SetActive(false);
            testsavefile save = go.AddComponent<testsavefile>();
            Assert.StartsWith("http://127.0.0.1:", save.strAssetUrl);
            save.strAssetUrl = url;
            go.AddComponent<test0602>();
            go.AddComponent<test0604>();
            go.AddComponent<SDKloginin>();
            go.AddComponent<nguicall>();
            go.AddComponent<InputTouchParticle>();
            RotateXYZ rotate = go.AddComponent<RotateXYZ>();
            rotate.ZSpeed = 90;
            quxian curve = go.AddComponent<quxian>();
            curve.objStart = new GameObject("Start").transform;
            curve.objParticle = new GameObject("Particle");
            curve.iCellIndex = 5;
            UISprite cloud = new GameObject("Cloud").AddComponent<UISprite>();
            cloud.transform.parent = go.transform;
            go.AddComponent<UICloud>();
            go.SetActive(true);
            GameRun.Wait(0.5f);
            go.SendMessage("PayResult", "&detail_code=8888&type=2&order_id=112233&charge_point=01&price=1.0&message=ok&hiden=false");
            go.SendMessage("BtnClick360Loginin");
            go.SendMessage("BtnClick360tongji");
            go.SendMessage("ShareSDKCall");
            GameRun.Do("tap 320 568", "tap 100 200");
            ShakeCameranew shake = Camera.main.GetComponent<ShakeCameranew>();
            float y = shake.transform.position.y;
            shake.shakeCamera();
            // Shaking moves the camera down by 0.03, and after half a second it is back at its
            // starting height.
            Assert.Equal(y - 0.03f, shake.transform.position.y, 4);
            GameRun.Wait(0.5f);
            Assert.Equal(y, shake.transform.position.y);

            string model = Path.Combine(Application.persistentDataPath, testsavefile.strModelName_normal);
            // A length of 3 shows that the file came from the listener's reply.
            Assert.True(GameRun.WaitFor(() => File.Exists(model) && new FileInfo(model).Length == 3, 3f));
            StaticAssetBundleMgr bundles = SingletonMono<StaticAssetBundleMgr>.Instance;
            bundles.strAssetUrl = url;
            bundles.items = new[] { new AssetBundleHelper { type = EAssetBundleType.AB_UIPrefab, filename = "ui.assetbundle" } };
            bundles.InitAsset();
            string bundle = Path.Combine(Application.persistentDataPath, "ui.assetbundle");
            Assert.True(GameRun.WaitFor(() => File.Exists(bundle) && new FileInfo(bundle).Length == 3, 3f));
            listener.Stop();
            save = new GameObject("Debug2").AddComponent<testsavefile>();
            save.strAssetUrl = url;
            GameRun.Wait(0.1f);
            // The real-time sleep gives the download, which no longer gets a reply, time to fail.
            System.Threading.Thread.Sleep(500);
            GameRun.Wait(0.2f);
            Assert.Equal(3, new FileInfo(model).Length);
            // The coroutine is private, so it is found by reflection and started on the component.
            save.StartCoroutine((System.Collections.IEnumerator)typeof(testsavefile).GetMethod("LoadModelFromLocal", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(save, new object[] { Application.persistentDataPath, testsavefile.strModelName_normal }));
            Assert.True(GameRun.WaitFor(() => GameObject.Find(testsavefile.strModelName_normal + "(Clone)") != null, 3f));
            Assert.NotEqual(0f, rotate.transform.localEulerAngles.z);
            // 1136/640 is 1.775, and (1.775 − 1.333) × 360 ≈ 159.1, which truncates to 159.
            Assert.Equal((int)((1136f / 640f - 1.333) * 360), cloud.topAnchor.absolute);
            Assert.Equal(curve.objStart.position, curve.objParticle.transform.position);
            Assert.Empty(GameRun.Errors());
        }
    }
}
