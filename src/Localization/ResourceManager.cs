/*
 * Loads a table of localized values from JSON into one dictionary and answers lookups by key. The
 * constructor first reads an embedded manifest resource named after the set, which must exist. It
 * then reads at most one culture-specific JSON file from a folder beside the assembly, and that
 * file's entries overwrite keys of the same name. All loading goes through LoadFromStream.
 * GetString returns the stored value as a string, or the key itself when the key is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using Microsoft.CSharp.RuntimeBinder;
using MyLib.IO;
using MyLib.Json;
using System.Threading;
using System.Globalization;

namespace MyLib.Localization
{
	class ResourceManager : IEnumerable<KeyValuePair<string,object>>
	{
		/// <summary>
		/// Shared by every load; a later load replaces an earlier value for the same key, and null
		/// JSON values are skipped so the earlier value stays.
		/// </summary>
		Dictionary<string, object> dict = new Dictionary<string, object>();

		/// <param name="type">
		/// リソースが格納されているアセンブリ(拡張子除く)と同一の名前空間に存在している型を指定してください</param>
		/// <param name="resourceSetName">リソースの名前。</param>
		public ResourceManager(Type type, string resourceSetName)
		{
			// 基本的にはリソースを使って読み込む
			var resName = resourceSetName + ".json";
			// The embedded resource is loaded first and is required, so a culture file can only
			// add keys or override them.
			this.LoadResource(type, resName);

			// アセンブリと同じフォルダから、カルチャごとのファイルを探す。
			var dirname = new Uri(type.Assembly.CodeBase).LocalPath;
			dirname = Path.GetDirectoryName(dirname);
			// Walks from the current UI culture up through its parents, for example "ja-JP" then
			// "ja", and stops at the invariant culture, whose name is empty.
			for (CultureInfo cultureInfo = Thread.CurrentThread.CurrentUICulture; cultureInfo != null && !string.IsNullOrEmpty(cultureInfo.Name); cultureInfo = cultureInfo.Parent)
			{
				// For set "Messages" and culture "ja-JP" this gives "ja-JP/Messages.json"; the
				// return below means only the most specific existing file is loaded.
				resName = string.Format("{1}/{0}.json", resourceSetName, cultureInfo.Name);
				var path = Path.Combine(dirname, resName);
				if (File.Exists(path))
				{
					this.LoadFile(path);
					return;
				}
			}
		}

		public string GetString(string name)
		{
			object result;
			if (this.dict.TryGetValue(name, out result))
			{
				return Convert.ToString(result);
			}
			else
			{
				// Falling back to the key means an untranslated entry shows as its own name
				// instead of failing.
				return name;
			}
		}

		private void LoadFile(string path)
		{
			using (var stream = File.OpenRead(path))
			{
				try
				{
					this.LoadFromStream(stream);
				}
				catch (Exception e)
				{
					// Any parse failure is rethrown with the file path attached; the original
					// exception is kept as the inner exception.
					throw new InvalidDataException("Invalid file format when reading " + path, e);
				}
			}
		}

		private void LoadResource(Type type, string name)
		{
			using (var stream = type.Assembly.GetManifestResourceStream(type, name))
			{
				if (stream == null)
				{
					throw new MissingManifestResourceException(name + " not found");
				}
				try
				{
					this.LoadFromStream(stream);
				}
				catch (Exception e)
				{
					throw new InvalidDataException("Invalid file format when reading resource " + name, e);
				}
			}
		}

		private void LoadFromStream(Stream stream)
		{
			var encoding = stream.ReadTextEncoding();
			var json = DynamicJson.Parse(stream, encoding) as DynamicJson;
			foreach (string name in json.GetDynamicMemberNames())
			{
				// The parsed object is indexed dynamically by member name; a value is copied only
				// when it is non-null.
				object value = ((dynamic)json)[name];
				if (value != null)
					dict[name] = value;
			}
		}

		#region IEnumerable<KeyValuePair<string,object>> メンバ

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			return this.dict.GetEnumerator();
		}

		#endregion

		#region IEnumerable メンバ

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion
	}
}
