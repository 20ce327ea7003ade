/*
 * On Start, schedules one delayed one-shot task per needPlayParticle entry. After fTimeDelay
 * seconds, each task asks StaticParticleMgr to play that particle under transPos. The tasks belong
 * to TaskExecutor, so destroying this component does not cancel them.
 */
using UnityEngine;
using EvvaRo;
using MelsaNo;

namespace JalreTia
{
    public class UIViewParticleCtrl : MonoBehaviour
    {
        public UIViewParticleCtrlHelper[] needPlayParticle;

        private void Start()
        {
            foreach (UIViewParticleCtrlHelper helper in needPlayParticle)
            {
                Task taskEnd = new Task(delegate(Object obj, int nLoop)
                {
                    SingletonMono<StaticParticleMgr>.Instance.PlayParticleAsChild(helper.particleType, helper.transPos, helper.fTimeDelay);
                });
                // The countdown and the interval are both set to the delay. With nLoop left at 0
                // the task fires once, and a delay of 0 fires on the executor's next update.
                taskEnd.fCurTime = taskEnd.fTimeInterval = helper.fTimeDelay;
                SingletonMono<TaskExecutor>.Instance.ScheduleTask(taskEnd);
            }
        }
    
        void Update()
        {
        
        }
    }

    [System.Serializable]
    public class UIViewParticleCtrlHelper
    {
        public EParticleType particleType;
        public Transform transPos;
        public float fTimeDelay;
    }
}
