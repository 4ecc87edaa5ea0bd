/*
 * Exercises the JSON-backed ResourceManager: the embedded default strings, a culture file layered
 * on top of them, encoding detection from a byte-order mark, and the exceptions for a missing
 * resource or bad JSON. Because the helper deletes the culture folder before GetString runs, the
 * tests rely on culture files being read while the manager is constructed. So CurrentUICulture is
 * switched only around the constructor.
 */
using System.Globalization;
using System.IO;
using System.Text;
using MyLib.Localization;
using Xunit;

namespace MyLib.Tests
{
	/// <summary>
	/// Reads the embedded MyLib.Tests.Strings.json, and culture files written beside the test
	/// assembly for the length of one test.
	/// </summary>
	public class ResourceManagerTests
	{
		[Fact]
		public void GetStringReadsTheEmbeddedJsonAndAnswersAnUnknownKeyWithItself()
		{
			var manager = new ResourceManager(typeof(ResourceManagerTests), "Strings");

			Assert.Equal("Hello", manager.GetString("Hello"));
			Assert.Equal("Missing", manager.GetString("Missing"));
		}

		[Fact]
		public void ParentCultureFileOverridesEntriesButNotWithNull()
		{
			// With UI culture fr-FR and the file in the fr folder, the parent culture's file is
			// expected to apply. The null for Bye must leave that key answering with itself.
			var manager = LoadWithCultureFile("fr-FR", "fr", "{ \"Hello\": \"Bonjour\", \"Bye\": null }", Encoding.UTF8);

			Assert.Equal("Bonjour", manager.GetString("Hello"));
			Assert.Equal("Bye", manager.GetString("Bye"));
		}

		[Fact]
		public void Utf16CultureFileIsReadThroughItsByteOrderMark()
		{
			var manager = LoadWithCultureFile("de", "de", "{ \"Hello\": \"Grüß dich\" }", Encoding.Unicode);

			Assert.Equal("Grüß dich", manager.GetString("Hello"));
		}

		[Fact]
		public void MissingResourceAndMalformedJsonThrow()
		{
			Assert.Throws<System.Resources.MissingManifestResourceException>(() => new ResourceManager(typeof(ResourceManagerTests), "Absent"));
			// Truncated JSON is expected to surface as InvalidDataException rather than the
			// parser's JsonException.
			Assert.Throws<InvalidDataException>(() => LoadWithCultureFile("it", "it", "{ \"Hello\": ", Encoding.UTF8));
		}

		static ResourceManager LoadWithCultureFile(string uiCulture, string folder, string json, Encoding encoding)
		{
			var dir = Path.Combine(Path.GetDirectoryName(typeof(ResourceManagerTests).Assembly.Location), folder);
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "Strings.json"), json, encoding);
			var saved = CultureInfo.CurrentUICulture;
			try
			{
				CultureInfo.CurrentUICulture = new CultureInfo(uiCulture);
				return new ResourceManager(typeof(ResourceManagerTests), "Strings");
			}
			finally
			{
				// This runs even when construction throws, as in the malformed-JSON case, so later
				// tests never see the changed culture or the leftover folder.
				CultureInfo.CurrentUICulture = saved;
				Directory.Delete(dir, true);
			}
		}
	}
}
