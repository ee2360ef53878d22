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
			Folder root = config.Target.ExcludedFolder;
			root.Folders.Add("skip", new Folder("skip"));
			root.Folders["skip"].Checked = true;
			root.Folders.Add("sub", new Folder("sub"));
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
			Assert.Same(loadedRoot, loadedRoot.Folders["sub"].ParentFolder);
			Assert.True(loadedRoot.Folders["sub"].Files["secret.txt"].Checked);
			Assert.Equal("log", loadedRoot.Extensions["log"].ToString());
		}
	}
}
