/*
 * Both static methods test whether the app runs outside the macOS editor, then do nothing either
 * way.
 */
using UnityEngine;

public class SpotSDK
{
    public static void InitSpot()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
        }
    }

    public static void ShowSpot()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
        }
    }
}
