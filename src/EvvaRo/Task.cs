/*
 * A countdown job driven by TaskExecutor: Start hands it to the executor, which calls Invoke each
 * frame with the frame time. When the countdown reaches zero, the delegate runs with param and a
 * 1-based run count, and the countdown restarts from fTimeInterval. When Invoke returns false, the
 * executor drops the task.
 */
using UnityEngine;

namespace EvvaRo
{
    public class Task
    {
        public bool bStop { set; get; }
        /// <summary>
        /// Remaining runs, checked only after firing. The default 0 and a value of 1 both give one
        /// run, 3 gives three, and LOOP_FOREVER never ends.
        /// </summary>
        public int nLoop;
        public static int LOOP_FOREVER = -1;
        public float fTimeInterval;
        public TaskDelegate task;
        public Object param;

        public Task()
        {

        }

        public Task(TaskDelegate t)
        {
            task = t;
        }

        /// <summary>
        /// Starts at 0, so a task whose fCurTime is not set fires on its first Invoke.
        /// </summary>
        public float fCurTime = 0;
        int nInvokedTime = 0;

        public void Start()
        {
            SingletonMono<TaskExecutor>.Instance.ScheduleTask(this);
        }

        public void Stop()
        {
            bStop = true;
        }

        public bool Invoke(float fDelta)
        {
            if (bStop)
                return false;

            fCurTime -= fDelta;
            if (fCurTime <= 0)
            {
                if (task != null)
                    task(param, ++nInvokedTime);

                if (nLoop != LOOP_FOREVER)
                    if (--nLoop <= 0)
                        return false;

                fCurTime = fTimeInterval;
            }
            return true;
        }
    }
}
