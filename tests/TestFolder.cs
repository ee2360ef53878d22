/*
 * Gives each test its own empty folder under the system temp directory and resolves every read,
 * write and existence check against it by relative path. It also loads a minimal settings file and
 * adds configs the same way the screen does, so tests start from a saveable state.
 */
using System;
using System.IO;
using DorteNor.Mirror.Data;
using Xunit;

// Data の XmlDocument と Scheduler は静的に共有されるため、テストは順に実行する
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorteNor.Mirror.Tests
{
	/// <summary>
	/// テストごとの一時フォルダと、その中のファイル操作をまとめたクラスです。
	/// </summary>
	internal class TestFolder
	{
		internal readonly string Root;

		internal TestFolder()
		{
			// The GUID in "N" format is 32 hex digits without hyphens, so each instance gets a
			// distinct folder.
			this.Root = Path.Combine(Path.GetTempPath(), "mirror-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(this.Root);
		}

		internal string PathOf(string relative)
		{
			return Path.Combine(this.Root, relative);
		}

		internal string Write(string relative, string text)
		{
			string path = this.PathOf(relative);
			// Creates missing parent folders first, so a nested path such as "sub/a.txt" can be
			// written.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			System.IO.File.WriteAllText(path, text);
			return path;
		}

		internal string Read(string relative)
		{
			return System.IO.File.ReadAllText(this.PathOf(relative));
		}

		internal bool Exists(string relative)
		{
			// Returns true for either a file or a folder at that path.
			return System.IO.File.Exists(this.PathOf(relative)) || Directory.Exists(this.PathOf(relative));
		}

		/// <summary>
		/// 空の設定ファイルを書いて読み込み、保存できる状態のミラーデータを返します。
		/// </summary>
		internal MirrorData LoadEmptySettings(string fileName)
		{
			this.Write(fileName, "<MirrorData><Configs /><Schedule Interval=\"1\" LastDate=\"\" NextDate=\"\" /></MirrorData>");
			return MirrorXml.LoadData(this.PathOf(fileName));
		}

		/// <summary>
		/// 画面の項目追加と同じ手順で設定を追加し、ミラー元とミラー先を設定します。
		/// </summary>
		internal static Config AddConfig(MirrorData mirrorData, string name, string fromFolder, string toFolder)
		{
			Config config = new Config(name);
			mirrorData.Configs.Add(name, config);
			config.Target.FromFolder = fromFolder;
			config.Target.ToFolder = toFolder;
			// The excluded-folder tree is rooted at the source folder.
			config.Target.ExcludedFolder = new Folder(fromFolder);
			return config;
		}
	}
}
