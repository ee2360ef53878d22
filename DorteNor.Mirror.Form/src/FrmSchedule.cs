/*
 * Edits the run interval, in minutes, of the MirrorData passed in. The constructor copies
 * Schedule.Interval into the spinner. OK writes the value back into that same object and closes
 * with OK, while Cancel closes without touching it.
 */
#region 名前空間の参照
using System;
using System.Windows.Forms;
using DorteNor.Mirror.Data;
#endregion

namespace DorteNor.Mirror.Form
{
	#region クラス
	/// <summary>スケジュール設定フォームクラス</summary>
	public class FrmSchedule : System.Windows.Forms.Form
	{
		#region フィールド
		#region コントロール
		private System.Windows.Forms.GroupBox grpInterval;
		private System.Windows.Forms.NumericUpDown nudInterval;
		private System.Windows.Forms.Label lblMinute;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		#endregion
		/// <summary>ミラーデータ</summary>
		private MirrorData mirrorData;
		#endregion
		#region コンストラクタ
		/// <summary>コンストラクタ</summary>
		/// <param name="mirrorData">操作対象のミラーデータ</param>
		public FrmSchedule(MirrorData mirrorData)
		{
			this.InitializeComponent();

			this.mirrorData = mirrorData;
			// The stored interval must lie within the spinner's range of 1 to 99999, or setting
			// Value throws ArgumentOutOfRangeException.
			this.nudInterval.Value = (decimal)mirrorData.Schedule.Interval;
		}

		/// <summary>ウインドウ構築</summary>
		private void InitializeComponent()
		{
			this.grpInterval = new System.Windows.Forms.GroupBox();
			this.nudInterval = new System.Windows.Forms.NumericUpDown();
			this.lblMinute = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpInterval.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudInterval)).BeginInit();
			this.SuspendLayout();
			// 
			// grpInterval
			// 
			this.grpInterval.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.nudInterval,
																					  this.lblMinute});
			this.grpInterval.Location = new System.Drawing.Point(8, 8);
			this.grpInterval.Name = "grpInterval";
			this.grpInterval.Size = new System.Drawing.Size(224, 48);
			this.grpInterval.TabIndex = 0;
			this.grpInterval.TabStop = false;
			this.grpInterval.Text = "実行間隔";
			// 
			// nudInterval
			// 
			this.nudInterval.Location = new System.Drawing.Point(8, 18);
			this.nudInterval.Maximum = new decimal(new int[] {99999, 0, 0, 0});
			this.nudInterval.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.nudInterval.Name = "nudInterval";
			this.nudInterval.Size = new System.Drawing.Size(120, 19);
			this.nudInterval.TabIndex = 0;
			this.nudInterval.Value = new decimal(new int[] {1, 0, 0, 0});
			// 
			// lblMinute
			// 
			this.lblMinute.Location = new System.Drawing.Point(136, 20);
			this.lblMinute.Name = "lblMinute";
			this.lblMinute.Size = new System.Drawing.Size(32, 16);
			this.lblMinute.TabIndex = 1;
			this.lblMinute.Text = "分";
			// 
			// btnOk
			// 
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOk.Location = new System.Drawing.Point(64, 64);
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
			this.btnCancel.Location = new System.Drawing.Point(152, 64);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 19);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "キャンセル";
			// 
			// FrmSchedule
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(240, 90);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOk,
																		  this.grpInterval});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmSchedule";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "スケジュール設定";
			this.grpInterval.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudInterval)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#region イベントハンドラ
		/// <summary>OKを選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// 実行間隔（分）を反映する
			this.mirrorData.Schedule.Interval = (double)this.nudInterval.Value;
			this.DialogResult = DialogResult.OK;
		}
		#endregion
	}
	#endregion
}
