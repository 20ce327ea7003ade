/*
 * On Start, plays the time-up particle at the main page's effect anchor and parents it there, then
 * plays the time-up sound. The sound plays even when no tagged main page is found.
 */
using UnityEngine;
using Jaltalia.Common;
using BCConfig;
using MelsaNo;
using EvvaRo;
using JalreTia;

namespace JalreTia
{
    public class UITimeUp : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        { 
            //爆炸特效
            GameObject objpage = GameObject.FindGameObjectWithTag("MainPage");
            if (objpage != null)
            {
                MainPageControl pageCtrl = objpage.GetComponent<MainPageControl>();
                if (pageCtrl != null)
                { 
                    Transform objeffPos = pageCtrl.GetEffectPosTimeUp();
                    GameObject objeff = SingletonMono<StaticParticleMgr>.Instance.PlayParticle(EParticleType.EParticle_timeup,objeffPos.position);
                    // Parenting makes the effect follow the anchor afterwards.
                    objeff.transform.parent = objeffPos;
                }
            }
            //程序爆炸音效
            SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_battle_timeup);
        
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
