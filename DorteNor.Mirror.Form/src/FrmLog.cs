/*
 * Shows one configuration's run log as a list with a single Close button, one line per entry taken
 * from each log's ToString.
 */
#region 名前空間の参照
using System;
using System.Windows.Forms;
using DorteNor.Mirror.Logging;
#endregion

namespace DorteNor.Mirror.Form
{
	#region クラス
	/// <summary>一つの設定の実行ログを表示するフォームクラス</summary>
	public class FrmLog : System.Windows.Forms.Form
	{
		#region フィールド
		#region コントロール
		private System.Windows.Forms.ListBox lstLog;
		private System.Windows.Forms.Panel pnlButton;
		private System.Windows.Forms.Button btnClose;
		#endregion
		#endregion
		#region コンストラクタ
		/// <summary>コンストラクタ</summary>
		/// <param name="logList">表示するログリスト</param>
		public FrmLog(LogList logList)
		{
			this.InitializeComponent();

			// 一行に一つのログ（日時、種別、動作、インデント、対象）を表示する
			this.lstLog.BeginUpdate();
			// BeginUpdate and EndUpdate around the loop hold back repainting until every entry is
			// added, so a long log is drawn once.
			for (int i = 0; i < logList.Count; i++)
			{
				this.lstLog.Items.Add(logList[i].ToString());
			}
			this.lstLog.EndUpdate();
		}

		/// <summary>ウインドウ構築</summary>
		private void InitializeComponent()
		{
			this.lstLog = new System.Windows.Forms.ListBox();
			this.pnlButton = new System.Windows.Forms.Panel();
			this.btnClose = new System.Windows.Forms.Button();
			this.pnlButton.SuspendLayout();
			this.SuspendLayout();
			// 
			// lstLog
			// 
			this.lstLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstLog.HorizontalScrollbar = true;
			this.lstLog.IntegralHeight = false;
			this.lstLog.Name = "lstLog";
			this.lstLog.TabIndex = 0;
			// 
			// pnlButton
			// 
			this.pnlButton.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.btnClose});
			this.pnlButton.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButton.Name = "pnlButton";
			this.pnlButton.Size = new System.Drawing.Size(560, 32);
			this.pnlButton.TabIndex = 1;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(472, 6);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 19);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "閉じる";
			// 
			// FrmLog
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(560, 400);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lstLog,
																		  this.pnlButton});
			this.Name = "FrmLog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ログ";
			this.pnlButton.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
	#endregion
}
