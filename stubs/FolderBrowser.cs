// 代替コード: 作者の共通ライブラリ DorteNor.Commons はどのパッケージ登録所からも入手できないため、
// FrmConfig が使うメンバだけを持つ小さな代替です。フォルダの選択は
// System.Windows.Forms.FolderBrowserDialog に任せます。
using System.Windows.Forms;

namespace DorteNor.Commons.Form
{
	/// <summary>
	/// フォルダを選択するダイアログです。
	/// </summary>
	public class FolderBrowser
	{
		#region プロパティ
		/// <summary>ダイアログに表示する説明文を取得／設定します。</summary>
		public string Description { get; set; } = "";

		/// <summary>ダイアログを開いたときに選択されているフォルダを取得／設定します。</summary>
		public string StartLocation { get; set; } = "";

		/// <summary>ネットワークフォルダを表示するかどうかを取得／設定します（FolderBrowserDialogには対応する設定がありません）。</summary>
		public bool ShowNetworkFolders { get; set; }

		/// <summary>選択されたフォルダのパスを取得します。</summary>
		public string DirectoryPath { get; private set; } = "";
		#endregion

		#region メソッド
		/// <summary>
		/// ダイアログを表示します。
		/// </summary>
		/// <returns>OKならフォルダが選択されています。</returns>
		public DialogResult ShowDialog()
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.Description = this.Description;
				dialog.SelectedPath = this.StartLocation;
				DialogResult result = dialog.ShowDialog();
				if (result == DialogResult.OK)
				{
					this.DirectoryPath = dialog.SelectedPath;
				}
				return result;
			}
		}
		#endregion
	}
}
