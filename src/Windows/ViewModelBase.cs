/*
 * Base class that raises PropertyChanged for bindings; copying the handler to a local means an
 * unsubscribe between the check and the call cannot leave it null.
 */
using System.ComponentModel;

namespace MyLib.Windows
{
	public abstract class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			var ev = this.PropertyChanged;
			if (ev != null)
				ev(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
