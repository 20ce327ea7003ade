/*
 * Handles the end of the battle-start countdown. RefreshInfo must supply the page and audio
 * controls before the tween ends, or TweenEndCallBack does nothing. The game then starts at once,
 * or one second after the warm-place prop is shown if that prop was used. Either way the game
 * state becomes playing, props are decreased and the battle audio starts.
 */
using UnityEngine;
using Jaltalia.Common;
using BCConfig;
using MelsaNo;
using EvvaRo;
using JalreTia;

namespace JalreTia
{
    public class UIShowTime : MonoBehaviour
    {
        private MainPageControl ctrl = null;
        private BattleAudioControl audioctrl = null;

        // Use this for initialization
        void Start()
        {
            SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_battle_start);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void RefreshInfo(MainPageControl pagectrl,BattleAudioControl audio)
        {
            ctrl = pagectrl;
            audioctrl = audio;
        }

        public void TweenEndCallBack()
        {
            if (ctrl != null)
            {
                //检测是否使用位置膨胀道具
                if (BattleMgr.Instance.IfUsedPropByType(EGamePropType.Prop_warmplace))
                {
                    ctrl.ShowUseProp(EGamePropType.Prop_warmplace);

                    // Starts the game after the prop display, with the same steps as the other
                    // branch, through StartGame.
                    Invoke("StartGame", 1.0f);
                }
                else
                {
                    ctrl.StartGame();
                    BattleMgr.Instance.SetGameState(EGameState.EGameState_playing);
                    BattleMgr.Instance.DecreasePlayerProp();
                    if (audioctrl != null)
                    {
                        audioctrl.PlayAudio();
                    }
                }
            }
        }

        private void StartGame()
        {
            if (ctrl != null)
            {
                ctrl.StartGame();
                BattleMgr.Instance.SetGameState(EGameState.EGameState_playing);
                BattleMgr.Instance.DecreasePlayerProp();
                if (audioctrl != null)
                {
                    audioctrl.PlayAudio();
                }
            }
        }
    }
}
