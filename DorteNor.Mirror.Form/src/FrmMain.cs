/*
 * Main window of a folder-mirroring tool. It lists the mirror configs held in a MirrorData and
 * loads and saves them as XML through MirrorXml. Configs and schedules are edited in modal dialogs
 * that work on clones, and one-off or scheduled runs start through the static Scheduler. Progress
 * comes back through MirrorExecution and Scheduler events, which update the status bar and tray
 * text. An action that must wait for a running schedule to stop is stored in the process delegate
 * before Scheduler.Stop is called; Scheduler_Stopped later closes the message form and invokes
 * that continuation. Closing the window only hides it to the tray, and real shutdown goes through
 * Exit.
 */
#region 名前空間の参照
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using DorteNor.Mirror.Data;
using DorteNor.Mirror.Execution;
using DorteNor.Mirror.Form;
using DorteNor.Mirror.License;
#endregion

namespace DorteNor.Mirror.Form
{
	#region クラス
	/// <summary>mainフォームクラス</summary>
	public class FrmMain : System.Windows.Forms.Form
	{
		#region デリゲート
		/// <summary>処理用デリゲート</summary>
		private delegate void Process();
		#endregion 
		#region フィールド
		#region コントロール
		private System.Windows.Forms.ColumnHeader clmName;
		private System.Windows.Forms.MainMenu mnuMain;
		/// <summary>
		/// Each row shows one config as name, source folder and destination folder. The name in
		/// column 0 is the key used to find the config in mirrorData.Configs.
		/// </summary>
		private System.Windows.Forms.ListView lstMirror;
		private System.Windows.Forms.MenuItem mnuEditConfigRemove;
		private System.Windows.Forms.MenuItem mnuEditConfigAdd;
		private System.Windows.Forms.MenuItem mnuEditConfigEdit;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuFileOpen;
		private System.Windows.Forms.MenuItem mnuFileOverWrite;
		private System.Windows.Forms.MenuItem mnuFileWrite;
		private System.Windows.Forms.MenuItem mnuEdit;
		private System.Windows.Forms.MenuItem mnuProject;
		private System.Windows.Forms.MenuItem mnuProjectSchedule;
		private System.Windows.Forms.MenuItem mnuProjectExecute;
		private System.Windows.Forms.ColumnHeader clmFromFolder;
		private System.Windows.Forms.OpenFileDialog dlgFileOpen;
		private System.Windows.Forms.SaveFileDialog dlgFileSave;
		private System.Windows.Forms.MenuItem mnuFileLine01;
		private System.Windows.Forms.ColumnHeader clmToFolder;
		private System.Windows.Forms.StatusBar stbProcess;
		/// <summary>
		/// Shown only while the window is hidden. Its Text always matches the status bar through
		/// SetExecutionState.
		/// </summary>
		private System.Windows.Forms.NotifyIcon nicTaskTray;
		private System.Windows.Forms.ContextMenu mnuTaskTray;
		private System.Windows.Forms.MenuItem mnuTaskTrayConfig;
		private System.Windows.Forms.MenuItem mnuFileExit;
		private System.Windows.Forms.MenuItem mnuFileLine02;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem mnuTaskTrayExit;
		/// <summary>
		/// Shares F4 with mnuProjectScheduleRun. Every place that sets their Enabled flags sets
		/// them opposite, so F4 either starts or stops the schedule.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuProjectStop;
		private System.Windows.Forms.MenuItem mnuProjectLine01;
		private System.Windows.Forms.MenuItem mnuProjectScheduleRun;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuHelpIndex;
		private System.Windows.Forms.MenuItem mnuHelpLine01;
		private System.Windows.Forms.MenuItem mnuHelpVersion;
		private MenuItem mnuHelpLisence;
        #endregion
        /// <summary>ファイル名</summary>
        private string fileName;
		/// <summary>ミラーデータ</summary>
		private MirrorData mirrorData;
		/// <summary>メッセージフォーム</summary>
		private FrmMessage frmMessage;
		/// <summary>ヘルプ参照用</summary>
		private System.Windows.Forms.HelpProvider hlpProvider;
		/// <summary>処理</summary>
        private Process process;
        /// <summary>
        /// Set from the stored key at startup and set to true after a first successful registration
        /// in mnuHelpLicense_Click; it is passed to FrmLicense.
        /// </summary>
        private bool isLegal = false;
		#endregion
		 #region コンストラクタ
		/// <summary>コンストラクタ</summary>
		public FrmMain()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			this.InitializeComponent();

			this.mirrorData = new MirrorData();
			// NewData marks data that has never been saved to a file. SaveData compares fileName
			// against it to decide whether overwrite must ask for a path.
			this.fileName = Constants.NewData;
			this.Text = Constants.Title + " - [" + this.fileName + "]";
			// Created once and reused: StopExecution shows it modally and Scheduler_Stopped closes
			// it.
			this.frmMessage = new FrmMessage(Constants.MessageEnding);
			// Starts as the no-op so Scheduler_Stopped and mirrorExecution_Complete can invoke
			// process without a null check.
			this.process = new Process(DummyMethod);

			// Scheduler's events are static, so the form subscribes to them once here rather than
			// per execution.
			Scheduler.Stopped += new EventHandler(Scheduler_Stopped);
			Scheduler.StoppedByException += new StopByExceptionEventHandler(Scheduler_StoppedByException);

            // The license key is read from the application's startup folder and checked once.
            this.isLegal = KeyManager.CheckLicenseKey(
                    KeyManager.GetKey(Application.StartupPath));
        }

		/// <summary>使用中のリソースを解放する</summary>
		/// <param name="disposing">マネージリソースを解放するかどうか</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>ウインドウ構築</summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmMain));
			this.lstMirror = new System.Windows.Forms.ListView();
			this.clmName = new System.Windows.Forms.ColumnHeader();
			this.clmFromFolder = new System.Windows.Forms.ColumnHeader();
			this.clmToFolder = new System.Windows.Forms.ColumnHeader();
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuFileOpen = new System.Windows.Forms.MenuItem();
			this.mnuFileLine01 = new System.Windows.Forms.MenuItem();
			this.mnuFileOverWrite = new System.Windows.Forms.MenuItem();
			this.mnuFileWrite = new System.Windows.Forms.MenuItem();
			this.mnuFileLine02 = new System.Windows.Forms.MenuItem();
			this.mnuFileExit = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuEditConfigAdd = new System.Windows.Forms.MenuItem();
			this.mnuEditConfigEdit = new System.Windows.Forms.MenuItem();
			this.mnuEditConfigRemove = new System.Windows.Forms.MenuItem();
			this.mnuProject = new System.Windows.Forms.MenuItem();
			this.mnuProjectScheduleRun = new System.Windows.Forms.MenuItem();
			this.mnuProjectSchedule = new System.Windows.Forms.MenuItem();
			this.mnuProjectStop = new System.Windows.Forms.MenuItem();
			this.mnuProjectLine01 = new System.Windows.Forms.MenuItem();
			this.mnuProjectExecute = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuHelpIndex = new System.Windows.Forms.MenuItem();
			this.mnuHelpLine01 = new System.Windows.Forms.MenuItem();
			this.mnuHelpLisence = new System.Windows.Forms.MenuItem();
			this.mnuHelpVersion = new System.Windows.Forms.MenuItem();
			this.dlgFileOpen = new System.Windows.Forms.OpenFileDialog();
			this.dlgFileSave = new System.Windows.Forms.SaveFileDialog();
			this.stbProcess = new System.Windows.Forms.StatusBar();
			this.nicTaskTray = new System.Windows.Forms.NotifyIcon(this.components);
			this.mnuTaskTray = new System.Windows.Forms.ContextMenu();
			this.mnuTaskTrayConfig = new System.Windows.Forms.MenuItem();
			this.mnuTaskTrayExit = new System.Windows.Forms.MenuItem();
			this.hlpProvider = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// lstMirror
			// 
			this.lstMirror.AllowColumnReorder = true;
			this.lstMirror.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.clmName,
																						 this.clmFromFolder,
																						 this.clmToFolder});
			this.lstMirror.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstMirror.FullRowSelect = true;
			this.lstMirror.GridLines = true;
			this.lstMirror.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lstMirror.HideSelection = false;
			this.lstMirror.HoverSelection = true;
			this.lstMirror.MultiSelect = false;
			this.lstMirror.Name = "lstMirror";
			this.lstMirror.Size = new System.Drawing.Size(600, 525);
			this.lstMirror.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lstMirror.TabIndex = 0;
			this.lstMirror.View = System.Windows.Forms.View.Details;
			this.lstMirror.DoubleClick += new System.EventHandler(this.lstMirror_DoubleClick);
			// 
			// clmName
			// 
			this.clmName.Text = "設定名";
			this.clmName.Width = 100;
			// 
			// clmFromFolder
			// 
			this.clmFromFolder.Text = "ミラー元";
			this.clmFromFolder.Width = 200;
			// 
			// clmToFolder
			// 
			this.clmToFolder.Text = "ミラー先";
			this.clmToFolder.Width = 200;
			// 
			// mnuMain
			// 
			this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuFile,
																					this.mnuEdit,
																					this.mnuProject,
																					this.mnuHelp});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuFileOpen,
																					this.mnuFileLine01,
																					this.mnuFileOverWrite,
																					this.mnuFileWrite,
																					this.mnuFileLine02,
																					this.mnuFileExit});
			this.mnuFile.Text = "ファイル(&F)";
			// 
			// mnuFileOpen
			// 
			this.mnuFileOpen.Index = 0;
			this.mnuFileOpen.Text = "開く(&O)...";
			this.mnuFileOpen.Click += new System.EventHandler(this.mnuFileOpen_Click);
			// 
			// mnuFileLine01
			// 
			this.mnuFileLine01.Index = 1;
			this.mnuFileLine01.Text = "-";
			// 
			// mnuFileOverWrite
			// 
			this.mnuFileOverWrite.Index = 2;
			this.mnuFileOverWrite.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.mnuFileOverWrite.Text = "上書き保存(&S)";
			this.mnuFileOverWrite.Click += new System.EventHandler(this.mnuFileOverWrite_Click);
			// 
			// mnuFileWrite
			// 
			this.mnuFileWrite.Index = 3;
			this.mnuFileWrite.Text = "名前を付けて保存(&A)...";
			this.mnuFileWrite.Click += new System.EventHandler(this.mnuFileWrite_Click);
			// 
			// mnuFileLine02
			// 
			this.mnuFileLine02.Index = 4;
			this.mnuFileLine02.Text = "-";
			// 
			// mnuFileExit
			// 
			this.mnuFileExit.Index = 5;
			this.mnuFileExit.Text = "終了";
			this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
			// 
			// mnuEdit
			// 
			this.mnuEdit.Index = 1;
			this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuEditConfigAdd,
																					this.mnuEditConfigEdit,
																					this.mnuEditConfigRemove});
			this.mnuEdit.Text = "編集(&E)";
			// 
			// mnuEditConfigAdd
			// 
			this.mnuEditConfigAdd.Index = 0;
			this.mnuEditConfigAdd.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.mnuEditConfigAdd.Text = "項目追加(A)";
			this.mnuEditConfigAdd.Click += new System.EventHandler(this.mnuEditConfigAdd_Click);
			// 
			// mnuEditConfigEdit
			// 
			this.mnuEditConfigEdit.Index = 1;
			this.mnuEditConfigEdit.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.mnuEditConfigEdit.Text = "項目編集(&E)...";
			this.mnuEditConfigEdit.Click += new System.EventHandler(this.mnuEditConfigEdit_Click);
			// 
			// mnuEditConfigRemove
			// 
			this.mnuEditConfigRemove.Index = 2;
			this.mnuEditConfigRemove.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.mnuEditConfigRemove.Text = "項目削除(&D)";
			this.mnuEditConfigRemove.Click += new System.EventHandler(this.mnuEditConfigRemove_Click);
			// 
			// mnuProject
			// 
			this.mnuProject.Index = 2;
			this.mnuProject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.mnuProjectScheduleRun,
																					   this.mnuProjectSchedule,
																					   this.mnuProjectStop,
																					   this.mnuProjectLine01,
																					   this.mnuProjectExecute});
			this.mnuProject.Text = "プロジェクト(&P)";
			// 
			// mnuProjectScheduleRun
			// 
			this.mnuProjectScheduleRun.Index = 0;
			this.mnuProjectScheduleRun.Shortcut = System.Windows.Forms.Shortcut.F4;
			this.mnuProjectScheduleRun.Text = "スケジュール実行";
			this.mnuProjectScheduleRun.Click += new System.EventHandler(this.mnuProjectScheduleRun_Click);
			// 
			// mnuProjectSchedule
			// 
			this.mnuProjectSchedule.Index = 1;
			this.mnuProjectSchedule.Shortcut = System.Windows.Forms.Shortcut.CtrlT;
			this.mnuProjectSchedule.Text = "スケジュール設定(&S)...";
			this.mnuProjectSchedule.Click += new System.EventHandler(this.mnuProjectSchedule_Click);
			// 
			// mnuProjectStop
			// 
			this.mnuProjectStop.Enabled = false;
			this.mnuProjectStop.Index = 2;
			this.mnuProjectStop.Shortcut = System.Windows.Forms.Shortcut.F4;
			this.mnuProjectStop.Text = "スケジュール終了(&E)";
			this.mnuProjectStop.Click += new System.EventHandler(this.mnuProjectStop_Click);
			// 
			// mnuProjectLine01
			// 
			this.mnuProjectLine01.Index = 3;
			this.mnuProjectLine01.Text = "-";
			// 
			// mnuProjectExecute
			// 
			this.mnuProjectExecute.Index = 4;
			this.mnuProjectExecute.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.mnuProjectExecute.Text = "今すぐ実行";
			this.mnuProjectExecute.Click += new System.EventHandler(this.mnuProjectExecute_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 3;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuHelpIndex,
																					this.mnuHelpLine01,
																					this.mnuHelpLisence,
																					this.mnuHelpVersion});
			this.mnuHelp.Text = "ヘルプ(&H)";
			// 
			// mnuHelpIndex
			// 
			this.mnuHelpIndex.Index = 0;
			this.mnuHelpIndex.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.mnuHelpIndex.Text = "目次とキーワード...";
			this.mnuHelpIndex.Click += new System.EventHandler(this.mnuHelpIndex_Click);
			// 
			// mnuHelpLine01
			// 
			this.mnuHelpLine01.Index = 1;
			this.mnuHelpLine01.Text = "-";
			// 
			// mnuHelpLisence
			// 
			this.mnuHelpLisence.Index = 2;
			this.mnuHelpLisence.Text = "ライセンス登録(&L)...";
			this.mnuHelpLisence.Click += new System.EventHandler(this.mnuHelpLicense_Click);
			// 
			// mnuHelpVersion
			// 
			this.mnuHelpVersion.Index = 3;
			this.mnuHelpVersion.Text = "バージョン情報(&A)...";
			this.mnuHelpVersion.Click += new System.EventHandler(this.mnuHelpVersion_Click);
			// 
			// dlgFileOpen
			// 
			this.dlgFileOpen.DefaultExt = "xml";
			this.dlgFileOpen.FileName = "mirror";
			this.dlgFileOpen.Filter = "Mirrorのファイル(*.xml)|*.xml";
			// 
			// dlgFileSave
			// 
			this.dlgFileSave.CreatePrompt = true;
			this.dlgFileSave.DefaultExt = "xml";
			this.dlgFileSave.FileName = "mirror";
			this.dlgFileSave.Filter = "Mirrorのファイル(*.xml)|*.xml";
			// 
			// stbProcess
			// 
			this.stbProcess.Location = new System.Drawing.Point(0, 503);
			this.stbProcess.Name = "stbProcess";
			this.stbProcess.Size = new System.Drawing.Size(600, 22);
			this.stbProcess.TabIndex = 1;
			// 
			// nicTaskTray
			// 
			this.nicTaskTray.ContextMenu = this.mnuTaskTray;
			this.nicTaskTray.Icon = ((System.Drawing.Icon)(resources.GetObject("nicTaskTray.Icon")));
			this.nicTaskTray.Text = "";
			this.nicTaskTray.DoubleClick += new System.EventHandler(this.nicTaskTray_DoubleClick);
			// 
			// mnuTaskTray
			// 
			this.mnuTaskTray.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuTaskTrayConfig,
																						this.mnuTaskTrayExit});
			// 
			// mnuTaskTrayConfig
			// 
			this.mnuTaskTrayConfig.Index = 0;
			this.mnuTaskTrayConfig.Text = "設定";
			this.mnuTaskTrayConfig.Click += new System.EventHandler(this.mnuTaskTrayConfig_Click);
			// 
			// mnuTaskTrayExit
			// 
			this.mnuTaskTrayExit.Index = 1;
			this.mnuTaskTrayExit.Text = "終了";
			this.mnuTaskTrayExit.Click += new System.EventHandler(this.mnuTaskTrayExit_Click);
			// 
			// hlpProvider
			// 
			this.hlpProvider.HelpNamespace = System.IO.Path.Combine(Application.StartupPath, "help.chm");
			// 
			// FrmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(600, 525);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.stbProcess,
																		  this.lstMirror});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mnuMain;
			this.Name = "FrmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Mirror";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.ResumeLayout(false);

		}
		#endregion
		 #region メイン
		/// <summary>メイン処理</summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new FrmMain());
		}
		#endregion
		 #region イベントハンドラ
		/// <summary>ファイル開くを選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuFileOpen_Click(object sender, System.EventArgs e)
		{

			// While a schedule is running, loading is not done at once. The schedule is stopped,
			// and loading is queued behind CompleteExecution until the scheduler reports Stopped.
			if (Scheduler.IsRunning)
			{
				if (MessageBox.Show(Constants.ConfirmStopSchedule(), "",
						MessageBoxButtons.OKCancel).Equals(DialogResult.OK))
				{
					// Multicast: on Stopped, CompleteExecution resets the menus and then LoadData
					// runs. CompleteExecution replacing this.process does not drop LoadData,
					// because the invocation list was fixed when Invoke began.
					this.process = new Process(CompleteExecution);
					this.process += new Process(LoadData);
					StopExecution();
				}
			}
			else
			{
				LoadData();
			}
		}

		/// <summary>名前を付けて保存を選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuFileWrite_Click(object sender, System.EventArgs e)
		{
			// Save As always asks for a path and then keeps it as the current file; overwrite asks
			// only for data never saved.
			SaveData(false);
		}

		/// <summary>上書き保存を選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuFileOverWrite_Click(object sender, System.EventArgs e)
		{
			SaveData(true);
		}

		/// <summary>項目追加を選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuEditConfigAdd_Click(object sender, System.EventArgs e)
		{
			// A placeholder row under the NewConfig name. It must be selected, because
			// ShowConfigForm edits the selected row.
			string[] configs = {Constants.NewConfig, "", ""};
			ListViewItem lvi = new ListViewItem(configs);
			this.lstMirror.Items.Add(lvi);
			lvi.Selected = true;

			// Keyed by the same placeholder name. If the dialog is cancelled, ShowConfigForm
			// removes both this entry and the row.
			this.mirrorData.Configs.Add(Constants.NewConfig, new Config(Constants.NewConfig));

			ShowConfigForm(Constants.NewConfig);
		}

		/// <summary>項目削除を選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuEditConfigRemove_Click(object sender, System.EventArgs e)
		{
			ListView.SelectedListViewItemCollection items =
					this.lstMirror.SelectedItems;

			if (items.Count <= 0)
			{
				MessageBox.Show(Constants.MessageConfigIsNotSelectedForRemove);
				return;
			}

			// Both reads of items[0] happen before the row goes: the data entry is removed by the
			// name in column 0, then the row by its index.
			this.mirrorData.Configs.Remove(items[0].Text);
			this.lstMirror.Items.RemoveAt(items[0].Index);
		}

		/// <summary>項目編集を選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuEditConfigEdit_Click(object sender, System.EventArgs e)
		{
			ListView.SelectedListViewItemCollection items =
					this.lstMirror.SelectedItems;

			if (items.Count <= 0)
			{
				MessageBox.Show(Constants.MessageConfigIsNotSelectedForEdit);
				return;
			}

			ShowConfigForm(items[0].Text);
		}

		/// <summary>今すぐ実行を選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuProjectExecute_Click(object sender, System.EventArgs e)
		{
			try
			{
				// With no configs nothing starts and the menus stay as they are.
				if (0 < this.mirrorData.Configs.Count)
				{
					this.mnuProjectStop.Enabled = true;
					this.mnuProjectSchedule.Enabled = false;
					this.mnuProjectScheduleRun.Enabled = false;
					this.mnuProjectExecute.Enabled = false;

					MirrorExecution execution = new MirrorExecution(this.mirrorData);
					execution.StateChange +=
							new ExecutionStateEventHandler(mirrorExecution_StateChange);
					execution.Complete +=
							new ExecutionCompleteEventHandler(mirrorExecution_Complete);

					// Set before Execute so that when this one-off run completes while Scheduler
					// is not running, mirrorExecution_Complete restores the menus.
					this.process = new Process(CompleteExecution);
					Scheduler.Execute(execution);
				}
				else
				{
					MessageBox.Show(Constants.MessageNoConfig);
				}
			}
			catch (Exception ex)
			{
				// A failure while starting re-enables the menus disabled above directly.
				MessageBox.Show(ex.Message);
				SetExecutionState(Constants.MessageStoppedByException);
				CompleteExecution();
			}
		}

		/// <summary>スケジュール設定を選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuProjectSchedule_Click(object sender, System.EventArgs e)
		{
			ShowScheduleForm();
		}

		/// <summary>スケジュール実行を選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuProjectScheduleRun_Click(object sender, System.EventArgs e)
		{
			if (0 < this.mirrorData.Configs.Count)
			{
				try
				{
					MethodWrapper.Execute(new Method(RunSchedule));
				}
				catch (NoLicenseException ex)
				{
					MessageBox.Show(ex.Message);
				}
				catch
				{
					// Any other exception from the call leads to a reschedule prompt. On OK,
					// RunSchedule becomes the continuation, so the schedule is stopped and then
					// started again once Stopped arrives.
					if (MessageBox.Show(Constants.ConfirmReSchedule(), "", MessageBoxButtons.OKCancel).Equals(DialogResult.OK))
					{
						this.process = new Process(RunSchedule);
						StopExecution();
					}
				}
			}
			else
			{
				MessageBox.Show(Constants.MessageNoConfig);
			}
		}

		/// <summary>スケジュール終了を選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuProjectStop_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show(Constants.ConfirmStopSchedule(), "",
					MessageBoxButtons.OKCancel).Equals(DialogResult.OK))
			{
				this.process = new Process(CompleteExecution);
				StopExecution();
			}
		}

		/// <summary>設定を選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuTaskTrayConfig_Click(object sender, System.EventArgs e)
		{
			ShowThisForm();
		}

		/// <summary>終了を選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuTaskTrayExit_Click(object sender, System.EventArgs e)
		{
			Exit();
		}

		/// <summary>終了を選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuFileExit_Click(object sender, System.EventArgs e)
		{
			Exit();
		}

		/// <summary>項目をダブルクリックで選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void lstMirror_DoubleClick(object sender, System.EventArgs e)
		{			
			// The config is looked up by the first column of the selected row, the same key used
			// in mirrorData.Configs.
			ShowConfigForm(lstMirror.SelectedItems[0].Text);
		}

		/// <summary>ウインドウが閉まる</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ShowInTaskbar = false;
			nicTaskTray.Visible = true;
			Hide();
			// Closing is cancelled and the window goes to the tray instead. ShowThisForm reverses
			// these steps, and Exit unhooks this handler to allow a real exit.
			e.Cancel = true;
		}

		/// <summary>スケジュール終了時に呼び出される</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void Scheduler_Stopped(object sender, System.EventArgs e)
		{
			// The status is cleared and the modal form from StopExecution is closed before the
			// queued continuation runs, which may itself open dialogs.
			SetExecutionState("");
			this.frmMessage.Close();
			this.process.Invoke();
		}

		/// <summary>スケジュールの例外時に呼出される</summary>
		/// <param name="exc">Exception</param>
		/// <param name="e">EventArgs</param>
		private void Scheduler_StoppedByException(Exception exc, EventArgs e)
		{
			// Unlike a normal stop, no queued continuation is invoked; the menus are reset
			// directly and the process becomes the no-op.
			MessageBox.Show(exc.Message);
			SetExecutionState(Constants.MessageStoppedByException);
			CompleteExecution();
		}

		/// <summary>ミラー処理の状態変更時に呼出される</summary>
		/// <param name="e">ExecutionState </param>
		private void mirrorExecution_StateChange(Config sender,
				ExecutionStateEventArgs e)
		{
			string message;

			// Each state maps to a message naming the config being processed. Any other state
			// gives an empty string, which clears the status bar and tray text.
			switch (e.State)
			{
				case ExecutionState.Prepare:
					message = Constants.ExecutionStatePrepareMessage(sender.ConfigName);
					break;
				case ExecutionState.Mirror:
					message = Constants.ExecutionStateMirrorMessage(sender.ConfigName);
					break;
				case ExecutionState.Complete:
					message = Constants.ExecutionStateCompleteMessage(sender.ConfigName);

					// When the config's end-confirmation option is on, the run's log list is shown
					// at its end.
					if(sender.Option.EndConfirmation.DoConfirmation)
					{
						ConfirmMessage.Show(sender, e.LogList);
					}

					break;
				default:
					message = "";
					break;
			}

			SetExecutionState(message);
		}

		/// <summary>ミラー処理の完了時に呼出される</summary>
		/// <param name="e">ExecutionCompleteEventArgs</param>
		private void mirrorExecution_Complete(MirrorData sender,
				ExecutionCompleteEventArgs e)
		{
			SetExecutionState(Constants.ExecutionCompleteMessage(sender));
			// A finished one-off run triggers the same continuation as a stop. For Execute Now
			// this restores the menus. A scheduled run goes on, so its continuation waits for the
			// stop.
			if (!Scheduler.IsRunning)
			{
				this.process.Invoke();
			}
		}

		/// <summary>二回クリック時に実行される</summary>
		private void nicTaskTray_DoubleClick(object sender, System.EventArgs e)
		{
			ShowThisForm();
		}

		/// <summary>ヘルプのインデックスを選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuHelpIndex_Click(object sender, System.EventArgs e)
		{
			// Opens the help file combined from the startup folder at its table of contents.
			Help.ShowHelp(this, hlpProvider.HelpNamespace,
					System.Windows.Forms.HelpNavigator.TableOfContents, "help.chm");
		}
		#endregion
		#region プロパティ
		 /// <summary>ミラーデータのファイル名</summary>
		private string FileName
		{
			set
			{
				// Setting the name also retitles the window; for example, mirror.xml gives Title +
				// " - [mirror.xml]".
				this.fileName = value;
				this.Text = Constants.Title + " - [" + this.fileName + "]";
			}
			get
			{
				return this.fileName;
			}
		}
		#endregion
		#region メソッド
		/// <summary>設定フォームを開く</summary>
		/// <param name="configName">設定名</param>
		private void ShowConfigForm(string configName)
		{
			try
			{
				// The dialog works on a clone, so Cancel leaves mirrorData untouched; on OK the
				// clone replaces it whole.
				MirrorData cloneMirrorData = this.mirrorData.Clone();
				Config config = cloneMirrorData.Configs[configName];
	
				FrmConfig frmConfig = new FrmConfig(cloneMirrorData, config);
				
				// Captured before the dialog, so the row refreshed afterwards is the one that was
				// selected when editing began.
				ListViewItem selectedLvi = lstMirror.SelectedItems[0];
				
				if (frmConfig.ShowDialog().Equals(DialogResult.OK))
				{
					this.mirrorData = cloneMirrorData;					
					// The row is refreshed from the clone's config, which may now carry a new
					// name.
					selectedLvi.SubItems[0].Text = config.ConfigName;
					selectedLvi.SubItems[1].Text = config.Target.FromFolder;
					selectedLvi.SubItems[2].Text = config.Target.ToFolder;
				}
				else if(configName.Equals(Constants.NewConfig))
				{
					this.mirrorData.Configs.Remove(configName);
					this.lstMirror.Items.Remove(selectedLvi);
				}

			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message + e.GetBaseException());
			}
		}

		/// <summary>スケジュールフォームを開く</summary>
		private void ShowScheduleForm()
		{
			// Same clone-and-swap pattern as ShowConfigForm: schedule edits take effect only on
			// OK.
			MirrorData cloneMirrorData = this.mirrorData.Clone();
			FrmSchedule frmSchedule = new FrmSchedule(cloneMirrorData);

			if (frmSchedule.ShowDialog().Equals(DialogResult.OK))
			{
				this.mirrorData = cloneMirrorData;
			}
		}

		/// <summary>自フォームを開く</summary>
		private void ShowThisForm()
		{
			ShowInTaskbar = true;
			nicTaskTray.Visible = false;
			Show();
		}
		
		/// <summary>ミラーデータをファイルに保存する</summary>
		/// <param name="overWrite">上書きするかしないか</param>
		private void SaveData(bool overWrite)
		{
			try
			{
				// A cancelled dialog returns before anything is written.
				if(overWrite)
				{
					if (fileName.Equals(Constants.NewData))
					{
						if (!this.dlgFileSave.ShowDialog().Equals(DialogResult.OK))
						{
							return;
						}
						// The name and title change before writing, so they stay changed even if
						// MirrorXml.SaveData then throws.
						FileName = this.dlgFileSave.FileName;
					}
				}
				else
				{
					if (!this.dlgFileSave.ShowDialog().Equals(DialogResult.OK))
					{
						return;
					}
					FileName = this.dlgFileSave.FileName;
				}
				
				MirrorXml.SaveData(FileName, this.mirrorData);
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}
		
		/// <summary>ファイルからミラーデータを読み込む</summary>
		private void LoadData()
		{
			try
			{
				// Cancel in the save prompt or in the open dialog stops the load. No in the save
				// prompt goes on without saving.
				if (!ConfirmSave().Equals(DialogResult.Cancel) &&
						this.dlgFileOpen.ShowDialog().Equals(DialogResult.OK))
				{
					// The list and the file name change only after the chosen file has loaded. A
					// failed load leaves the data, the list and the file name as they were.
					this.mirrorData = MirrorXml.LoadData(this.dlgFileOpen.FileName);
					this.lstMirror.Items.Clear();
					FileName = this.dlgFileOpen.FileName;

					// The list is rebuilt from the loaded configs in the same column order that
					// mnuEditConfigAdd_Click and ShowConfigForm use.
					foreach (Config config in this.mirrorData.Configs.Values)
					{
						string[] configs = {config.ConfigName,
                                  config.Target.FromFolder,
                                  config.Target.ToFolder};
						this.lstMirror.Items.Add(new ListViewItem(configs));
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}
		
		/// <summary>終了する</summary>
		private void Exit()
		{
			if(!ConfirmSave().Equals(DialogResult.Cancel))
			{
				this.nicTaskTray.Visible = false;
				this.Hide();
				// Application.Exit raises Closing too, so the hide-to-tray handler is removed
				// first or it would cancel the exit.
				this.Closing -= new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
				
				// With a schedule running, exit waits: Application.Exit is queued as the
				// continuation and runs from Scheduler_Stopped. Here the message form is only
				// created and not shown, since the window is already hidden.
				if (Scheduler.IsRunning)
				{
					this.process = new Process(Application.Exit);
					this.frmMessage = new FrmMessage(Constants.MessageEnding);
					Scheduler.Stop();
				}
				else
				{
					Application.Exit();
				}
			}
		}
		
		/// <summary>ファイルを保存するかどうか確認する</summary>
		/// <returns>ダイアログの戻り値</returns>
		private DialogResult ConfirmSave()
		{
			// OK is returned without asking when mirrorData.IsNew is true. Callers test only for
			// Cancel, so OK, Yes and No all let them proceed.
			DialogResult result = DialogResult.OK;
			
			if (!this.mirrorData.IsNew)
			{
				result = MessageBox.Show(Constants.ConfirmSave(FileName), this.Text,
						MessageBoxButtons.YesNoCancel);

				if(result.Equals(DialogResult.Yes))
				{
					// Yes is returned even if this save fails, since SaveData reports its own
					// errors.
					SaveData(true);
				}
			}
			
			return result;
		}
		
		/// <summary>スケジュールを停止し、メッセージ画面を出す</summary>
		private void StopExecution()
		{
			// ShowDialog blocks until Scheduler_Stopped closes the form, so the caller must set
			// its continuation in process before calling this.
			Scheduler.Stop();
			this.frmMessage.ShowDialog();
		}
		
		/// <summary>処理の状態を設定する</summary>
		/// <param name="message">設定するメッセージ</param>
		private void SetExecutionState(string message)
		{
			this.nicTaskTray.Text = message;
			this.stbProcess.Text = message;
		}
		
		/// <summary>バージョンを選択</summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void mnuHelpVersion_Click(object sender, System.EventArgs e)
		{
			FrmVersion frmVersion = new FrmVersion();
			frmVersion.ShowDialog();
		}
        
        /// <summary>ライセンスを選択</summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void mnuHelpLicense_Click(object sender, EventArgs e)
        {
            FrmLicense frmLicense = new FrmLicense(this.isLegal);

            if (frmLicense.ShowDialog().Equals(DialogResult.OK))
            {
                // Thanks are shown only on a first registration; OK when already licensed changes
                // nothing.
                if(!isLegal)
                {
                    MessageBox.Show("ライセンス登録ありがとうございます。");
                    this.isLegal = true;
                }
            }
        }

		/// <summary>処理の状態を設定する(オーバーロード)</summary>
		/// <param name="message">設定するメッセージ</param>
		private void SetExecutionState(string[] message)
		{
			// Needs at least two entries: the first goes to the tray, the second to the status
			// bar.
			this.nicTaskTray.Text = message[0];
			this.stbProcess.Text = message[1];
		}
		
		/// <summary>何もしないメソッド(Processデリゲート一本化の為)</summary>
		private void DummyMethod()
		{
		}
        
		/// <summary>スケジュールを実行する</summary>
		private void RunSchedule()
		{
			// Only Stop stays enabled while the schedule runs.
			this.mnuProjectStop.Enabled = true;
			this.mnuProjectSchedule.Enabled = false;
			this.mnuProjectScheduleRun.Enabled = false;
			this.mnuProjectExecute.Enabled = false;
			
			try
			{
                MirrorExecution execution = new MirrorExecution(this.mirrorData);
                execution.StateChange +=
                        new ExecutionStateEventHandler(mirrorExecution_StateChange);
                execution.Complete +=
                        new ExecutionCompleteEventHandler(mirrorExecution_Complete);

                Scheduler.Run(execution);
                SetExecutionState(Constants.ExecutionScheduleMessage(execution.MirrorData));
			}
			catch(Exception e)
			{
				// Scheduler.IsRunning is appended to the exception text, as True or False.
				MessageBox.Show(e.Message + Scheduler.IsRunning);
				CompleteExecution();
			}
			finally
			{
				// Runs after the catch too, so even after a failed start the continuation is
				// CompleteExecution, replacing the no-op that CompleteExecution has just set.
				this.process = new Process(CompleteExecution);
			}
		}
		
		/// <summary>スケジュール完了時の処理を行う</summary>
		private void CompleteExecution()
		{
			this.mnuProjectStop.Enabled = false;
			this.mnuProjectSchedule.Enabled = true;
			this.mnuProjectScheduleRun.Enabled = true;
			this.mnuProjectExecute.Enabled = true;
			// Resets the continuation so a later Stopped event does not repeat an old action such
			// as LoadData or RunSchedule.
			this.process = new Process(DummyMethod);
		}
		#endregion
	}
	#endregion
}
