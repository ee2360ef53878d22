/*
 * Lets the user register a license key, or only confirm one that is already registered. The
 * constructor's flag locks the key box and lets OK close the dialog without checking any key.
 * Otherwise OK passes the typed text and the program folder to KeyManager.SetKey, and the dialog
 * closes with OK only when that call returns true.
 */
#region 名前空間の参照
using System;
using System.Windows.Forms;
using DorteNor.Mirror.License;
#endregion

namespace DorteNor.Mirror.Form
{
	#region クラス
	/// <summary>ライセンス登録フォームクラス</summary>
	public class FrmLicense : System.Windows.Forms.Form
	{
		#region フィールド
		#region コントロール
		private System.Windows.Forms.GroupBox grpLicenseKey;
		private System.Windows.Forms.TextBox txtLicenseKey;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		#endregion
		/// <summary>ライセンスが登録済みかどうか</summary>
		private bool isLegal;
		#endregion
		#region コンストラクタ
		/// <summary>コンストラクタ</summary>
		/// <param name="isLegal">ライセンスが登録済みかどうか</param>
		public FrmLicense(bool isLegal)
		{
			this.InitializeComponent();

			this.isLegal = isLegal;
			if (isLegal)
			{
				// 登録済みの場合は入力させない
				this.grpLicenseKey.Text = "ライセンスは登録されています。";
				this.txtLicenseKey.Enabled = false;
			}
		}

		/// <summary>ウインドウ構築</summary>
		private void InitializeComponent()
		{
			this.grpLicenseKey = new System.Windows.Forms.GroupBox();
			this.txtLicenseKey = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpLicenseKey.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpLicenseKey
			// 
			this.grpLicenseKey.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.txtLicenseKey});
			this.grpLicenseKey.Location = new System.Drawing.Point(8, 8);
			this.grpLicenseKey.Name = "grpLicenseKey";
			this.grpLicenseKey.Size = new System.Drawing.Size(304, 40);
			this.grpLicenseKey.TabIndex = 0;
			this.grpLicenseKey.TabStop = false;
			this.grpLicenseKey.Text = "ライセンスキー";
			// 
			// txtLicenseKey
			// 
			this.txtLicenseKey.Location = new System.Drawing.Point(8, 16);
			this.txtLicenseKey.Name = "txtLicenseKey";
			this.txtLicenseKey.Size = new System.Drawing.Size(288, 19);
			this.txtLicenseKey.TabIndex = 0;
			this.txtLicenseKey.Text = "";
			// 
			// btnOk
			// 
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOk.Location = new System.Drawing.Point(144, 56);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 19);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(232, 56);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 19);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "キャンセル";
			// 
			// FrmLicense
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(320, 82);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOk,
																		  this.grpLicenseKey});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmLicense";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ライセンス登録";
			this.grpLicenseKey.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region イベントハンドラ
		/// <summary>OKを選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// 登録済みでなければ、キーが受け付けられた場合のみ閉じる
			if (this.isLegal || KeyManager.SetKey(this.txtLicenseKey.Text, Application.StartupPath))
			{
				// Setting DialogResult closes the dialog when it is shown modally. btnOk has no
				// DialogResult of its own, so a refused key leaves the dialog open.
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				MessageBox.Show(Constants.MessageDifferentLicense);
			}
		}
		#endregion
	}
	#endregion
}
