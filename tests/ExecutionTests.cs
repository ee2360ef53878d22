/*
 * Runs MirrorExecution through Scheduler.Execute on real folders and checks the results on disk.
 * The tests cover which files are copied, which target files are deleted, what exclusions protect,
 * how a checked root skips a config, and how a missing source stops the run. Each test reads the
 * disk right after the call, so it relies on Execute finishing before it returns.
 */
using System;
using DorteNor.Mirror.Data;
using DorteNor.Mirror.Execution;
using DorteNor.Mirror.Logging;
using Xunit;

namespace DorteNor.Mirror.Tests
{
	public class ExecutionTests
	{
		private static void Run(MirrorData mirrorData)
		{
			Scheduler.Execute(new MirrorExecution(mirrorData));
		}

		/// <summary>
		/// 新しいファイル、サイズの違うファイル、同じサイズでミラー元が新しいファイルは複写し、
		/// 同じサイズでミラー元が新しくないファイルは残す。
		/// </summary>
		[Fact]
		public void CopiesOnlyNewChangedOrNewerFiles()
		{
			TestFolder folder = new TestFolder();
			// earlier is two hours ago and later is one hour ago; each same-size pair below gets
			// opposite timestamps.
			DateTime earlier = DateTime.Now.AddHours(-2), later = DateTime.Now.AddHours(-1);
			folder.Write("from/new.txt", "new");
			folder.Write("from/size.txt", "longer");
			folder.Write("to/size.txt", "short");
			System.IO.File.SetLastWriteTime(folder.Write("from/newer.txt", "src"), later);
			System.IO.File.SetLastWriteTime(folder.Write("to/newer.txt", "dst"), earlier);
			System.IO.File.SetLastWriteTime(folder.Write("from/older.txt", "src"), earlier);
			System.IO.File.SetLastWriteTime(folder.Write("to/older.txt", "dst"), later);
			MirrorData mirrorData = new MirrorData();
			TestFolder.AddConfig(mirrorData, "a", folder.PathOf("from"), folder.PathOf("to"));

			// Trace: new.txt is missing in the target, so it is copied. size.txt is 6 bytes
			// against 5, so it is copied. newer.txt is 3 bytes on both sides with the newer
			// source, so it is copied. older.txt is 3 bytes on both sides with the older source,
			// so "dst" stays.
			Run(mirrorData);

			Assert.Equal("new", folder.Read("to/new.txt"));
			Assert.Equal("longer", folder.Read("to/size.txt"));
			Assert.Equal("src", folder.Read("to/newer.txt"));
			Assert.Equal("dst", folder.Read("to/older.txt"));
		}

		/// <summary>
		/// チェックされたフォルダ、除外ファイル、除外拡張子は複写も削除もしない。
		/// </summary>
		[Fact]
		public void ExcludedEntriesAreNeitherCopiedNorRemoved()
		{
			TestFolder folder = new TestFolder();
			folder.Write("from/a.txt", "a");
			folder.Write("from/skip/x.txt", "x");
			folder.Write("from/secret.txt", "src");
			folder.Write("from/b.log", "b");
			folder.Write("to/skip/old.txt", "old");
			folder.Write("to/secret.txt", "dst");
			folder.Write("to/old.log", "old");
			MirrorData mirrorData = new MirrorData();
			Folder root = TestFolder.AddConfig(mirrorData, "a", folder.PathOf("from"), folder.PathOf("to")).Target.ExcludedFolder;
			root.Folders.Add("skip", new Folder("skip"));
			root.Folders["skip"].Checked = true;
			root.Files.Add("secret.txt", new File("secret.txt", true));
			root.Extensions.Add("log", new Extension("log"));

			// Exclusion protects both ways: skip/x.txt is not copied and to/skip/old.txt is not
			// deleted. The checked secret.txt keeps "dst". .log files are neither copied nor
			// deleted, even though old.log has no source.
			Run(mirrorData);

			Assert.Equal("a", folder.Read("to/a.txt"));
			Assert.False(folder.Exists("to/skip/x.txt"));
			Assert.True(folder.Exists("to/skip/old.txt"));
			Assert.Equal("dst", folder.Read("to/secret.txt"));
			Assert.False(folder.Exists("to/b.log"));
			Assert.True(folder.Exists("to/old.log"));
		}

		/// <summary>
		/// ルートがチェックされた設定は実行せず、完了イベントは実行した設定ごとにログリストを持つ。
		/// </summary>
		[Fact]
		public void CheckedRootIsSkippedAndCompleteCarriesRunLogs()
		{
			TestFolder folder = new TestFolder();
			folder.Write("from/a.txt", "a");
			MirrorData mirrorData = new MirrorData();
			TestFolder.AddConfig(mirrorData, "run", folder.PathOf("from"), folder.PathOf("to"));
			// This config's source does not exist, yet no exception follows. With its root
			// checked, the config is skipped before its source is looked at, gets no log entry and
			// creates no target.
			TestFolder.AddConfig(mirrorData, "skipped", folder.PathOf("missing"), folder.PathOf("skipped"))
				.Target.ExcludedFolder.Checked = true;
			MirrorExecution execution = new MirrorExecution(mirrorData);
			LogCollection logs = null;
			execution.Complete += delegate(MirrorData sender, ExecutionCompleteEventArgs e) { logs = e.Logs; };

			Scheduler.Execute(execution);

			Assert.True(logs["run"].HasAction);
			Assert.Null(logs["skipped"]);
			Assert.False(folder.Exists("skipped"));
		}

		/// <summary>
		/// ミラー元のフォルダがない場合は、そのメッセージで中断する。
		/// </summary>
		[Fact]
		public void MissingSourceStopsTheRun()
		{
			TestFolder folder = new TestFolder();
			MirrorData mirrorData = new MirrorData();
			TestFolder.AddConfig(mirrorData, "a", folder.PathOf("missing"), folder.PathOf("to"));

			Exception exception = Assert.Throws<Exception>(() => Run(mirrorData));

			Assert.Equal("ミラー元のフォルダが存在しません。", exception.Message);
			Assert.False(folder.Exists("to"));
		}
	}
}
