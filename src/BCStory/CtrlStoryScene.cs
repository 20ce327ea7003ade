/*
 * Plays an intro story as a timed slide show. Each entry of storyarray is shown in turn for its
 * fDuration, with a mask fading in before each switch and fading out after it. ShowNext advances
 * iCurShow, swaps which slide object is active and schedules two callbacks on the shared
 * TaskExecutor: one that calls itself again after the full duration, and one that calls
 * ChangeToBlack 1.5 earlier. The chain stops once the index runs past the array. SkipStory stops
 * both pending callbacks and fades to black, and UIStoryMask carries out the fades.
 */
using UnityEngine;
using EvvaRo;

namespace BCStory
{
    //名字一样，包括控件名字
    //播放情节ctrl
    public class StoryCtrl : MonoBehaviour
    {
        //7个情节的prefab
        public StroyCtrlItem[] storyarray;

        //遮罩控制
        public UIStoryMask storyMask;

        //播放第一个情节
        private Task task;
        private Task taskToBlack;

        /// <summary>
        /// Starts at -1 so the first ShowNext moves it to 0; it is only ever incremented.
        /// </summary>
        private int iCurShow = -1;

        void Start()
        {
            if (storyarray != null && storyarray[0] != null && storyarray[1] != null && storyarray[2] != null && storyarray[3] != null)
            {
                //播放第一张图片
                ShowNext(new object(), 0);
            }
            else
            {
                Debug.LogWarning("Story prefab Null !");
            }
        }

        void ShowNext(object obj, int _time)
        {
            // The previous slide is hidden before the new one is shown. At index 0 the hide call
            // gets -1 and does nothing. Past the end the show call does nothing, so the final call
            // only hides the last slide.
            iCurShow++;

            //不显示前一张
            SetQingjieActive(iCurShow - 1, false);
            //显示现在的这张
            SetQingjieActive(iCurShow, true);

            // Once iCurShow reaches the array length nothing more is scheduled, so that call ends
            // the show and leaves the mask as the last ChangeToBlack set it.
            if (iCurShow >= 0 && iCurShow < storyarray.Length && storyarray[iCurShow] != null)
            {
                //让遮罩消失, 显示情节
                ChangeToWhite();

                //播放下一张
                task = null;
                task = new Task(ShowNext);
                // Both tasks are scheduled together from the slide's duration, so a slide with
                // fDuration 5 fades to black at 3.5 and is replaced at 5.
                task.fCurTime = task.fTimeInterval = storyarray[iCurShow].fDuration;
                SingletonMono<TaskExecutor>.Instance.ScheduleTask(task);

                //让遮罩显示
                taskToBlack = null;
                taskToBlack = new Task(ChangeToBlack);
                taskToBlack.fCurTime = taskToBlack.fTimeInterval = storyarray[iCurShow].fDuration - 1.5f;
                SingletonMono<TaskExecutor>.Instance.ScheduleTask(taskToBlack);
            }
        }

        /// <summary>
        /// 设置情节显示
        /// </summary>
        /// <param name="iIndex"></param>
        void SetQingjieActive(int iIndex, bool bActive)
        {
            // Out-of-range or null entries are ignored, which lets ShowNext pass -1 and the array
            // length without its own checks.
            if (iIndex >= 0 && iIndex < storyarray.Length && storyarray[iIndex] != null)
            {
                NGUITools.SetActive(storyarray[iIndex].objStory, bActive);
            }
        }

        void Update()
        {

        }

        //跳过这个故事
        public void SkipStory()
        {
            //停止任务
            if (task != null)
            {
                // Only the most recent pair of tasks can be stopped, because ShowNext replaces
                // both references each time it runs.
                SingletonMono<TaskExecutor>.Instance.StopTask(task);
            }

            if (taskToBlack != null)
            {
                SingletonMono<TaskExecutor>.Instance.StopTask(taskToBlack);
            }

            // The current slide object stays active; only the mask covers it.
            ChangeToBlack(null, 0);

        }

        public void ChangeToBlack(object obj, int _time)
        {
            if (storyMask != null)
            {
                storyMask.Change2Black();
            }
        }

        public void ChangeToWhite()
        {
            if (storyMask != null)
            {
                storyMask.Change2White();
            }
        }
    }

    [System.Serializable]
    public class StroyCtrlItem
    {
        public GameObject objStory;				//prefab UI
        public float fDuration;					//持续时间
    }
}
