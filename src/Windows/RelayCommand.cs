/*
 * Implements ICommand by running a delegate given at construction. Its enabled state is a flag set
 * through IsEnabled and is not computed from the command parameter.
 */
using System;
using System.Windows.Input;

namespace MyLib.Windows
{
	public class RelayCommand : ICommand
	{
		readonly Action<object> execute;
		bool isEnabled = true;

		public RelayCommand(Action<object> execute)
		{
			if (execute == null)
				throw new ArgumentNullException("execute");
			this.execute = execute;
		}

		public bool IsEnabled
		{
			get { return isEnabled; }
			// Raises CanExecuteChanged on every set, even when the value is unchanged, so bound
			// controls query CanExecute again.
			set
			{
				isEnabled = value;
				var ev = CanExecuteChanged;
				if (ev != null)
					ev(this, EventArgs.Empty);
			}
		}

		[System.Diagnostics.DebuggerStepThrough]
		public bool CanExecute(object parameter)
		{
			return isEnabled;
		}

		public event EventHandler CanExecuteChanged;

		/// <summary>
		/// Runs the delegate without checking IsEnabled, so only callers that test CanExecute
		/// respect it.
		/// </summary>
		public void Execute(object parameter = null)
		{
			this.execute(parameter);
		}
	}
}
