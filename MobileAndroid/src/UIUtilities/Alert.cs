using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Mobile.DOL.Common;

namespace Mobile.Android.UIUtilities
{
    /// <summary>
    /// An alert dialog builder whose buttons take a plain action; the framework's
    /// EventHandler forms stay available from the base class.
    /// </summary>
    public class Alert : AlertDialog.Builder
    {
        private readonly Context _context;

        public Alert(Context context, string title) : base(context)
        {
            _context = context;
            SetTitle(title);
        }

        public Alert(Context context, string title, string message) : this(context, title)
        {
            SetMessage(message);
        }

        /// <summary>
        /// Shows the service's messages, each by its code's string resource where one exists.
        /// </summary>
        public void SetMessage(List<ResponseMessage> messages)
        {
            SetMessage(MessageAlert.GetMessageText(_context, messages));
        }

        public void SetPositiveButton(string text, Action action = null)
        {
            SetPositiveButton(text, (s, e) => action?.Invoke());
        }

        public void SetNegativeButton(string text, Action action)
        {
            SetNegativeButton(text, (s, e) => action?.Invoke());
        }
    }
}
