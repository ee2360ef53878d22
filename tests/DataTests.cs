/*
 * Checks the settings model in memory and through MirrorXml. Configs that are saved and loaded
 * back keep their folders, end-confirmation options and exclusion tree. Config names act as
 * collection keys, clones are edited apart from the original, and an emptied exclusion folder
 * drops out unless it is checked. These tests read IsNew false as the sign that unsaved changes
 * exist.
 */
using System;
using DorteNor.Mirror.Data;
using Xunit;

namespace DorteNor.Mirror.Tests
{
	public class DataTests
	{
		/// <summary>
		/// 新しいコンストラクタで作った設定と除外設定が、保存して読み込んでも同じ値を持つ。
		/// </summary>
		[Fact]
		public void NewSettingAndExclusionsSurviveSaveAndLoad()
		{
			TestFolder folder = new TestFolder();
			MirrorData mirrorData = folder.LoadEmptySettings("mirror.xml");
			Config config = TestFolder.AddConfig(mirrorData, "設定A", "/from", "/to");
			config.Option.EndConfirmation.DoConfirmation = true;
			config.Option.EndConfirmation.ConfirmationCase = "rdoConfirmCaseError";
			config.Option.EndConfirmation.ConfirmationContent = "rdoConfirmLog";
			// ExcludedFolder is the root of the exclusion tree. The load below shows that it
			// carries the source path "/from" as its name and is itself unchecked.
			Folder root = config.Target.ExcludedFolder;
			root.Folders.Add("skip", new Folder("skip"));
			root.Folders["skip"].Checked = true;
			root.Folders.Add("sub", new Folder("sub"));
			// The second File argument sets Checked, and the load at the end still finds it true.
			root.Folders["sub"].Files.Add("secret.txt", new File("secret.txt", true));
			root.Extensions.Add("log", new Extension("log"));
			Assert.False(mirrorData.IsNew);

			MirrorXml.SaveData(folder.PathOf("mirror.xml"), mirrorData);
			MirrorData loaded = MirrorXml.LoadData(folder.PathOf("mirror.xml"));

			Config loadedConfig = loaded.Configs["設定A"];
			Assert.Equal("/from", loadedConfig.Target.FromFolder);
			Assert.Equal("/to", loadedConfig.Target.ToFolder);
			Assert.True(loadedConfig.Option.EndConfirmation.DoConfirmation);
			Assert.Equal("rdoConfirmCaseError", loadedConfig.Option.EndConfirmation.ConfirmationCase);
			Assert.Equal("rdoConfirmLog", loadedConfig.Option.EndConfirmation.ConfirmationContent);
			Folder loadedRoot = loadedConfig.Target.ExcludedFolder;
			Assert.Equal("/from", loadedRoot.FolderName);
			Assert.False(loadedRoot.Checked);
			Assert.True(loadedRoot.Folders["skip"].Checked);
			// Same, not Equal: loading must rebuild each child's ParentFolder as a link to the
			// very root object it was read under.
			Assert.Same(loadedRoot, loadedRoot.Folders["sub"].ParentFolder);
			Assert.True(loadedRoot.Folders["sub"].Files["secret.txt"].Checked);
			// The extension key is stored without a dot, and ToString gives that bare key back.
			Assert.Equal("log", loadedRoot.Extensions["log"].ToString());
		}

		/// <summary>
		/// 空になった未チェックのフォルダは親から外れ、チェックされたフォルダは残る。
		/// </summary>
		[Fact]
		public void EmptiedFolderLeavesParentUnlessChecked()
		{
			MirrorData mirrorData = new MirrorData();
			Folder root = TestFolder.AddConfig(mirrorData, "a", "/from", "/to").Target.ExcludedFolder;
			root.Folders.Add("plain", new Folder("plain"));
			root.Folders["plain"].Files.Add("x.txt", new File("x.txt", true));
			root.Folders.Add("checked", new Folder("checked"));
			root.Folders["checked"].Checked = true;
			root.Folders["checked"].Files.Add("x.txt", new File("x.txt", true));

			// Each folder held one file, so both become empty. The unchecked "plain" is dropped
			// from root.Folders, while "checked" stays because it is excluded in its own right.
			root.Folders["plain"].Files.Remove("x.txt");
			root.Folders["checked"].Files.Remove("x.txt");

			Assert.False(root.Folders.Contains("plain"));
			Assert.True(root.Folders.Contains("checked"));
		}

		/// <summary>
		/// 名前の変更は新しい名前で引けるようにし、既にある名前への変更は元の名前を残す。
		/// </summary>
		[Fact]
		public void RenamedSettingIsKeptUnderNewName()
		{
			MirrorData mirrorData = new MirrorData();
			TestFolder.AddConfig(mirrorData, "a", "/from", "/to");
			TestFolder.AddConfig(mirrorData, "b", "/from", "/to");
			// 画面と同じく、読み込み直した設定（所属コレクションを持つ）で名前を変える
			MirrorData clone = mirrorData.Clone();

			// Renaming rekeys the collection: "a" can no longer be looked up, and "c" finds the
			// same Config.
			clone.Configs["a"].ConfigName = "c";
			// Taking a name already in use throws ArgumentException and leaves "b" under its old
			// key and name.
			Assert.Throws<ArgumentException>(() => clone.Configs["b"].ConfigName = "c");

			Assert.False(clone.Configs.Contains("a"));
			Assert.Equal("c", clone.Configs["c"].ConfigName);
			Assert.Equal("b", clone.Configs["b"].ConfigName);
		}

		/// <summary>
		/// 追加と削除は、コレクションと保存されるXMLの両方に反映される。
		/// </summary>
		[Fact]
		public void RemoveAndAddKeepCollectionAndXmlInStep()
		{
			TestFolder folder = new TestFolder();
			MirrorData mirrorData = folder.LoadEmptySettings("mirror.xml");
			TestFolder.AddConfig(mirrorData, "a", "/from", "/to");
			TestFolder.AddConfig(mirrorData, "b", "/from", "/to");
			// Trace: adding a and b gives 2, removing a gives 1, and adding c gives 2 again. The
			// saved file must agree with the collection and hold only b and c.
			mirrorData.Configs.Remove("a");
			TestFolder.AddConfig(mirrorData, "c", "/from", "/to");

			MirrorXml.SaveData(folder.PathOf("mirror.xml"), mirrorData);
			MirrorData loaded = MirrorXml.LoadData(folder.PathOf("mirror.xml"));

			Assert.Equal(2, mirrorData.Configs.Count);
			Assert.Equal(2, loaded.Configs.Count);
			Assert.False(loaded.Configs.Contains("a"));
			Assert.True(loaded.Configs.Contains("b"));
			Assert.True(loaded.Configs.Contains("c"));
		}

		/// <summary>
		/// 複製は未保存の変更があることを引き継ぎ、複製への変更は元のデータに及ばず、
		/// 元のデータを保存した後でも複製を保存できる。
		/// </summary>
		[Fact]
		public void CloneIsEditedAloneAndSavedAfterOriginal()
		{
			TestFolder folder = new TestFolder();
			MirrorData mirrorData = folder.LoadEmptySettings("mirror.xml");
			TestFolder.AddConfig(mirrorData, "a", "/from", "/to");
			Assert.False(mirrorData.Clone().IsNew);
			MirrorXml.SaveData(folder.PathOf("mirror.xml"), mirrorData);

			MirrorData clone = mirrorData.Clone();
			clone.Configs["a"].ConfigName = "b";
			clone.Configs["b"].Target.ToFolder = "/other";
			// Saving the clone to the file the original was just saved to must succeed and replace
			// its contents, as the reload under "b" shows.
			MirrorXml.SaveData(folder.PathOf("mirror.xml"), clone);

			Assert.Equal("a", mirrorData.Configs["a"].ConfigName);
			Assert.Equal("/to", mirrorData.Configs["a"].Target.ToFolder);
			Assert.Equal("/other", MirrorXml.LoadData(folder.PathOf("mirror.xml")).Configs["b"].Target.ToFolder);
		}

		/// <summary>
		/// 差し替えたスケジュールは保存され、その後の変更も未保存の変更として数えられる。
		/// </summary>
		[Fact]
		public void ReplacedScheduleIsSavedAndTracked()
		{
			TestFolder folder = new TestFolder();
			MirrorData mirrorData = folder.LoadEmptySettings("mirror.xml");
			MirrorData other = new MirrorData();
			other.Schedule.Interval = 5;

			// After the swap, the save must write the new schedule's 5 minutes. The change to 6
			// made afterwards is not in the file but must still count as an unsaved change.
			mirrorData.Schedule = other.Schedule;
			MirrorXml.SaveData(folder.PathOf("mirror.xml"), mirrorData);
			mirrorData.Schedule.Interval = 6;

			Assert.Equal(5, MirrorXml.LoadData(folder.PathOf("mirror.xml")).Schedule.Interval);
			Assert.False(mirrorData.IsNew);
		}

		/// <summary>
		/// 誰も変更を待っていないコレクションにも追加できる。
		/// </summary>
		[Fact]
		public void UnlistenedCollectionTakesAdditions()
		{
			// This collection is created on its own, with no owning folder or data object
			// listening for changes, and Add must still work.
			ExtensionCollection extensions = new ExtensionCollection();

			extensions.Add("log", new Extension("log"));

			Assert.True(extensions.Contains("log"));
		}
	}
}
