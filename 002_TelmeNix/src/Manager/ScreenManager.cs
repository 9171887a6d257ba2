/*
 * Keeps one shared, lazily created list of running activities in a Java Stack, where the last
 * added entry counts as the current one. pushActivity appends and creates the stack on first use.
 * The pop methods call Finish and take entries out singly, by class, for all but one class, or all
 * at once. After popAllActivity the stack is dropped, and the next push creates it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Util;
using Java.Util;
using Java.Lang;

namespace TelmeNix.Manager
{
    /// <summary>
    /// 管理Activity
    /// </summary>
    public class ScreenManager
    {
		
		private static ScreenManager _instance;
		private Stack activityStack;
		
        private ScreenManager()
        {
			
        }
        public static ScreenManager Instance{
			get{
				if (_instance == null)
				{
					_instance = new ScreenManager();
				}
				return _instance;

			}
        }
		
        /// <summary>
        /// 获取Activity堆栈
        /// </summary>
        /// <returns></returns>
        public Stack getActivityStack()
        {
            // Null until the first push, and null again after popAllActivity.
            return activityStack;
        }
        /// <summary>
        /// 结束当前Activity（堆栈中最后一个压入的）
        /// </summary>
        public void popActivity()
        {
			// Does nothing when no activity is held. The activity is finished and its entry removed
			// from the stack.
			if (activityStack == null || activityStack.Size() == 0)
			{
				return;
			}
			// The top is the last element, the one pushed most recently.
			Android.App.Activity activity = (Android.App.Activity)activityStack.LastElement ();
			if(activity != null){
				activity.Finish();
				activityStack.Remove(activity);
				activity = null;
			}
        }
		
        /// <summary>
        /// 判断Activity是否在堆栈中
        /// </summary>
        /// <returns></returns>
        public bool isExistActivity(Android.App.Activity activity)
        {
			return activity != null && activityStack != null && activityStack.Contains(activity);
        }
        /// <summary>
        /// 结束指定的Activity
        /// </summary>
        public bool popActivity(Android.App.Activity activity)
        {
            if (activity != null)
            {			
				// The activity is finished even when it is not in the stack; in that case Remove
				// changes nothing.
				activity.Finish();
                activityStack?.Remove(activity);
                activity = null;
				return true;
			}
			return false;
        }
		
        public void popActivity(Java.Lang.Class cls)
        {
            if (activityStack == null)
            {
                return;
            }
            // After a removal the later entries shift down by one, so i is stepped back to check
            // the entry that moved into slot i.
            for (int i = 0; i < activityStack.Size(); i++)
            {
				Android.App.Activity activity = (Android.App.Activity)activityStack.Get (i);
                if (activity != null && (activity.Class).Equals(cls))
                {
                    if (popActivity(activity))
                    {
                        i--;
                    }
                }
            }
        }
		
        /// <summary>
        /// 返回当前Activity（堆栈中最后一个压入的）
        /// </summary>
        public Android.App.Activity currentActivity()
        {
            // Null both before the first push and when the stack is empty.
            return activityStack == null || activityStack.Size() == 0 ? null : (Android.App.Activity)activityStack.LastElement ();
        }

        /// <summary>
        /// 将当前Activity推入堆栈
        /// </summary>
        public void pushActivity(Android.App.Activity activity)
        {
            if (activityStack == null)
            {
                activityStack = new Stack();
            }
            activityStack.Add(activity);
        }
		
        /// <summary>
        /// 移除除了参数指定Activity以外的所有Activity
        /// </summary>
        /// <param name="cls"></param>
        public void popAllActivityExceptOne(Java.Lang.Class cls)
        {
            if (activityStack == null)
            {
                return;
            }
            // The stack is emptied and rebuilt. Entries of class cls and null entries are re-added
            // in their old order, and every other activity is finished. For example, [A, B, A]
            // with cls A finishes B and leaves [A, A].
            Android.App.Activity[] activities = new Android.App.Activity[activityStack.Size()];
			activityStack.CopyInto(activities);
            activityStack.RemoveAllElements();
            for (int i = 0; i <  activities.Length; i++)
            {
                Android.App.Activity activity = activities[i];
                if (activity != null && !activity.Class.Equals(cls))
                {
                    activity.Finish();
                }
                else
                {
                    activityStack.Add(activity);
                }
            }
        }
        /// <summary>
        /// 结束所有Activity
        /// </summary>
        public void popAllActivity()
        {
            if (activityStack == null)
            {
                return;
            }
            int listSize = activityStack.Size();
            for (int i = 0; i < listSize; i++)
            {
				Android.App.Activity activity = (Android.App.Activity)activityStack.Get(i);
				if(activity != null){
					activity.Finish();
					activity = null;
					
				}
            }
			// Dropped after all entries are finished, so the next push starts a new stack.
			activityStack.RemoveAllElements ();
			activityStack = null;
        }
    }
}
