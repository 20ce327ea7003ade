/*
 * Holds a MonoBehaviour whose ShareSDKCall opens the share menu with fixed sample content and
 * passes ShareResultHandler to print the outcome. The two other handlers follow the same pattern
 * for authorization and token results: success prints a message or the JSON-encoded table, failure
 * prints error_code and error_msg from the error table, and cancellation prints a notice.
 */
using cn.sharesdk.unity3d;
using System;
using System.Collections;
using UnityEngine;

public class nguicall : MonoBehaviour
{
    /// <summary>
    /// A state matching none of the three branches prints nothing.
    /// </summary>
    private void AuthResultHandler(ResponseState state, PlatformType type, Hashtable error)
    {
        if (state == ResponseState.Success)
        {
            print("success !");
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    private void GetTokenResultHandler(ResponseState state, PlatformType type, Hashtable credential, Hashtable error)
    {
        if (state == ResponseState.Success)
        {
            print("share result :");
            // MiniJSON serializes the whole credential table to one JSON string for the log.
            print(MiniJSON.jsonEncode(credential));
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    /// <summary>
    /// On success the share info table is logged as JSON.
    /// </summary>
    private void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        if (state == ResponseState.Success)
        {
            print("share result :");
            print(MiniJSON.jsonEncode(shareInfo));
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// The Hashtable carries the share fields under string keys; all values are fixed samples, with
    /// type passed as a string rather than a number.
    /// </summary>
    public void ShareSDKCall()
    {
        Hashtable content = new Hashtable();
        content["content"] = "this is a test string.";
        content["image"] = "http://img.baidu.com/img/image/zhenrenmeinv0207.jpg";
        content["title"] = "test title";
        content["description"] = "test description";
        content["url"] = "http://203.0.113.10/";
        content["type"] = Convert.ToString(2);
        content["siteUrl"] = "http://203.0.113.10/";
        content["site"] = "ShareSDK";
        content["musicUrl"] = "http://mp3.mwap8.com/destdir/Music/2009/20090601/ZuiXuanMinZuFeng20090601119.mp3";
        content["disableSSOWhenAuthorize"] = false;
        content["shareTheme"] = "classic";
        // Wrapping the private method in a ShareResultEvent delegate lets the SDK call it back
        // with the result.
        ShareResultEvent shareResultHandler = new ShareResultEvent(this.ShareResultHandler);
        ShareSDK.showShareMenu(null, content, 100, 100, MenuArrowDirection.Up, shareResultHandler);
    }

    private void Update()
    {
    }
}
