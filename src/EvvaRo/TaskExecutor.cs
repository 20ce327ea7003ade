/*
 * Runs every scheduled Task once per frame with Time.deltaTime and removes each task whose Invoke
 * returns false. Because deltaTime is scaled, no task counts down while Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EvvaRo
{
    class TaskExecutor : SingletonMono<TaskExecutor>
    {
        private List<Task> taskList = new List<Task>();
        public void ScheduleTask(Task newTask)
        {
            taskList.Add(newTask);
        }

        public void StopTask(Task task)
        {
            if (task == null || !taskList.Contains(task))
                return;

            task.bStop = true;
        }

        public void Update()
        {
            if (taskList.Count > 0)
            {
                // Iterates backwards so removing the current task leaves lower indices intact. A
                // task scheduled during this loop is appended past the start index, so it first
                // runs next frame. A task scheduled twice is invoked twice per frame.
                for (int i = taskList.Count - 1; i >= 0; i--)
                {
                    Task task = taskList[i];
                    if (!task.Invoke(Time.deltaTime))
                    {
                        StopTask(task);
                        taskList.Remove(task);
                    }
                }
            }
        }

        /// <summary>
        /// Marks every task as stopped, so any reference a caller still holds reports bStop.
        /// </summary>
        public override void OnSingletonDestroy()
        {
            for (int i = taskList.Count - 1; i >= 0; i--)
            {
                StopTask(taskList[i]);
            }
            base.OnSingletonDestroy();
        }
    }
}
