/*
 * Writes a settings file by hand, loads it with MirrorXml.LoadData and runs it once with
 * Scheduler.Execute. It then checks that the target ends up matching the source.
 */
using System.IO;
using DorteNor.Mirror.Data;
using DorteNor.Mirror.Execution;
using Xunit;

namespace DorteNor.Mirror.Tests
{
	public class RunNowTest
	{
		/// <summary>
		/// 今すぐ実行：設定ファイルを読み込み、ミラー先をミラー元と同じ構成にする。
		/// </summary>
		[Fact]
		public void ExecuteMirrorsSettingsFileTargets()
		{
			TestFolder folder = new TestFolder();
			folder.Write("from/a.txt", "a");
			folder.Write("from/sub/deep/b.txt", "b");
			folder.Write("to/gone.txt", "old");
			folder.Write("to/old/c.txt", "old");
			// The file holds one config whose exclusion root is the source folder itself,
			// unchecked and with empty exclusion lists, so nothing is excluded.
			folder.Write("mirror.xml",
				"<MirrorData><Configs><Config ConfigName=\"test\">" +
				"<Target FromFoler=\"" + folder.PathOf("from") + "\" ToFolder=\"" + folder.PathOf("to") + "\">" +
				"<ExcludedFolder FolderName=\"" + folder.PathOf("from") + "\" Checked=\"False\">" +
				"<ExcludedFolders /><ExcludedFiles /><ExcludedExtensions /></ExcludedFolder></Target>" +
				"<Option><EndConfirmation DoConfirmation=\"False\" ConfirmationCase=\"\" ConfiramtionContent=\"\" /></Option>" +
				"</Config></Configs><Schedule Interval=\"1\" LastDate=\"\" NextDate=\"\" /></MirrorData>");

			MirrorData mirrorData = MirrorXml.LoadData(folder.PathOf("mirror.xml"));
			Scheduler.Execute(new MirrorExecution(mirrorData));

			Assert.Equal("a", folder.Read("to/a.txt"));
			Assert.Equal("b", folder.Read("to/sub/deep/b.txt"));
			// Entries found only in the target, gone.txt and old/c.txt, are deleted, and the old
			// folder goes too. The nested sub/deep folder is created to hold b.txt.
			Assert.False(folder.Exists("to/gone.txt"));
			Assert.False(folder.Exists("to/old"));
		}
	}
}
