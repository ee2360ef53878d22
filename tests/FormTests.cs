/*
 * Calls private event handlers of FrmConfig and FrmConfigForExcluding through reflection, in the
 * order the screen would, and checks the settings they change. Call and Field reach only
 * non-public instance members, so each handler or control must exist under the exact name given.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using DorteNor.Mirror.Data;
using DorteNor.Mirror.Form;
using Xunit;

namespace DorteNor.Mirror.Tests
{
	/// <summary>
	/// 設定画面と除外設定画面のイベント処理を、画面と同じ順に呼び出すテストです（X の画面が要ります）。
	/// </summary>
	public class FormTests
	{
		private static void Call(object form, string method, params object[] args)
		{
			try
			{
				form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
			}
			catch (TargetInvocationException e)
			{
				// Rethrowing the inner exception lets Assert.Throws see the handler's own
				// exception type rather than TargetInvocationException.
				throw e.InnerException;
			}
		}

		private static T Field<T>(object form, string name)
		{
			return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
		}

		/// <summary>
		/// 設定名を既にある名前に変えると、OK でその名前が報告され、どちらの名前も変わらない。
		/// </summary>
		[Fact]
		public void TakenConfigNameIsReportedOnOk()
		{
			MirrorData mirrorData = new MirrorData();
			TestFolder.AddConfig(mirrorData, "a", "/from", "/to");
			TestFolder.AddConfig(mirrorData, "b", "/from", "/to");
			MirrorData clone = mirrorData.Clone();
			// The form edits a clone, as the screen does, so names are changed through a
			// collection that owns the configs.
			FrmConfig frmConfig = new FrmConfig(clone, clone.Configs["a"]);

			Field<TextBox>(frmConfig, "txtConfigName").Text = "b";
			// LostFocus raises nothing for the taken name. The clash surfaces only when
			// ValidateConfigName runs for OK, and neither config is renamed.
			Call(frmConfig, "txtConfigName_LostFocus", frmConfig, EventArgs.Empty);

			Assert.Equal("設定名「b」は既に存在します。変更して下さい。",
				Assert.Throws<Exception>(() => Call(frmConfig, "ValidateConfigName")).Message);
			Assert.Equal("a", clone.Configs["a"].ConfigName);
			Assert.Equal("b", clone.Configs["b"].ConfigName);
		}

		/// <summary>
		/// 除外拡張子の名前を編集すると、編集前の拡張子は除外から外れる。
		/// </summary>
		[Fact]
		public void EditedExtensionReplacesOldOne()
		{
			TestFolder folder = new TestFolder();
			folder.Write("from/a.txt", "a");
			MirrorData mirrorData = new MirrorData();
			Folder root = TestFolder.AddConfig(mirrorData, "a", folder.PathOf("from"), folder.PathOf("to")).Target.ExcludedFolder;
			root.Extensions.Add("log", new Extension("log"));
			root.Extensions.Add("bak", new Extension("bak"));
			FrmConfigForExcluding frmExcluding = new FrmConfigForExcluding(mirrorData.Configs["a"].Target);
			frmExcluding.Show();
			ListView list = Field<ListView>(frmExcluding, "lstExcludedExtension");
			// The list's order is not assumed: whichever index, 0 or 1, shows "log" is the one
			// renamed to "tmp".
			int edited = list.Items[0].Text.Equals("log") ? 0 : 1;

			Call(frmExcluding, "lstExcludedExtension_AfterLabelEdit", list, new LabelEditEventArgs(edited, "tmp"));

			Assert.True(root.Extensions.Contains("tmp"));
			Assert.True(root.Extensions.Contains("bak"));
			Assert.False(root.Extensions.Contains("log"));
			frmExcluding.Close();
		}
	}
}
