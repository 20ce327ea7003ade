/*
 * On Start, schedules one one-shot task per needPlayParticle entry that plays its particleType
 * sound effect through StaticSoundMgr after fTimeDelay seconds. The delays run on scaled time, so
 * they pause while Time.timeScale is 0.
 */
using UnityEngine;
using EvvaRo;
using MelsaNo;

namespace JalreTia
{
    public class UIViewSoundCtrl : MonoBehaviour
    {
        public UIViewSoundCtrlHelper[] needPlayParticle;

        private void Start()
        {
            foreach (UIViewSoundCtrlHelper helper in needPlayParticle)
            {
                EvvaRo.Task taskEnd = new EvvaRo.Task(delegate(UnityEngine.Object obj, int nLoop)
                {
                    EvvaRo.SingletonMono<EvvaRo.StaticSoundMgr>.Instance.PlaySoundEffect(helper.particleType);
                });
                // Mute is checked when the task fires, not when it is scheduled, so a sound queued
                // before muting is skipped.
                taskEnd.fCurTime = taskEnd.fTimeInterval = helper.fTimeDelay;
                SingletonMono<TaskExecutor>.Instance.ScheduleTask(taskEnd);
            }
        }

        void Update()
        {

        }
    }
   
    [System.Serializable]
    public class UIViewSoundCtrlHelper
    {
        public ESoundType particleType;
        public float fTimeDelay;
    }
}
