/*
 * Shows a centred, fixed-size notice while other work runs. It has no buttons and no control box,
 * so the code that shows it must also close it.
 */
#region 名前空間の参照
using System;
using System.Windows.Forms;
#endregion

namespace DorteNor.Mirror.Form
{
	#region クラス
	/// <summary>処理の終了を待つ間メッセージを表示するフォームクラス</summary>
	public class FrmMessage : System.Windows.Forms.Form
	{
		#region フィールド
		#region コントロール
		private System.Windows.Forms.Label lblMessage;
		#endregion
		#endregion
		#region コンストラクタ
		/// <summary>コンストラクタ</summary>
		/// <param name="message">表示するメッセージ</param>
		public FrmMessage(string message)
		{
			this.InitializeComponent();

			this.lblMessage.Text = message;
		}

		/// <summary>ウインドウ構築</summary>
		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.TabIndex = 0;
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// FrmMessage
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(240, 64);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblMessage});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FrmMessage";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Mirror";
			this.ResumeLayout(false);

		}
		#endregion
	}
	#endregion
}
