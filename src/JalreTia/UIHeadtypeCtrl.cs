/*
 * Shows the avatar for the player's current head type by activating one of three sprites and
 * hiding the other two. It runs in Awake and again whenever RefreshInfo is called.
 */
using EvvaRo;
using UnityEngine;
using Jaltalia.SDK;

namespace JalreTia
{
    public class UIHeadtypeCtrl : MonoBehaviour
    {
        public UISprite spritetuzi;
        public UISprite spritelu;
        public UISprite spriteciwei;

        private MelsaNo.EHeadType headtype;

        // Use this for initialization
        void Awake()
        {
            // Running in Awake sets the avatar before Start and the first rendered frame.
            RefreshInfo();
        }

        // Use this for initialization
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void RefreshInfo()
        {
            switch (CxSingleton<PlayerInfo>.Instance.GetHeadType())
            {
                // For the null type and unknown types, the sprites keep whatever active state they
                // already had.
                case MelsaNo.EHeadType.EHeadType_null:
                    break;
                case MelsaNo.EHeadType.EHeadType_tuzi:
                    NGUITools.SetActive(spritetuzi.gameObject, true);
                    NGUITools.SetActive(spritelu.gameObject, false);
                    NGUITools.SetActive(spriteciwei.gameObject, false);
                    break;
                case MelsaNo.EHeadType.EHeadType_lu:
                    NGUITools.SetActive(spritetuzi.gameObject, false);
                    NGUITools.SetActive(spritelu.gameObject, true);
                    NGUITools.SetActive(spriteciwei.gameObject, false);
                    break;
                case MelsaNo.EHeadType.EHeadType_ciwei:
                    NGUITools.SetActive(spritetuzi.gameObject, false);
                    NGUITools.SetActive(spritelu.gameObject, false);
                    NGUITools.SetActive(spriteciwei.gameObject, true);
                    break;
                default:
                    break;
            }
        }

    }
}
