using System;
using Android.Graphics;
using Android.Text;
using Android.Widget;
using Android.Views;

namespace TelmeNix
{
   public class EditTextListener : Java.Lang.Object,ITextWatcher,INoCopySpan,View.IOnTouchListener
    {
       private View m_ViewParent;
       private EditText m_EditText;
       public EditTextListener(View parent, EditText et)
        {
            m_ViewParent = parent;
            m_EditText = et;

        }

        public void AfterTextChanged(IEditable s)
        {
            
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
           

        }

        /// <summary>
        /// Hard-wraps only the last line: when its measured width exceeds the box width, it is
        /// split into chunks that fit, each ending in a newline.
        /// </summary>
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            string[] argstr = s.ToString().Split('\n');
            if (argstr.Length >= 1)
            {

                Paint p = m_EditText.Paint;

                // 获取输入的字体所占长度
                float lastlen = p.MeasureText(argstr[argstr.Length - 1]);

                //获取编辑框的总长度
                int parentlen = m_ViewParent.Width - MainActivity.Instance.MainView.wmEditParams.X;

                // 判断输入的字符串长度是否大于编辑框长度
                if (parentlen < lastlen)
                {
                    // A single character wider than the box cannot be split, so it is left as is.
                    if (argstr[argstr.Length - 1].Length > 1)
                    {
                        System.Text.StringBuilder builder = new System.Text.StringBuilder();
                        for (int i = 0; i < argstr.Length - 1; i++)
                        {
                            builder.Append(argstr[i]);
                            builder.Append("\n");
                        }

                        System.Text.StringBuilder newStr = new System.Text.StringBuilder();//新字符串

                        char[] charwords = argstr[argstr.Length - 1].ToCharArray();

                        // 把这个单词一个字分开在循环拼成一句超出编辑框的相同长度话为止
                        for (int i = 0; i < charwords.Length; i++)
                        {
                            char nowchar = charwords[i];

                            newStr.Append(nowchar);
                            lastlen = p.MeasureText(newStr.ToString());

                            // On overflow the last char is dropped, the fitting chunk is flushed,
                            // and i-- retries that char at the start of the next chunk;
                            // newStr.Length > 1 keeps one char per line at least, so the loop
                            // always advances.
                            if (parentlen < lastlen && i > 0 && newStr.Length > 1)
                            {
                                newStr.Remove(newStr.Length - 1, 1);

                                newStr.Append("\n");

                                builder.Append(newStr);//把以填满编辑框的短句添加到以换行的StringBuilder

                                newStr.Remove(0, newStr.Length);

                                //剩余的一个字符暂存至下一次循环

                                i--;

                            }

                        }
                        

                        if (newStr.Length > 0)
                        {
                            builder.Append(newStr);//将最后一截不足编辑框的短句添加都换行的StringBuilder
                            
                        }

                        newStr = null;

                        //添加入编辑框
                        if (builder.Length > 0)
                        {
                            // SetText fires OnTextChanged again; the rewritten last line now fits,
                            // so the recursion stops.
                            m_EditText.SetText(builder.ToString(), TextView.BufferType.Normal);
                            m_EditText.SetSelection(m_EditText.Text.Length);//设置输入光标到最后，否则会出现闪烁现象
                        }

                        builder = null;
                    }
                }
            }
            argstr = null;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            MotionEventActions action = e.Action;
            if (action == MotionEventActions.Down)
            {
                MainActivity.Instance.MainView.OnMouse();
                MainActivity.Instance.MainView.OnText();
                // Shifts the box by the touch point inside it, e.g. a tap at (30, 12) moves it 30
                // right and 12 down.
                MainActivity.Instance.MainView.wmEditParams.X += (int)e.GetX();
                MainActivity.Instance.MainView.wmEditParams.Y += (int)e.GetY();
            }
            // Returning false leaves the event to the EditText, so cursor placement and focus
            // still work.
            return false;
        }
        
    }
}
