/*
 * Keeps three NGUI scroll bars in step. scrollbar1 is the driver, scrollbar2 copies its value each
 * frame, and scrollbar3 gets the same value squeezed into the band between fOffset and 1 -
 * fOffset. A level number can be set on the driver at once or eased to over a given time, and
 * Update advances the ease before copying.
 */
using UnityEngine;
using EvvaRo;

namespace JalreTia
{
    public class UIScrollBarsCtl : MonoBehaviour 
    {
        public float fOffset = 0.2f;
        public UIScrollBar scrollbar1;
        public UIScrollBar scrollbar2;
        public UIScrollBar scrollbar3;
        private float fSize = 1.0f;

        private float fOldValue;
        private float fNewValue;
        private float fTotalTime;
        private float fDoneTime;
        private bool bNeedScroll;
        
        void Awake()
        {


        }

        // Use this for initialization
        void Start()
        {
            
            // With the default offset of 0.2 the band is 0.6 wide, so a driver value of 0 maps to
            // 0.2 and 1 maps to 0.8.
            fSize = 1.0f - fOffset * 2.0f;
        }

        // Update is called once per frame
        void Update()
        {
            // Advancing the ease first lets the two follower bars take this frame's driver value.
            UpdateScrollSmooth();
            if (scrollbar1 != null && scrollbar2 != null)
            {
                
                scrollbar2.value = scrollbar1.value;
                float value = fSize * scrollbar1.value;
                value += fOffset;
                scrollbar3.value = value;
            }
        }
        void UpdateScrollSmooth()
        {
            if (bNeedScroll && scrollbar1 != null)
            {
                if (fDoneTime < fTotalTime)
                {
                    fDoneTime += Time.deltaTime;
                    // Mathf.Lerp clamps its fraction, so the last frame cannot pass the target;
                    // the following frame then sets it exactly and ends the ease.
                    scrollbar1.value = Mathf.Lerp(fOldValue, fNewValue, fDoneTime / fTotalTime);
                }
                else
                {
                    scrollbar1.value = fNewValue;
                    bNeedScroll = false;
                }
            }
        }
        public void AdjustBarValue(int iLevel)
        {
            if (iLevel >= 0 && scrollbar1 != null)
            {
                // Level 0 gives 1.02, level 9 gives 0.93 and level 99 gives 0.03, so each level
                // moves the bar by 0.01. Negative levels are ignored.
                scrollbar1.value = 1.0f - (iLevel + 1.0f) / 100.0f + 0.03f;
            }
        }
        public void ChgBarValueSmooth(int iDesLevel,float fTime)
        {
            // A zero or negative duration jumps straight to the level, which also avoids dividing
            // by zero in the lerp, and stops a smooth scroll still running.
            if (fTime <= 0)
            {
                bNeedScroll = false;
                AdjustBarValue(iDesLevel);
                return;
            }
            if (iDesLevel >= 0 && scrollbar1 != null)
            {
                // Starting from the bar's current value means an ease begun mid-scroll continues
                // from where the bar is.
                fOldValue = scrollbar1.value;
                fNewValue = 1.0f - (iDesLevel + 1.0f) / 100.0f + 0.03f;
                fTotalTime = fTime;
                fDoneTime = 0.0f;
                bNeedScroll = true;
            }
        }
    }
}
