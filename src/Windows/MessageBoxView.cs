/*
 * Shows the IMessageBoxView dialogs with the WPF MessageBox, owned by the given window or by the
 * application's main window. Each call runs on that window's dispatcher thread.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace MyLib.Windows
{
    public class MessageBoxView : IMessageBoxView
    {
        Window parentWindow;

        public MessageBoxView(Window parentWindow = null)
        {
            // MainWindow is read once here; if it changes later, this instance keeps the old
            // owner.
            this.parentWindow = parentWindow ?? Application.Current.MainWindow;
        }

        void RunInUIThread(Action action)
        {
            var dispatcher = parentWindow.Dispatcher;
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                // Dispatcher.Invoke is synchronous, so the calling thread waits until the box is
                // closed.
                dispatcher.Invoke(action);
            }
        }

        public void ErrorBox(string message)
        {
            RunInUIThread(() =>
                MessageBox.Show(parentWindow, message, "Error", MessageBoxButton.OK, MessageBoxImage.Error));
        }

        public void InfoBox(string message)
        {
            RunInUIThread(() =>
                MessageBox.Show(parentWindow, message, "Info", MessageBoxButton.OK, MessageBoxImage.Information));
        }

        public void WarningBox(string message)
        {
            RunInUIThread(() =>
                MessageBox.Show(parentWindow, message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning));
        }

        public bool? YesNoCancelBox(string message)
        {
            var r = MessageBoxResult.None;
            RunInUIThread(() =>
                r = MessageBox.Show(parentWindow, message, "Question", MessageBoxButton.YesNoCancel, MessageBoxImage.Question));
            switch (r)
            {
                case MessageBoxResult.Yes:
                    return true;
                case MessageBoxResult.No:
                    return false;
                // Cancel, or any other result, maps to null.
                default:
                    return null;
            }
        }
    }
}
