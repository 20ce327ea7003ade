using UnityEngine;

namespace JalreTia
{
    /// <summary>
    /// The tip bubble shown while a reward is held; it sets the given text.
    /// </summary>
    public class UIRewardItem : MonoBehaviour
    {
        public UILabel lableContext;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void RefreshInfo(string strTip)
        {
            if (lableContext != null)
            {
                lableContext.text = strTip;
            }
        }
    }
}
