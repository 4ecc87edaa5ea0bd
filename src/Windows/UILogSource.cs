/*
 * Logs each message through the inherited log source and then shows it in a message box owned by
 * the application's main window. Info, warning and error boxes are queued to the UI thread without
 * waiting when called from another thread, while the yes/no/cancel question blocks its caller
 * until it returns an answer. Formatted overloads build the string with string.Format and pass it
 * on to the plain-message overload.
 */
using System;
using MyLib.Logging;
using System.Windows;
using System.Windows.Threading;

namespace MyLib.Windows
{
    public class UILogSource : LogSource, IMessageBoxView
    {
        public UILogSource(string name) : base(name) { }

        /// <summary>
        /// Runs the action at once on the dispatcher's own thread; from any other thread it queues
        /// the action and returns before it runs, so worker threads are not held up by an open box.
        /// </summary>
        void RunInUIThread(Action action)
        {
            var dispatcher = Application.Current.Dispatcher;

            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.BeginInvoke(action);
        }

        public void ErrorBox(string message)
        {
            // The entry is logged before the box is queued, so it is recorded even while the box
            // is still waiting to be shown.
            Error(message);
            RunInUIThread(() =>
                {
                    MessageBox.Show(Application.Current.MainWindow, message, "Error", MessageBoxButton.OK, MessageBoxImage.Stop);
                });
        }
        public void ErrorBox(string format, params object[] args)
        {
            ErrorBox(string.Format(format, args));
        }
        public void ErrorBox(Exception ex, string format, params object[] args)
        {
            // The exception text goes on its own line after the formatted message.
            ErrorBox(string.Format(format, args) + "\n" + ex.ToString());
        }
        public void InfoBox(string message)
        {
            Info(message);
            RunInUIThread(() =>
                {
                    MessageBox.Show(Application.Current.MainWindow, message, "Info", MessageBoxButton.OK, MessageBoxImage.Information);
                });
        }
        public void InfoBox(string format, params object[] args)
        {
            InfoBox(string.Format(format, args));
        }
        public void WarningBox(string message)
        {
            Warning(message);
            RunInUIThread(() =>
                {
                    MessageBox.Show(Application.Current.MainWindow, message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                });
        }
        public void WarningBox(string format, params object[] args)
        {
            WarningBox(string.Format(format, args));
        }
        /// <summary>
        /// MessageBoxView reads the main window when it is made, which only the UI thread may do,
        /// so it is made there; Invoke rather than BeginInvoke waits for the answer.
        /// </summary>
        public bool? YesNoCancelBox(string message)
        {
            // Only the question is logged; the user's answer is not.
            Info(message);
            return Application.Current.Dispatcher.Invoke(() =>
                new MessageBoxView().YesNoCancelBox(message));
        }
    }
}
