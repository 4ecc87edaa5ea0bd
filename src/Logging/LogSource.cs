using System.Diagnostics;

namespace MyLib.Logging
{
	/// <summary>
	/// Writes messages through System.Diagnostics.Trace, each with the name of its source.
	/// </summary>
	public class LogSource
	{
		readonly string name;

		public LogSource(string name)
		{
			this.name = name;
		}

		public void Error(string message)
		{
			Trace.TraceError("{0}: {1}", this.name, message);
		}

		public void Info(string message)
		{
			Trace.TraceInformation("{0}: {1}", this.name, message);
		}

		public void Warning(string message)
		{
			Trace.TraceWarning("{0}: {1}", this.name, message);
		}
	}
}
