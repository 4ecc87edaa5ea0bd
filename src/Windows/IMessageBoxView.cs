/*
 * Shows error, info, warning and yes/no/cancel messages. Extension overloads format the text with
 * string.Format and then forward it to the single-string members.
 */
using System;

namespace MyLib.Windows
{
    public interface IMessageBoxView
    {
        void ErrorBox(string message);

        void InfoBox(string message);

        void WarningBox(string message);

        bool? YesNoCancelBox(string message);
    }

    public static class IMessageBoxViewExtensions
    {
        /// <summary>
        /// A call with only a string binds to the interface member, so braces in that string are
        /// not formatted.
        /// </summary>
        public static void ErrorBox(this IMessageBoxView view, string format, params object[] args)
        {
            view.ErrorBox(string.Format(format, args));
        }

        public static void InfoBox(this IMessageBoxView view, string format, params object[] args)
        {
            view.InfoBox(string.Format(format, args));
        }

        public static void WarningBox(this IMessageBoxView view, string format, params object[] args)
        {
            view.WarningBox(string.Format(format, args));
        }
        
        public static void ErrorBox(this IMessageBoxView view, Exception ex, string format, params object[] args)
        {
            // Appends a newline and ex.ToString(), which includes the exception type, message and
            // stack trace.
            view.ErrorBox(string.Format(format, args) + "\n" + ex.ToString());
        }
    }
}
