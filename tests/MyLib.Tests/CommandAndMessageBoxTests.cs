/*
 * Tests that RelayCommand passes its parameter on and that IsEnabled controls whether it can run.
 * Also tests the formatting extensions over IMessageBoxView, using a view that records each
 * message with its kind instead of showing a box.
 */
using System;
using System.Collections.Generic;
using MyLib.Windows;
using Xunit;

namespace MyLib.Tests
{
	public class CommandAndMessageBoxTests
	{
		[Fact]
		public void RelayCommandHandsOnTheParameterAndFollowsIsEnabled()
		{
			object received = null;
			var command = new RelayCommand(parameter => received = parameter);
			int changes = 0;
			command.CanExecuteChanged += (sender, e) => changes++;

			command.Execute("go");
			Assert.Equal("go", received);
			Assert.True(command.CanExecute(null));

			command.IsEnabled = false;
			Assert.False(command.CanExecute(null));
			// Exactly one CanExecuteChanged is expected, from the IsEnabled change; Execute and
			// CanExecute must raise none.
			Assert.Equal(1, changes);
		}

		[Fact]
		public void MessageBoxExtensionsFormatTheirArguments()
		{
			var view = new RecordingView();

			view.ErrorBox("{0} failed", "Save");
			view.InfoBox("{0} of {1}", 1, 2);
			view.WarningBox("{0}%", 90);

			Assert.Equal(new[] { "Error: Save failed", "Info: 1 of 2", "Warning: 90%" }, view.Messages);
		}

		[Fact]
		public void ErrorBoxPutsTheExceptionOnALineOfItsOwn()
		{
			var view = new RecordingView();

			view.ErrorBox(new InvalidOperationException("boom"), "{0} failed", "Save");

			// The expected text has the formatted message first, then a newline, then the
			// exception's ToString, which starts with the type name and the message.
			Assert.Equal("Error: Save failed\nSystem.InvalidOperationException: boom", view.Messages[0]);
		}

		class RecordingView : IMessageBoxView
		{
			public List<string> Messages = new List<string>();

			public void ErrorBox(string message)
			{
				this.Messages.Add("Error: " + message);
			}

			public void InfoBox(string message)
			{
				this.Messages.Add("Info: " + message);
			}

			public void WarningBox(string message)
			{
				this.Messages.Add("Warning: " + message);
			}

			public bool? YesNoCancelBox(string message)
			{
				// No test here uses this method; it records nothing and returns null.
				return null;
			}
		}
	}
}
