/*
 * A collapsible panel made of a handle button and a content view that slide open or shut along one
 * edge, by a drag, fling or tap on the handle, or by setOpen. Touches on the handle go through
 * OnTouch into a GestureDetector, whose callbacks move a State field from READY through
 * ABOUT_TO_ANIMATE and then TRACKING or FLYING. StartAnimation then picks the end state and runs a
 * TranslateAnimation whose end returns the panel to READY. While the handle is dragged,
 * DispatchDraw shifts the canvas by the tracked offset rather than moving views. When a move
 * settles, postProcess swaps the handle icon and raises OnPanelOpened or OnPanelClosed.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Android.Graphics;
using System.Linq;

namespace TelmeNix.Control
{
	public class MyPanel  : LinearLayout, GestureDetector.IOnGestureListener, View.IOnTouchListener
    {
		/// <summary>
		/// Edge values read from the position attribute. TOP and LEFT place the content before the
		/// handle, and TOP and BOTTOM make the layout vertical.
		/// </summary>
		public static readonly int TOP = 0,BOTTOM = 1,LEFT = 2,RIGHT = 3;
		
		/// <summary>
		/// One open or close: READY until a touch or setOpen, ABOUT_TO_ANIMATE before the movement
		/// is known, TRACKING while dragged, FLYING after a fling, ANIMATING once the animation
		/// starts, then READY again.
		/// </summary>
		private enum State {ABOUT_TO_ANIMATE, ANIMATING, READY, TRACKING, FLYING};
		
	   /// <summary>
	   /// True when the pending or running move ends closed. The animation end and postProcess read
	   /// it to choose the final visibility, the handle icon and the event.
	   /// </summary>
	   private bool mIsShrinking;
	   private int mPosition;
	   private int mDuration;
	   //curve duration	
	 
		private bool mLinearFlying;
	   //should we use smoothing or linear interpolation when flinging
					
		private Button mHandle;
		private View mContent;
		
		private Drawable mOpenedHandle;
		private Drawable mClosedHandle;
		
		/// <summary>
		/// Drag offset in pixels, applied to the canvas in TRACKING and FLYING and zeroed when an
		/// animation is built.
		/// </summary>
		private float mTrackX;
		private float mTrackY;
		private float mVelocity;
	   //coordinates while tracking and velocity
		
		private State mState;
	   //current state
	 
		private IInterpolator mInterpolator;
		private GestureDetector mGestureDetector;

		/// <summary>
		/// Last non-zero content size, used as the full travel distance of a move.
		/// </summary>
		private int mContentHeight;
	   //height of the content
		private int mContentWidth;
		
		private GestureDetector.IOnGestureListener mGestureListener;

		private Bitmap bgBitmap;
		
	    public MyPanel(Context context) : base(context)
        {
        }

        public MyPanel(Context context, IAttributeSet attributeSet, int defaultStyle) : base(context,attributeSet,defaultStyle)
        {
			IniPanel(context, attributeSet);
        }
		
	   public MyPanel(Context context, IAttributeSet attrs) : base(context, attrs)
        {
			IniPanel(context, attrs);
        }
		
		
		/// <summary>
		/// Reads the animation length (default 500 ms), the edge (default BOTTOM) and the fling
		/// mode, then makes this panel its own gesture listener.
		/// </summary>
		private void IniPanel(Context context, IAttributeSet attrs)
		   {
			   TypedArray a =  context.ObtainStyledAttributes(attrs, Resource.Styleable.MyPanel);
			   mDuration = a.GetInt(Resource.Styleable.MyPanel_animationDuration, 500);
			   mPosition = a.GetInt(Resource.Styleable.MyPanel_position, BOTTOM);
			   mLinearFlying = a.GetBoolean(Resource.Styleable.MyPanel_linearFlying, false);
			   mOpenedHandle = a.GetDrawable(Resource.Styleable.MyPanel_openedHandle);
			   mClosedHandle = a.GetDrawable(Resource.Styleable.MyPanel_closedHandle);
			   a.Recycle();
			   
			   Orientation = (mPosition == TOP || mPosition == BOTTOM) ? Orientation.Vertical : Orientation.Horizontal;
						
			   mState = State.READY;
						
			   mGestureListener = this;
			   mGestureDetector = new GestureDetector(mGestureListener);
			   // With long press off, a press that is held still keeps producing scroll and fling
			   // callbacks.
			   mGestureDetector.IsLongpressEnabled = false;
		}
		
		public event EventHandler OnPanelClosed;  
    	public event EventHandler OnPanelOpened;  

	   public View getHandle()
	   {
		   return mHandle;
	   }
	   
	   public View getContent()
	   {
		   return mContent;
	   }
	   
	   public void setInterpolator(IInterpolator i)
	   {
		   mInterpolator = i;	
	   }
	   
	   public void setOpen(bool open, bool animate)
	   {
		   // Acts only when the requested state differs from the current one, and no animation or
		   // drag is under way.
		   if (mState == State.READY && (isOpen() ^ open))
		   {
			   mIsShrinking = !open;
			   if (animate)
			   {
				   mState = State.ABOUT_TO_ANIMATE;
				   if (!mIsShrinking)
				   {
					   mContent.Visibility = ViewStates.Visible;
				   }
				   
				   // Runs StartAnimation later on the UI thread. The ABOUT_TO_ANIMATE state makes
				   // it do a full-length move.
				   Post(new Action(StartAnimation));
			   }
			   else
			   {
				   // Without animation the visibility flips at once, and postProcess fires the
				   // event right away.
				   mContent.Visibility = open ? ViewStates.Visible : ViewStates.Gone;
				   postProcess();
			   }
		   }
	   }
	   
	   public bool isOpen()
	   {
		   // Open means the content is Visible; both Gone and Invisible count as closed.
		   return mContent.Visibility == ViewStates.Visible;
	   }
	   
	   
	   protected override void OnFinishInflate()
	   {
		   base.OnFinishInflate();
		   // The cast requires the handle to be a Button, because its icon is set as the right
		   // compound drawable.
		   mHandle =  (Button)FindViewById(Resource.Id.panelHandle);
		   if (mHandle == null)
		   {
			   throw new Exception("Your Panel must have a View whose id attribute is 'R.id.panelHandle'");
		   }
		   
		   mHandle.SetOnTouchListener(this);
		   mContent = FindViewById(Resource.Id.panelContent);
		   if (mContent == null)
		   {
			   throw new Exception("Your Panel must have a View whose id attribute is 'R.id.panelContent'");
		   }
		   
		   // Children are re-added so the content comes before the handle for TOP and LEFT and
		   // after it for BOTTOM and RIGHT.
		   this.RemoveView(mHandle);
		   this.RemoveView(mContent);
		   if (mPosition == TOP || mPosition == LEFT)
		   {
			   this.AddView(mContent);
			   this.AddView(mHandle);
		   }
		   else
		   {
			   this.AddView(mHandle);
			   this.AddView(mContent);
		   }
		   
		   if (mOpenedHandle != null)
		   {
			   mHandle.SetCompoundDrawablesWithIntrinsicBounds(null, null, mOpenedHandle, null);
		   }
	   }
	   
	   protected override void OnLayout(bool changed, int l, int t, int r, int b)
	   {
		   base.OnLayout(changed, l, t, r, b);
		   // Sizes are taken at every layout where they are not both zero. A panel laid out
		   // closed (content Gone) reads zeros and keeps the last sizes.
		   if (mContent.Width != 0 || mContent.Height != 0)
		   {
			   mContentWidth  = mContent.Width;
			   mContentHeight = mContent.Height;
		   }
	   }
	   
	   protected override void DispatchDraw(Canvas canvas)
	   {
		   // While an opening waits to start, the newly shown content is drawn pushed out by its
		   // full size, so it still looks closed. For example, BOTTOM with height 300 translates
		   // by (0, 300) and TOP by (0, -300).
		   if (mState == State.ABOUT_TO_ANIMATE && mIsShrinking == false)
		   {
			   int delta = Orientation == Orientation.Vertical ? mContentHeight : mContentWidth;
			   if (mPosition == LEFT || mPosition == TOP)
				   delta = -delta;
			   
			   if (Orientation == Orientation.Vertical)
				   canvas.Translate(0, delta);
			   else
				   canvas.Translate(delta, 0);
		   }
		   
		   if (mState == State.TRACKING || mState == State.FLYING)
		   {
			   canvas.Translate(mTrackX, mTrackY);
		   }
		   
		   base.DispatchDraw(canvas);
	   }

		private int initX;
		private int initY;
		private bool setInitialPosition;
		
		public void setScroll(int initScrollX, int initScrollY)
		{
			scrollX = initScrollX;
			scrollY = initScrollY;
		}
		
		private float scrollY;
		private float scrollX;
		private bool mIgnoreGesture;
		
		public bool OnDown(MotionEvent e)
		{
			// Scroll totals restart on every down, including one that is refused below.
			scrollX = scrollY = 0;
			
			if (mState != State.READY)
				return false;
			
			// A down on a ready panel arms a move. For a closed panel the content is shown now, so
			// it can be dragged into view.
			mState = State.ABOUT_TO_ANIMATE;
			mIsShrinking = (mContent.Visibility == ViewStates.Visible);
			if (!mIsShrinking)
			{
				mContent.Visibility = ViewStates.Visible;
			}
			
		   return true;
	   }

		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			mState = State.FLYING;
			// Only the velocity along the panel's axis counts.
			mVelocity = Orientation == Orientation.Vertical ? velocityY : velocityX;
			Post(new Action(StartAnimation));
			return true;
		}

		
		private void StartAnimation()
		{
			int fromXDelta = 0, toXDelta = 0, fromYDelta = 0, toYDelta = 0;
			
			if (mState == State.FLYING)
			{
				// The fling's sign decides the direction: for BOTTOM or RIGHT a positive velocity
				// closes, and for TOP or LEFT it opens.
				mIsShrinking = ((mPosition == TOP || mPosition == LEFT) ^ (mVelocity > 0));
			}
			
			int duration = 0;
			if (Orientation == Orientation.Vertical)
			{
				// Deltas are offsets from the open position. The closed end lies one content size
				// towards the panel's edge, on the negative side for TOP.
				int height = mContentHeight;
				if (!mIsShrinking)
				{
					fromYDelta = (mPosition == TOP) ? -height : height;
				}
				else
				{
					toYDelta = (mPosition == TOP) ? -height : height;
				}
				
				// A released drag settles at the nearer end. With BOTTOM, height 300 and opening,
				// a track of 100 keeps opening from 100 to 0. A track of 250 is only 50 from
				// closed, so the move flips to closing from 250 to 300.
				if (mState == State.TRACKING)
				{
					if (Math.Abs(mTrackY - fromYDelta) < Math.Abs(mTrackY - toYDelta))
					{
						mIsShrinking = !mIsShrinking;
						toYDelta = fromYDelta;
					}
					fromYDelta = (int)mTrackY;
				}
				else if (mState == State.FLYING)
				{
					fromYDelta = (int)mTrackY;
				}
				
				if (mState == State.FLYING && mLinearFlying)
				{
					// Linear flings keep the fling speed, so the time in ms is distance over
					// velocity. For example, 300 px at 1500 px/s gives 200 ms, and the time is
					// never under 20 ms.
					duration = (int)(1000 * Math.Abs((toYDelta - fromYDelta) / mVelocity));
					duration = Math.Max(duration, 20);
				}
				else if (mContentHeight > 0)
				{
					// Otherwise the time scales with the share of full travel, using integer
					// division: 500 × 50 / 300 = 83 ms.
					duration = mDuration * Math.Abs(toYDelta - fromYDelta) / mContentHeight;
				}
			}
			else
			{
				// Same rules as the vertical branch, using widths, with LEFT taking the negative
				// side.
				int width = mContentWidth;
				if (!mIsShrinking)
				{
					fromXDelta = (mPosition == LEFT) ? -width : width;
				}
				else
				{
					toXDelta = (mPosition == LEFT) ? -width : width;
				}
				
				if (mState == State.TRACKING)
				{
					if (Math.Abs(mTrackX - fromXDelta) < Math.Abs(mTrackX - toXDelta))
					{
						mIsShrinking = !mIsShrinking;
						toXDelta = fromXDelta;
					}
					fromXDelta = (int)mTrackX;
				}
				else if (mState == State.FLYING)
				{
					fromXDelta = (int)mTrackX;
				}
				
				if (mState == State.FLYING && mLinearFlying)
				{
					duration = (int)(1000 * Math.Abs((toXDelta - fromXDelta) / mVelocity));
					duration = Math.Max(duration, 20);
				}
				else if (mContentWidth > 0)
				{
					duration = mDuration * Math.Abs(toXDelta - fromXDelta) / mContentWidth;
				}
			}
			// Cleared before the animation starts, so the canvas shift is dropped and the
			// TranslateAnimation alone supplies the offset, starting at the tracked point.
			mTrackX = mTrackY = 0;
			
			// A zero length, as when nothing moved or the content size is still 0, settles the
			// panel at once without an animation.
			if (duration == 0)
			{
				mState = State.READY;
				if (mIsShrinking)
				{
					mContent.Visibility = ViewStates.Gone;
				}
				postProcess();
				return;
			}
			
			TranslateAnimation anim = new TranslateAnimation(fromXDelta, toXDelta, fromYDelta, toYDelta);
			anim.Duration = duration;
			
			// The end handler restores READY, hides the content when closing and runs postProcess.
			// OnTouch refuses gestures that begin while the state is ANIMATING.
			anim.AnimationEnd += (object s, Animation.AnimationEndEventArgs e) => {
				mState = State.READY;
				if (mIsShrinking)
				{
					mContent.Visibility = ViewStates.Gone;
				}
				postProcess();
			};
			
			anim.AnimationStart += (object s, Animation.AnimationStartEventArgs e) => {
				mState = State.ANIMATING;
			};
				
			// Linear flings force a linear interpolator. Otherwise the value from setInterpolator
			// is used when one was set.
			if (mState == State.FLYING && mLinearFlying)
			{
				anim.Interpolator = new LinearInterpolator();
			}
			else if (mInterpolator != null)
			{
				anim.Interpolator = mInterpolator;
			}
			
			StartAnimation(anim);
		}
		
		/// <summary>
		/// Runs once per settled move. It sets the handle's right icon to the closed or opened
		/// drawable when one was given, then raises the matching event with null arguments.
		/// </summary>
		private void postProcess()
		{
			if (mIsShrinking && mClosedHandle != null)
			{
				mHandle.SetCompoundDrawablesWithIntrinsicBounds(null, null, mClosedHandle, null);
			}
			else if (mIsShrinking == false && mOpenedHandle != null)
			{
				mHandle.SetCompoundDrawablesWithIntrinsicBounds(null, null, mOpenedHandle, null);
			}
			
			if (mIsShrinking)
			{
				if (OnPanelClosed != null && OnPanelClosed.GetInvocationList().Count(h => h != null) > 0)
				{
					OnPanelClosed(this, null);
				}
			}
			else
			{
				if (OnPanelOpened != null && OnPanelOpened.GetInvocationList().Count(h => h != null) > 0)
				{
					OnPanelOpened(this, null);
				}
			}				
		}

		public void OnLongPress(MotionEvent e)
		{
		}

		/// <summary>
		/// Clamps v into [min, max]. For example, with 0..300, 350 gives 300 and -20 gives 0.
		/// </summary>
		private float ensureRange(float v, int min, int max)
		{
			v = Math.Max(v, min);
			v = Math.Min(v, max);
			return v;
		}
		
		/// <summary>
		/// Accumulates the drag and keeps it between open (0) and closed (one content size towards
		/// the edge). It redraws only when the clamped offset changes.
		/// </summary>
		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			mState = State.TRACKING;
			
			float x=0 , y=0;
			if (Orientation == Orientation.Vertical)
			{
				scrollY -= distanceY;
				if (mPosition == TOP)
				{
					y = ensureRange(scrollY, -mContentHeight, 0);
				}
				else
				{
					y = ensureRange(scrollY, 0, mContentHeight);					
				}
			}
			else
			{
				scrollX -= distanceX;
				if (mPosition == LEFT)
				{
					x = ensureRange(scrollX, -mContentWidth, 0);
				}
				else
				{
					x = ensureRange(scrollX, 0, mContentWidth);
				}
			}
			
			if (x != mTrackX || y != mTrackY)
			{
				mTrackX = x;
				mTrackY = y;
				
				Invalidate();
			}
			
		   return true;
	   }
	   
		public void OnShowPress(MotionEvent e)
		{
		}

		/// <summary>
		/// A tap after OnDown leaves the state at ABOUT_TO_ANIMATE, so StartAnimation toggles the
		/// panel across full travel.
		/// </summary>
		public bool OnSingleTapUp(MotionEvent e)
		{
			Post(new Action(StartAnimation));
		   return true;
		}

		
		
		public bool OnTouch(View v, MotionEvent e)
		{
			MotionEventActions action = e.Action;
			
			// A gesture that starts while an animation runs is ignored to its end, so it can
			// neither track nor post another animation.
			if (action == MotionEventActions.Down)
				mIgnoreGesture = mState == State.ANIMATING;
			if (mIgnoreGesture)
				return false;
			
			if (action == MotionEventActions.Down)
			{
				// For a closed panel, records the sign of the closed offset: +1 for BOTTOM or
				// RIGHT and -1 for TOP or LEFT. It stays 0 when the panel is open.
				initX = initY = 0;
				if (mContent.Visibility == ViewStates.Gone)
				{
					if (Orientation == Orientation.Vertical)
					{
						initY = (mPosition == TOP) ? -1 : 1;
					}
					else
					{
						initX = (mPosition == LEFT) ? -1 : 1;
					}
				}
				
				setInitialPosition = true;		
			}
			else
			{
				// On the first event after down, the sign becomes a full content size that seeds
				// the scroll totals. From then on, each event is shifted the opposite way by that
				// amount before the detector sees it.
				if (setInitialPosition)
				{
					initX *= mContentWidth;
					initY *= mContentHeight;
					setScroll(initX, initY);
					setInitialPosition = false;
					initX = -initX;
					initY = -initY;
				}
				
				e.OffsetLocation(initX, initY);
			}
			
			// An Up that the detector does not consume, such as the end of a slow drag, still
			// posts StartAnimation so the panel settles.
			bool didConsume = mGestureDetector.OnTouchEvent(e);			
			if (!didConsume && action == MotionEventActions.Up)
			{			
				Post(new Action(StartAnimation));
			}
			
		    // Returning false leaves the handle button's own touch handling in place.
		    return false;
	   }
    }
}
