/*
 * Bobs this object's transform up and down once in a coroutine, easing its y toward four queued
 * heights in turn and then snapping back to the starting height; bShake keeps a second call from
 * starting an overlapping coroutine while one runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace EvvaRo
{
    public class ShakeCameranew : MonoBehaviour
    {
        private bool bShake;
        public float fShakeDamping = 60f;

        public void shakeCamera()
        {
            if (bShake) return;
            StartCoroutine(ShakeScreen());
        }

        IEnumerator ShakeScreen()
        {
            bShake = true;
            float positionY = transform.position.y;
            Queue<float> heightOffset = new Queue<float>();
            heightOffset.Enqueue(positionY - 0.03f);
            heightOffset.Enqueue(positionY + 0.05f);
            heightOffset.Enqueue(positionY - 0.05f);
            heightOffset.Enqueue(positionY);
            while (heightOffset.Count > 0)
            {
                float des = heightOffset.Dequeue();
                while (true)
                {
                    Vector3 curPos = transform.position;
                    // The factor is fShakeDamping times frame time, so at 60 and about 0.016 s per
                    // frame it is near 1 and each target is reached in a frame or two; Lerp clamps
                    // factors above 1 to the target.
                    float Y = Mathf.Lerp(curPos.y, des, fShakeDamping * Time.deltaTime);
                    curPos.y = Y;
                    transform.position = curPos;
                    yield return 0;
                    if (Mathf.Abs(Y - des) < 0.001f)
                        break;
                }
            }
            Vector3 curPos2 = transform.position;
            curPos2.y = positionY;
            transform.position = curPos2;

            bShake = false;
        }
    }
}
