/*
 * Positions a toast so it stacks below the previous toast that is still alive. The static
 * lastInstance points at the newest toast: Start offsets this toast's image and its TweenPosition
 * from it, and OnDestroy clears it only if no newer toast has replaced it. onFinish closes the
 * owning Window.
 */
using UnityEngine;

namespace EvvaRo
{
    public class Toast : MonoBehaviour
    {
        public UILabel label;
        public UISprite image;
        public Window window;

        void Start()
        {
            if (lastInstance != null)
            {
                // One image height below the previous toast's image: a previous y of 0 and a
                // height of 60 give -60, and the image and both tween ends move down by that
                // amount. When the result is 0 or above, the toast keeps its own position.
                float height = lastInstance.image.transform.localPosition.y - image.height * 1f;
                if (height < 0)
                {
                    Vector3 newPos = image.transform.localPosition;
                    newPos.y = height;
                    image.transform.localPosition = newPos;

                    TweenPosition tween = image.GetComponent<TweenPosition>();
                    tween.from = newPos;
                    tween.to.y += newPos.y;
                }
            }

            lastInstance = this;
        }

        void OnDestroy()
        {
            if (lastInstance == this)
                lastInstance = null;
        }

        private static Toast lastInstance = null;

        // Update is called once per frame
        void Update()
        {

        }

        public void onFinish()
        {
            window.Close();
        }
    }
}
