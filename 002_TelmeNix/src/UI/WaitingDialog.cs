/*
 * Shows a waiting dialog with an optional message and closes it again. Show builds a new dialog on
 * every call and keeps only the latest, which is the one Dismiss closes. Dismiss before any Show
 * does nothing.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace TelmeNix.UI
{
    public class WaitingDialog
    {
        Dialog dialog;
        Context context;
        string message = "";

        public WaitingDialog(Context ctx) 
        {
            context = ctx;
        }

        public WaitingDialog(Context ctx, string message)
        {
            context = ctx;
            this.message = message;
        }

        public void Show()
        {
            dialog = new Dialog(context, Resource.Style.WaitingDialogStyle);
            View view = LayoutInflater.From(context).Inflate(Resource.Layout.waiting_dialog, null, false);
            TextView messageText = (TextView)view.FindViewById(Resource.Id.waiting_message);
            dialog.SetContentView(view);
            dialog.Show();
            // An empty message leaves the layout's own text in place.
            if (!string.IsNullOrEmpty(message))
            {
                messageText.Text = message;
            }
            // Width and height are set to wrap content after Show, so the dialog window fits its
            // content.
            WindowManagerLayoutParams attributes = dialog.Window.Attributes;
            attributes.Width = ViewGroup.LayoutParams.WrapContent;
            attributes.Height = ViewGroup.LayoutParams.WrapContent;
            dialog.Window.Attributes = attributes;
        }

        public void Dismiss()
        {
            if (dialog != null)
            {
                dialog.Dismiss();
            }
        }
    }
}
