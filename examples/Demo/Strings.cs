using MyLib.Windows;

namespace Demo
{
	/// <summary>
	/// The example's strings, read from the embedded Strings.json.
	/// </summary>
	public class Strings : LocalizationResourceDictionary
	{
		public Strings()
			: base(typeof(Strings))
		{
		}
	}
}
