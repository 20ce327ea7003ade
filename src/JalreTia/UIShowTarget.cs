/*
 * Shows the level's goal banner at battle start. Start hides the classic, destroy-star and combo
 * panels and the shared target frame. StartShow activates the panel for the given pass type, plays
 * that panel's position and scale tweens when they are assigned, and shows the blackboard. It then
 * activates the shared target frame and plays its tweens. The tween and target fields are hidden
 * in the inspector and are set outside this class.
 */
using UnityEngine;
using Jaltalia.Common;
using BCConfig;
using MelsaNo;
using EvvaRo;
using JalreTia;

namespace JalreTia
{
    public class UIShowTarget : MonoBehaviour
    {   
        public GameObject objClassics = null;
        public GameObject objDestroyStar = null;
        public GameObject objCombo = null;
        public GameObject objRank = null;

        [HideInInspector]
        public GameObject objTarget = null;
        [HideInInspector]
        public GameObject objTargetBlackboard = null;

        [HideInInspector]
        public TweenPosition tween_classics_pos = null;
        [HideInInspector]
        public TweenScale tween_classics_scale = null;
        [HideInInspector]
        public TweenPosition tween_destroystar_pos = null;
        [HideInInspector]
        public TweenScale tween_destroystar_scale = null;
        [HideInInspector]
        public TweenPosition tween_combo_pos = null;
        [HideInInspector]
        public TweenScale tween_combo_scale = null;
        [HideInInspector]
        public TweenPosition tween_target_pos = null;
        [HideInInspector]
        public TweenScale tween_target_scale = null;

        private EBattleScenePassType scenetype = EBattleScenePassType.BSPT_Classics;

        // Use this for initialization
        void Start()
        {
            // objRank is not hidden here, so its starting state comes from the scene.
            NGUITools.SetActive(objClassics, false);
            NGUITools.SetActive(objDestroyStar, false);
            NGUITools.SetActive(objCombo, false);

            NGUITools.SetActive(objTarget, false);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void StartShow(EBattleScenePassType passtype)
        {
            // Stored only to select the branch below.
            scenetype = passtype;

            switch (scenetype)
            {
                case EBattleScenePassType.BSPT_Classics:
                    {
                        NGUITools.SetActive(objClassics, true);
                        if (tween_classics_pos != null)
                        {
                            tween_classics_pos.PlayForward();
                        }
                        if (tween_classics_scale != null)
                        {
                            tween_classics_scale.PlayForward();
                        }

                        ShowTargetBlackBoard();
                    }
                    break;
                case EBattleScenePassType.BSPT_Destroystars:
                    {
                        NGUITools.SetActive(objDestroyStar, true);
                        if (tween_destroystar_pos != null)
                        {
                            tween_destroystar_pos.PlayForward();
                        }
                        if (tween_destroystar_scale != null)
                        {
                            tween_destroystar_scale.PlayForward();
                        }

                        ShowTargetBlackBoard();
                    }
                    break;
                case EBattleScenePassType.BSPT_Combo:
                    {
                        NGUITools.SetActive(objCombo, true);
                        if (tween_combo_pos != null)
                        {
                            tween_combo_pos.PlayForward();
                        }
                        if (tween_combo_scale != null)
                        {
                            tween_combo_scale.PlayForward();
                        }

                        ShowTargetBlackBoard();
                    }
                    break;
                // The rank panel is only activated; it has no tweens of its own.
                case EBattleScenePassType.BSPT_Rank:
                    {
                        NGUITools.SetActive(objRank, true);

                        ShowTargetBlackBoard();
                    }
                    break;
            }

            // The shared target frame opens for every pass type, including one with no case above.
            NGUITools.SetActive(objTarget, true);
            if (tween_target_pos != null)
            {
                tween_target_pos.PlayForward();
            }
            if (tween_target_scale != null)
            {
                tween_target_scale.PlayForward();
            }
        }
    
        private void ShowTargetBlackBoard()
        {
            if (objTargetBlackboard != null)
            {
                NGUITools.SetActive(objTargetBlackboard, true);
            }
        
        }
    }
}
