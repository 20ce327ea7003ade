/*
 * Shakes a camera for a short fixed time by moving its viewport rectangle, started through a
 * static flag that any code can set with shakeCamera. Update counts the shake down from
 * SHAKETOTALTIME. When the time runs out, it restores the full-screen rect, clears the flag and
 * resets the timers for the next shake.
 */
using UnityEngine;

namespace EvvaRo
{
    public class ShakeCamera : MonoBehaviour
    {
        private const float SHAKETOTALTIME = 0.1f; //抖动持续总时间

        float shakeTime;
        float frameTime;
        public Camera cam;
        float fps = 20;
        float shakeDelta = 0.005f;
        /// <summary>
        /// Shared by every instance, so one call to shakeCamera starts the shake on all of them.
        /// </summary>
        public static bool isshakeCamera = false;

        // Use this for initialization
        void Start()
        {
            shakeTime = SHAKETOTALTIME;
            fps = 20;
            frameTime = 0.03f;
            shakeDelta = 0.005f;
        }

        //这个函数写屏幕抖动的方式
        void Update()
        {
            // A shake this camera has begun runs to its end even when another instance has
            // already cleared the shared flag.
            if (isshakeCamera || shakeTime < SHAKETOTALTIME)
            {
                if (shakeTime > 0)
                {
                    shakeTime -= Time.deltaTime;
                    if (shakeTime <= 0)
                    {
                        cam.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
                        isshakeCamera = false;
                        shakeTime = SHAKETOTALTIME;
                        fps = 20;
                        frameTime = 0.03f;
                        shakeDelta = 0.005f;
                    }
                    else
                    {
                        frameTime += Time.deltaTime;

                        // With fps at 20 the threshold is 0.05 s; since frameTime starts at 0.03,
                        // the first offset lands after about 0.02 s of shake.
                        if (frameTime > (1.0 / fps))
                        {
                            frameTime = 0;
                            cam.rect = new Rect(shakeDelta * 1.0f, shakeDelta * 1.0f, 1f, 1f);
                        }
                    }
                }
            }

        }

        public static void shakeCamera()
        {
            isshakeCamera = true;
        }
    }
}
