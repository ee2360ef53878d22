#region 名前空間の参照
using System;
using System.Windows.Forms;
#endregion

namespace DorteNor.Mirror.Form
{
	#region クラス
	/// <summary>バージョン情報フォームクラス</summary>
	public class FrmVersion : System.Windows.Forms.Form
	{
		#region フィールド
		#region コントロール
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Button btnOk;
		#endregion
		#endregion
		#region コンストラクタ
		/// <summary>コンストラクタ</summary>
		public FrmVersion()
		{
			this.InitializeComponent();

			// The text is Title, then " Version ", then the four-part version of this form's
			// assembly, for example 1.2.0.0.
			this.lblVersion.Text = Constants.Title + " Version " +
					this.GetType().Assembly.GetName().Version.ToString();
		}

		/// <summary>ウインドウ構築</summary>
		private void InitializeComponent()
		{
			this.lblVersion = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(8, 16);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(224, 24);
			this.lblVersion.TabIndex = 0;
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOk.Location = new System.Drawing.Point(80, 56);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 19);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			// 
			// FrmVersion
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnOk;
			this.ClientSize = new System.Drawing.Size(240, 88);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOk,
																		  this.lblVersion});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmVersion";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "バージョン情報";
			this.ResumeLayout(false);

		}
		#endregion
	}
	#endregion
}
