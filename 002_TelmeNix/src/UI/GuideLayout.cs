/*
 * Serves as the base for a side panel that lives in a window run through MainActivity's window
 * helper and slides in and out horizontally. A subclass inflates its layout in InitWMAddView and
 * sets addView and mainView there. After that, the handle gets a click listener, the show and hide
 * animators are built on mainView, and the window manager and its parameters are fetched. Show and
 * hide requests travel through a Handler as messages 1 and 2. The hide slide ends by removing
 * every view from the window helper.
 */
using Android.Content;
using Android.Util;
using Android.Animation;
using Android.OS;
using Android.Widget;
using Android.Views;
using System;

namespace TelmeNix.UI
{
    public abstract class GuideLayout : FrameLayout, View.IOnClickListener
    {
        protected IWindowManager wManager;
        protected WindowManagerLayoutParams wmParams;

        protected View addView;
        protected View mainView;
        bool isOpenView = true;

        //控件
        private TextView mTextView;
        private ImageView mImageView;

        //动画
        private AnimatorSet mShowAnimatorSet;
        private AnimatorSet mHideAnimatorSet;
        private AnimatorListener mHideListener;

        //Handler
        private Handler mHandler;

        private ImageView handle;


        public GuideLayout(Context context)
            : base(context)
        {
            Init(context);
        }

        public GuideLayout(Context context, IAttributeSet attrs)
            : base(context, attrs, 0)
        {
            Init(context);
        }

        public GuideLayout(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Init(context);
        }

        /// <summary>
        /// The order matters. InitWMAddView must set addView and mainView before the handle is
        /// looked up and the animators target mainView. Because this runs from the base
        /// constructor, a subclass override executes before that subclass's own constructor body,
        /// so fields that the body assigns are still unset at this point.
        /// </summary>
        private void Init(Context context)
        {
            InitWMAddView(context);
            //控件
            handle = this.addView.FindViewById<ImageView>(Resource.Id.handle);
            handle.SetOnClickListener(this);
            SetAnimator();
            GetWindowManager(context);

            //Handler
            mHandler = new Handler(msg =>
            {
                // Message 1 slides the panel in and message 2 slides it out. Other codes are
                // ignored.
                switch (msg.What)
                {
                    case 1:
                        ShowAnimator();
                        break;
                    case 2:
                        HideAnimator();
                        break;
                }
            });
        }

        public abstract void InitWMAddView(Context context);

        /// <summary>
        /// 获取WindowManager
        /// </summary>
        private void GetWindowManager(Context context)
        {
            wManager = MainActivity.Instance.LocalWindowManagerInstance.GetWindowManager(context);
            wmParams = MainActivity.Instance.LocalWindowManagerInstance.GetWindowManagerParams(context);
        }

        /// <summary>
        /// 初始化动画
        /// </summary>
        private void SetAnimator()
        {

            // Slides mainView from 500 px right of its place back to 0 over 500 ms. The hide set
            // below plays the reverse.
            mShowAnimatorSet = new AnimatorSet();
            mShowAnimatorSet.PlayTogether(
                ObjectAnimator.OfFloat(mainView, "translationX", new[] { 500f, -0f })
                );
            mShowAnimatorSet.SetDuration(500);


            mHideAnimatorSet = new AnimatorSet();
            mHideAnimatorSet.PlayTogether(
                ObjectAnimator.OfFloat(mainView, "translationX", new[] { 0f, 500f })
                );
            mHideAnimatorSet.SetDuration(500);
        }

        public void ShowAnimator()
        {
            // mainView may start out Gone, as it does in KJPicView, so it is made visible before
            // the slide begins.
            mainView.Visibility = ViewStates.Visible;
            mShowAnimatorSet.Start();
            // The handler is subscribed after every Start; taking it off first keeps it once.
            mShowAnimatorSet.AnimationEnd -= ShowAnimatorSet_AnimationEnd;
            mShowAnimatorSet.AnimationEnd += ShowAnimatorSet_AnimationEnd;
        }

        private void ShowAnimatorSet_AnimationEnd(object sender, EventArgs e)
        {
            mainView.RequestLayout();
        }

        public void HideAnimator()
        {
            try
            {
                mHideAnimatorSet.Start();
                // The end listener is added at the first hide only. It removes all views from the
                // window manager when the slide ends.
                if (mHideListener == null)
                    mHideAnimatorSet.AddListener(mHideListener = new AnimatorListener(a =>
                    {
                        MainActivity.Instance.LocalWindowManagerInstance.RemoveAllView();
                    }));
            }
            catch (Exception e)
            {
            }
        }

        public void SendMessage()
        {
            try
            {
                // The show is only queued. When this runs on the handler's thread, SetView
                // attaches the view before the slide starts.
                mHandler.SendEmptyMessage(1);
                MainActivity.Instance.LocalWindowManagerInstance.SetView(this);
            }
            catch (Exception e)
            {

            }
        }

        public void SendMessageWidth(bool bLarge = false)
        {
            try
            {
                // This matches SendMessage, except that the window helper sizes the view, with
                // bLarge passed through.
                mHandler.SendEmptyMessage(1);
                MainActivity.Instance.LocalWindowManagerInstance.SetViewWidth(this, bLarge);
            }
            catch (Exception e)
            {

            }
        }

        public void CloseRightView()
        {
            // Queues the slide-out. The views are removed only when that slide ends.
            mHandler.SendEmptyMessage(2);
        }

        public abstract void OpenSetView();

        public virtual void OnClick(View v)
        {
            int ID = v.Id;
            switch (ID)
            {
                case Resource.Id.handle:
                    // A tap on the handle hides the panel.
                    mHandler.SendEmptyMessage(2);
                    break;
            }
        }
    }
}
