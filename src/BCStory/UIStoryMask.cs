/*
 * Fades the mask sprite to fully opaque or fully transparent over one second through NGUI's
 * TweenAlpha.Begin, for StoryCtrl's slide changes.
 */
using UnityEngine;

namespace BCStory
{
    public class UIStoryMask : MonoBehaviour
    {
        public TweenAlpha alpha;
        public UISprite spritemask;
        void Start()
        {

        }
        void Update()
        {

        }

        public void Change2Black()
        {
            TweenAlpha.Begin(spritemask.gameObject, 1f, 1f);
        }

        public void Change2White()
        {
            TweenAlpha.Begin(spritemask.gameObject, 1f, 0f);
        }
    }
}
