/*
 * Edits one mirror configuration in a modal dialog with three tabs: its name, its source and
 * destination folders, and whether and how completion is confirmed. The constructor copies the
 * passed Config into the controls. From then on, each focus-loss, browse or check handler writes
 * its value straight into that same Config object through a Set method, so edits take effect
 * before OK and nothing here undoes them on Cancel. OK only runs the validation chain and closes
 * the dialog when it passes. Exclusions are edited on a clone of the MirrorData and copied back
 * only when that dialog returns OK.
 */
namespace DorteNor.Mirror.Form {
    using DorteNor.Commons.Form;
    using DorteNor.Mirror.Data;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;




    /// <summary>
    /// 設定フォームのクラス
    /// </summary>
    public class FrmConfig : Form {

        ///<summary>次処理に使用する委譲</summary>
        private delegate void NextMethod();


        #region << インスタンスメンバ >>

        /// <summary>
        /// The whole data set holding the configurations; used to test a new name for duplicates
        /// and cloned when exclusions are edited.
        /// </summary>
        private MirrorData mirrorData;          // 操作する設定情報
        /// <summary>
        /// The configuration this dialog edits in place; every Set method writes into this object
        /// directly.
        /// </summary>
        private Config config;                  // 操作する共通設定

        #endregion


        #region << Construct + Destruct >>

        /// <summary>
        /// 設定フォームクラスのインスタンスを生成する
        /// </summary>
        /// <param name="mirrorData">操作対象</param>
        /// <param name="config">操作対象の設定</param>
        public FrmConfig(MirrorData mirrorData, Config config){
            // Must run first: it creates the controls read below and wires their handlers, so the
            // Checked assignments that follow already reach the Set methods.
            InitializeComponent();
            this.mirrorData = mirrorData;
            this.config = config;
            this.Text = config.ConfigName;

            // Assigning Text does not raise LostFocus, so filling the name and folder boxes here
            // writes nothing back to the config.
            this.txtConfigName.Text = config.ConfigName;
            Target target = config.Target;
            this.txtFromFolder.Text = target.FromFolder;
            this.txtToFolder.Text = target.ToFolder;
            Option option = config.Option;
            // Setting Checked here fires the CheckedChanged handlers, which write the same value
            // straight back into the option.
            foreach(Control control in this.grpEndConfirmationCase.Controls){
                RadioButton rdoButton = control as RadioButton;
                // A radio button is checked only when its control name equals the stored case
                // string; the check handlers store that same control name, so renaming a button
                // breaks the round trip.
                if((null != rdoButton) && control.Name.Equals(option.EndConfirmation.ConfirmationCase)){
                    rdoButton.Checked = true;
                }
            }
            // Uses the same name matching as the case group, against the stored content string; a
            // stored string matching no button name leaves this group with nothing checked.
            foreach(Control control in this.grpEndConfirmationContent.Controls){
                RadioButton rdoButton = control as RadioButton;
                if((null != rdoButton) && control.Name.Equals(option.EndConfirmation.ConfirmationContent)){
                    rdoButton.Checked = true;
                }
            }
            // The check box starts unchecked, so only the disabling branch must be done by hand;
            // checking it fires its handler, which enables the controls.
            if(option.EndConfirmation.DoConfirmation){
                this.chkEndConfirmation.Checked = true;
            }else{
                this.rdoConfirmCaseAlways.Enabled = false;
                this.rdoConfirmCaseError.Enabled = false;
                this.rdoConfirmCaseMirror.Enabled = false;
                this.grpEndConfirmationContent.Enabled = false;
            }
        }

        /// <summary>
        /// アンマネージリソース及びマネージドリソースを解放
        /// </summary>
        /// <param name="disposing">マネージドリソースを解放するならTrue</param>
        protected override void Dispose(bool disposing){
            // components owns the image list; the base call releases the form's own controls.
            if(disposing && (null != components))
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion


        #region << Windows フォーム コード >>

        private System.Windows.Forms.TabControl tabConfig;
        private System.Windows.Forms.TabPage tabConfigOption;
        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnReferToFolder;
        private System.Windows.Forms.TextBox txtToFolder;
        private System.Windows.Forms.Button btnReferFromFolder;
        private System.Windows.Forms.TextBox txtFromFolder;
        private System.Windows.Forms.GroupBox grpTo;
        private System.Windows.Forms.GroupBox grpFrom;
        private System.Windows.Forms.Button btnExcluding;
        private System.Windows.Forms.GroupBox grpEndAction;
        private System.Windows.Forms.CheckBox chkEndConfirmation;
        private System.Windows.Forms.GroupBox grpEndConfirmationContent;
        private System.Windows.Forms.RadioButton rdoConfirmExecution;
        private System.Windows.Forms.RadioButton rdoConfirmLog;
        private System.Windows.Forms.TabPage tabConfigTarget;
        private System.Windows.Forms.RadioButton rdoConfirmCaseMirror;
        private System.Windows.Forms.RadioButton rdoConfirmCaseError;
        private System.Windows.Forms.RadioButton rdoConfirmCaseAlways;
        private System.Windows.Forms.GroupBox grpEndConfirmationCase;
        private System.Windows.Forms.TabPage tabConfigBase;
        private System.Windows.Forms.GroupBox grpConfigName;
        private System.Windows.Forms.TextBox txtConfigName;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Container that owns the image list created in InitializeComponent and is disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// One browser shared by both Browse buttons; each handler sets its Description and
        /// StartLocation before showing it.
        /// </summary>
        private DorteNor.Commons.Form.FolderBrowser folderBrowser;

	    /// <summary>
	    /// フォーム デザイナ サポートに必要なメソッドです。コード エディタを使って、
	    /// このメソッドの内容を変更しないでください。
	    /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmConfig));
            this.tabConfig = new System.Windows.Forms.TabControl();
            this.tabConfigBase = new System.Windows.Forms.TabPage();
            this.grpConfigName = new System.Windows.Forms.GroupBox();
            this.txtConfigName = new System.Windows.Forms.TextBox();
            this.tabConfigTarget = new System.Windows.Forms.TabPage();
            this.grpTo = new System.Windows.Forms.GroupBox();
            this.btnReferToFolder = new System.Windows.Forms.Button();
            this.txtToFolder = new System.Windows.Forms.TextBox();
            this.grpFrom = new System.Windows.Forms.GroupBox();
            this.btnExcluding = new System.Windows.Forms.Button();
            this.btnReferFromFolder = new System.Windows.Forms.Button();
            this.txtFromFolder = new System.Windows.Forms.TextBox();
            this.tabConfigOption = new System.Windows.Forms.TabPage();
            this.grpEndAction = new System.Windows.Forms.GroupBox();
            this.grpEndConfirmationContent = new System.Windows.Forms.GroupBox();
            this.rdoConfirmLog = new System.Windows.Forms.RadioButton();
            this.rdoConfirmExecution = new System.Windows.Forms.RadioButton();
            this.grpEndConfirmationCase = new System.Windows.Forms.GroupBox();
            this.rdoConfirmCaseMirror = new System.Windows.Forms.RadioButton();
            this.rdoConfirmCaseError = new System.Windows.Forms.RadioButton();
            this.rdoConfirmCaseAlways = new System.Windows.Forms.RadioButton();
            this.chkEndConfirmation = new System.Windows.Forms.CheckBox();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.folderBrowser = new DorteNor.Commons.Form.FolderBrowser();
            this.tabConfig.SuspendLayout();
            this.tabConfigBase.SuspendLayout();
            this.grpConfigName.SuspendLayout();
            this.tabConfigTarget.SuspendLayout();
            this.grpTo.SuspendLayout();
            this.grpFrom.SuspendLayout();
            this.tabConfigOption.SuspendLayout();
            this.grpEndAction.SuspendLayout();
            this.grpEndConfirmationContent.SuspendLayout();
            this.grpEndConfirmationCase.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabConfig
            // 
            this.tabConfig.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tabConfigBase,
            this.tabConfigTarget,
            this.tabConfigOption});
            this.tabConfig.Location = new System.Drawing.Point(8, 8);
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.SelectedIndex = 0;
            this.tabConfig.Size = new System.Drawing.Size(392, 184);
            this.tabConfig.TabIndex = 0;
            // 
            // tabConfigBase
            // 
            this.tabConfigBase.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.grpConfigName});
            this.tabConfigBase.Location = new System.Drawing.Point(4, 21);
            this.tabConfigBase.Name = "tabConfigBase";
            this.tabConfigBase.Size = new System.Drawing.Size(384, 159);
            this.tabConfigBase.TabIndex = 4;
            this.tabConfigBase.Text = "基本設定";
            // 
            // grpConfigName
            // 
            this.grpConfigName.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.txtConfigName});
            this.grpConfigName.Location = new System.Drawing.Point(8, 8);
            this.grpConfigName.Name = "grpConfigName";
            this.grpConfigName.Size = new System.Drawing.Size(368, 40);
            this.grpConfigName.TabIndex = 3;
            this.grpConfigName.TabStop = false;
            this.grpConfigName.Text = "設定名";
            // 
            // txtConfigName
            // 
            this.txtConfigName.Location = new System.Drawing.Point(8, 16);
            this.txtConfigName.Name = "txtConfigName";
            this.txtConfigName.Size = new System.Drawing.Size(352, 19);
            this.txtConfigName.TabIndex = 0;
            this.txtConfigName.Text = "";
            this.txtConfigName.LostFocus += new System.EventHandler(this.txtConfigName_LostFocus);
            // 
            // tabConfigTarget
            // 
            this.tabConfigTarget.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.grpTo,
            this.grpFrom});
            this.tabConfigTarget.Location = new System.Drawing.Point(4, 21);
            this.tabConfigTarget.Name = "tabConfigTarget";
            this.tabConfigTarget.Size = new System.Drawing.Size(384, 159);
            this.tabConfigTarget.TabIndex = 0;
            this.tabConfigTarget.Text = "ターゲット設定";
            // 
            // grpTo
            // 
            this.grpTo.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnReferToFolder,
            this.txtToFolder});
            this.grpTo.Location = new System.Drawing.Point(8, 72);
            this.grpTo.Name = "grpTo";
            this.grpTo.Size = new System.Drawing.Size(368, 40);
            this.grpTo.TabIndex = 1;
            this.grpTo.TabStop = false;
            this.grpTo.Text = "ミラー先";
            // 
            // btnReferToFolder
            // 
            this.btnReferToFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnReferToFolder.Location = new System.Drawing.Point(312, 16);
            this.btnReferToFolder.Name = "btnReferToFolder";
            this.btnReferToFolder.Size = new System.Drawing.Size(48, 19);
            this.btnReferToFolder.TabIndex = 1;
            this.btnReferToFolder.Text = "参照";
            this.btnReferToFolder.Click += new System.EventHandler(this.btnReferToFolder_Click);
            // 
            // txtToFolder
            // 
            this.txtToFolder.Location = new System.Drawing.Point(8, 16);
            this.txtToFolder.Name = "txtToFolder";
            this.txtToFolder.Size = new System.Drawing.Size(296, 19);
            this.txtToFolder.TabIndex = 0;
            this.txtToFolder.Text = "";
            this.txtToFolder.LostFocus += new System.EventHandler(this.txtToFolder_LostFocus);
            // 
            // grpFrom
            // 
            this.grpFrom.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnExcluding,
            this.btnReferFromFolder,
            this.txtFromFolder});
            this.grpFrom.Location = new System.Drawing.Point(8, 8);
            this.grpFrom.Name = "grpFrom";
            this.grpFrom.Size = new System.Drawing.Size(368, 64);
            this.grpFrom.TabIndex = 0;
            this.grpFrom.TabStop = false;
            this.grpFrom.Text = "ミラー元";
            // 
            // btnExcluding
            // 
            this.btnExcluding.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnExcluding.Location = new System.Drawing.Point(288, 40);
            this.btnExcluding.Name = "btnExcluding";
            this.btnExcluding.Size = new System.Drawing.Size(72, 19);
            this.btnExcluding.TabIndex = 2;
            this.btnExcluding.Text = "除外設定";
            this.btnExcluding.Click += new System.EventHandler(this.btnExcluding_Click);
            // 
            // btnReferFromFolder
            // 
            this.btnReferFromFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnReferFromFolder.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
            this.btnReferFromFolder.Location = new System.Drawing.Point(312, 16);
            this.btnReferFromFolder.Name = "btnReferFromFolder";
            this.btnReferFromFolder.Size = new System.Drawing.Size(48, 19);
            this.btnReferFromFolder.TabIndex = 1;
            this.btnReferFromFolder.Text = "参照";
            this.btnReferFromFolder.Click += new System.EventHandler(this.btnReferFromFolder_Click);
            // 
            // txtFromFolder
            // 
            this.txtFromFolder.Location = new System.Drawing.Point(8, 16);
            this.txtFromFolder.Name = "txtFromFolder";
            this.txtFromFolder.Size = new System.Drawing.Size(296, 19);
            this.txtFromFolder.TabIndex = 0;
            this.txtFromFolder.Text = "";
            this.txtFromFolder.LostFocus += new System.EventHandler(this.txtFromFolder_LostFocus);
            // 
            // tabConfigOption
            // 
            this.tabConfigOption.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.grpEndAction});
            this.tabConfigOption.Location = new System.Drawing.Point(4, 21);
            this.tabConfigOption.Name = "tabConfigOption";
            this.tabConfigOption.Size = new System.Drawing.Size(384, 159);
            this.tabConfigOption.TabIndex = 3;
            this.tabConfigOption.Text = "オプション設定";
            // 
            // grpEndAction
            // 
            this.grpEndAction.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.grpEndConfirmationContent,
            this.grpEndConfirmationCase});
            this.grpEndAction.Location = new System.Drawing.Point(8, 8);
            this.grpEndAction.Name = "grpEndAction";
            this.grpEndAction.Size = new System.Drawing.Size(368, 144);
            this.grpEndAction.TabIndex = 0;
            this.grpEndAction.TabStop = false;
            this.grpEndAction.Text = "完了時の動作";
            // 
            // grpEndConfirmationContent
            // 
            this.grpEndConfirmationContent.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.rdoConfirmLog,
            this.rdoConfirmExecution});
            this.grpEndConfirmationContent.Location = new System.Drawing.Point(216, 16);
            this.grpEndConfirmationContent.Name = "grpEndConfirmationContent";
            this.grpEndConfirmationContent.Size = new System.Drawing.Size(144, 120);
            this.grpEndConfirmationContent.TabIndex = 1;
            this.grpEndConfirmationContent.TabStop = false;
            this.grpEndConfirmationContent.Text = "確認内容";
            // 
            // rdoConfirmLog
            // 
            this.rdoConfirmLog.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rdoConfirmLog.Location = new System.Drawing.Point(8, 40);
            this.rdoConfirmLog.Name = "rdoConfirmLog";
            this.rdoConfirmLog.TabIndex = 2;
            this.rdoConfirmLog.Text = "実行ログ";
            this.rdoConfirmLog.CheckedChanged += new System.EventHandler(this.rdoConfirmLog_CheckedChanged);
            // 
            // rdoConfirmExecution
            // 
            this.rdoConfirmExecution.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rdoConfirmExecution.Location = new System.Drawing.Point(8, 16);
            this.rdoConfirmExecution.Name = "rdoConfirmExecution";
            this.rdoConfirmExecution.TabIndex = 0;
            this.rdoConfirmExecution.Text = "実行の有無のみ";
            this.rdoConfirmExecution.CheckedChanged += new System.EventHandler(this.rdoConfirmExecution_CheckedChanged);
            // 
            // grpEndConfirmationCase
            // 
            this.grpEndConfirmationCase.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.rdoConfirmCaseMirror,
            this.rdoConfirmCaseError,
            this.rdoConfirmCaseAlways,
            this.chkEndConfirmation});
            this.grpEndConfirmationCase.Location = new System.Drawing.Point(8, 16);
            this.grpEndConfirmationCase.Name = "grpEndConfirmationCase";
            this.grpEndConfirmationCase.Size = new System.Drawing.Size(200, 120);
            this.grpEndConfirmationCase.TabIndex = 0;
            this.grpEndConfirmationCase.TabStop = false;
            this.grpEndConfirmationCase.Text = "完了確認";
            // 
            // rdoConfirmCaseMirror
            // 
            this.rdoConfirmCaseMirror.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rdoConfirmCaseMirror.Location = new System.Drawing.Point(24, 88);
            this.rdoConfirmCaseMirror.Name = "rdoConfirmCaseMirror";
            this.rdoConfirmCaseMirror.Size = new System.Drawing.Size(168, 24);
            this.rdoConfirmCaseMirror.TabIndex = 3;
            this.rdoConfirmCaseMirror.Text = "ミラーリングを行った時のみ確認";
            this.rdoConfirmCaseMirror.CheckedChanged += new System.EventHandler(this.rdoConfirmCaseMirror_CheckedChanged);
            // 
            // rdoConfirmCaseError
            // 
            this.rdoConfirmCaseError.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rdoConfirmCaseError.Location = new System.Drawing.Point(24, 64);
            this.rdoConfirmCaseError.Name = "rdoConfirmCaseError";
            this.rdoConfirmCaseError.Size = new System.Drawing.Size(160, 24);
            this.rdoConfirmCaseError.TabIndex = 2;
            this.rdoConfirmCaseError.Text = "エラーが発生した時のみ確認";
            this.rdoConfirmCaseError.CheckedChanged += new System.EventHandler(this.rdoConfirmCaseError_CheckedChanged);
            // 
            // rdoConfirmCaseAlways
            // 
            this.rdoConfirmCaseAlways.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rdoConfirmCaseAlways.Location = new System.Drawing.Point(24, 40);
            this.rdoConfirmCaseAlways.Name = "rdoConfirmCaseAlways";
            this.rdoConfirmCaseAlways.TabIndex = 1;
            this.rdoConfirmCaseAlways.Text = "常に確認";
            this.rdoConfirmCaseAlways.CheckedChanged += new System.EventHandler(this.rdoConfirmCaseAlways_CheckedChanged);
            // 
            // chkEndConfirmation
            // 
            this.chkEndConfirmation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkEndConfirmation.Location = new System.Drawing.Point(8, 16);
            this.chkEndConfirmation.Name = "chkEndConfirmation";
            this.chkEndConfirmation.Size = new System.Drawing.Size(96, 24);
            this.chkEndConfirmation.TabIndex = 0;
            this.chkEndConfirmation.Text = "完了確認を行う";
            this.chkEndConfirmation.CheckedChanged += new System.EventHandler(this.chkEndConfirmation_CheckedChanged);
            // 
            // imgList
            // 
            this.imgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgList.ImageSize = new System.Drawing.Size(16, 16);
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(320, 200);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 19);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "キャンセル";
            // 
            // btnOk
            // 
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOk.Location = new System.Drawing.Point(232, 200);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(80, 19);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // folderBrowser
            // 
            this.folderBrowser.ShowNetworkFolders = true;
            this.folderBrowser.StartLocation = "";
            // 
            // FrmConfig
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(410, 223);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnOk,
            this.btnCancel,
            this.tabConfig});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmConfig";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.tabConfig.ResumeLayout(false);
            this.tabConfigBase.ResumeLayout(false);
            this.grpConfigName.ResumeLayout(false);
            this.tabConfigTarget.ResumeLayout(false);
            this.grpTo.ResumeLayout(false);
            this.grpFrom.ResumeLayout(false);
            this.tabConfigOption.ResumeLayout(false);
            this.grpEndAction.ResumeLayout(false);
            this.grpEndConfirmationContent.ResumeLayout(false);
            this.grpEndConfirmationCase.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// 共通設定の内容が正しいか検査する
        /// </summary>
        private bool ValidateConfig(){
            // Checks run in order and stop at the first failure, whose message is shown alone.
            try{
                // Order is name, then folders, then options; for example, a config still holding
                // the new-config name with an empty source reports only the name error.
                ValidateConfigName();
                ValidateTarget();
                ValidateOption();
            }catch(Exception e){
                // Any exception from the checks, not just the ones thrown here, is shown as a
                // message and keeps the dialog open.
                MessageBox.Show(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 設定名が正しいか検査する
        /// </summary>
        private void ValidateConfigName(){
            // Reads the text box, not config.ConfigName, because SetConfigName may have refused to
            // store a name already in use; that refused name is caught here.
            string configName = this.txtConfigName.Text;
            // A new configuration carries this name, so it cannot be saved without renaming.
            if(configName.Equals(Constants.NewConfig)){
                throw new Exception(Constants.ErrorConfigNameIsNew());
            }
            // A duplicate is an error only when the name was changed; keeping the current name
            // passes even though it is in the collection.
            if(!this.config.ConfigName.Equals(configName) && this.mirrorData.Configs.Contains(configName)){
                throw new Exception(Constants.ErrorConfigNameIsExisted(configName));
            }
        }

        /// <summary>
        /// ターゲットが正しいか検査する
        /// </summary>
        private void ValidateTarget(){
            // Only an exactly empty string fails; a path of spaces or a folder that does not exist
            // passes this check.
            if(this.txtFromFolder.Text.Equals("")){
                throw new Exception(Constants.ErrorFromFolderIsNull());
            }
            if(this.txtToFolder.Text.Equals("")){
                throw new Exception(Constants.ErrorToFolderIsNull());
            }
        }

        /// <summary>
        /// オプションが正しいか検査する
        /// </summary>
        private void ValidateOption(){
            // With the box unchecked, the stored case and content are not examined at all.
            if(this.chkEndConfirmation.Checked){
                // This checks the stored option, not the radio buttons, so a case or content must
                // have been picked through a handler while this dialog was open or earlier.
                if(this.config.Option.EndConfirmation.ConfirmationCase.Equals("")){
                    throw new Exception(Constants.ErrorConfirmationCaseIsNull());
                }
                if(this.config.Option.EndConfirmation.ConfirmationContent.Equals("")){
                    throw new Exception(Constants.ErrorConfirmationContentIsNull());
                }
            }
        }

        /// <summary>
        /// 設定名を反映する
        /// </summary>
        /// <param name="configName">設定名</param>
        /// <returns>反映されたかどうか</returns>
        private bool SetConfigName(string configName){
            // The argument is ignored; the text box is read again, so callers must have updated it
            // first. A name already taken is left for ValidateConfigName to report on OK, since the
            // rename would throw out of the LostFocus handler.
            if(this.mirrorData.Configs.Contains(this.txtConfigName.Text)){
                // If the config's own name is in the collection, leaving the box unchanged returns
                // false here and nothing is rewritten; a fresh name not in the collection falls
                // through and is stored.
                return false;
            }
            this.config.ConfigName = this.txtConfigName.Text;
            // Keeps the window title in step with the stored name, as the constructor set it.
            this.Text = this.txtConfigName.Text;
            return true;
        }

        /// <summary>
        /// ミラー元を反映する
        /// </summary>
        /// <param name="fromFolder">ミラー元</param>
        /// <returns>反映されたかどうか</returns>
        private bool SetFromFolder(string fromFolder){
            // A reference to the live target, so the assignments below change the config directly.
            Target target = this.config.Target;
            // The user is only asked when exclusions already exist, as a child or a checked root;
            // otherwise the new source is stored and the exclusion tree reset without asking.
            if(target.ExcludedFolder.HasChildren ||  target.ExcludedFolder.Checked){
                // Re-entering the same path asks nothing and keeps the existing exclusions.
                if(!fromFolder.Equals(target.FromFolder)){
                    // ミラー元が以前の値と異なる場合
                    NextMethod nextMethod = new NextMethod(DummyMethod);

                    // The pending action is picked before the message box opens, because showing
                    // the box moves focus off the exclusion button.
                    if(this.btnExcluding.Focused){
                        //? ミラー元を更新した次に「除外設定」ボタンを表示する
                        nextMethod = new NextMethod(ShowConfigForExcludingForm);
                    }
                    // ミラー元変更を確認する問い合わせダイアログの生成と表示
                    DialogResult dialogResult = MessageBox.Show(Constants.ConfirmTargetChange(), "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    // A result other than Yes or No falls through to return true and leaves the
                    // stored source unchanged.
                    switch(dialogResult){
                    // Only Yes both stores the new source and discards the old exclusion tree; the
                    // pending action runs after that, so an exclusion dialog opened by it starts
                    // from the fresh root.
                    case DialogResult.Yes:
                        //? ミラー元の更新
                        target.FromFolder = fromFolder;
                        //? 除外リストの初期化
                        target.ExcludedFolder = new Folder(fromFolder);
                        //? 除外設定ボタンを表示
                        nextMethod();
                        break;
                    case DialogResult.No:
                        // Returning false makes the LostFocus handler put focus back in the source
                        // box, so the stored source and its exclusions stay as they were.
                        return false;
                    default:
                        break;
                    }
                }
            }else{
                // With no exclusions to lose, the exclusion tree is rebuilt from the new root at
                // once.
                target.FromFolder = fromFolder;
                //? 除外リストの初期化
                target.ExcludedFolder = new Folder(fromFolder);
            }
            // Also true when the path is unchanged or the answer was neither Yes nor No, so the
            // caller does not refocus the box in those cases.
            return true;
        }

        /// <summary>
        /// ミラー先を反映する
        /// </summary>
        /// <param name="toFolder">ミラー先</param>
        /// <returns>反映されたかどうか</returns>
        private bool SetToFolder(string toFolder){
            Target target = this.config.Target;
            // Like SetConfigName, this reads the text box rather than the argument.
            target.ToFolder = this.txtToFolder.Text;
            // Reports success in every case; no check is made here, so an empty destination is
            // left for ValidateTarget on OK.
            return true;
        }

        /// <summary>
        /// 除外の設定を行うフォームを開く
        /// </summary>
        private void ShowConfigForExcludingForm(){
            try{
                // The exclusion dialog edits a clone, so Cancel leaves the live target untouched;
                // only OK swaps the edited target in.
                MirrorData tmpMirrorData = this.mirrorData.Clone();
                // The clone is looked up by the stored config name, so SetConfigName must have run
                // for a renamed config before this lookup can find it.
                Target tmpTarget = tmpMirrorData.Configs[this.config.ConfigName].Target;
                // The exclusion form receives the cloned target, so its changes stay in the clone
                // until the swap below.
                FrmConfigForExcluding frmConfig = new FrmConfigForExcluding(tmpTarget);
                if(DialogResult.OK.Equals(frmConfig.ShowDialog())){
                    // Replaces the whole Target object, so the folder paths carried in the clone
                    // become the live ones as well as the exclusions.
                    this.config.Target = tmpTarget;
                }
            }catch(Exception e){
                // A failure while cloning, looking up or showing the dialog is reported as a
                // message, and the assignment above is then skipped, leaving the target as it was.
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// 次処理を行わない;
        /// </summary>
        private void DummyMethod(){
        }

        #region << 完了時の動作タブイベント関連 >>

        /// <summary>
        /// 「完了確認」の値を反映する
        /// </summary>
        /// <param name="isChecked">確認を行うならtrue</param>
        /// <returns>反映されたかどうか</returns>
        private bool SetDoConfirmation(bool isChecked){
            // Returns true unconditionally; the one caller shown ignores the result.
            this.config.Option.EndConfirmation.DoConfirmation = isChecked;
            return true;
        }

        /// <summary>
        /// 「完了確認」の値を反映する
        /// </summary>
        /// <param name="confirmationCase">確認を行うケース</param>
        /// <returns>反映されたかどうか</returns>
        private bool SetConfirmationCase(string confirmationCase){
            // Stores the radio button's control name as given, with no check that it names a known
            // button.
            this.config.Option.EndConfirmation.ConfirmationCase = confirmationCase;
            return true;
        }

        /// <summary>
        /// 「完了確認」の値を反映する
        /// </summary>
        /// <param name="confirmationContent">確認を行う内容</param>
        /// <returns>反映されたかどうか</returns>
        private bool SetConfirmationContent(string confirmationContent){
            // As with the case, the stored content is a button's control name, which the
            // constructor matches against to restore the selection.
            this.config.Option.EndConfirmation.ConfirmationContent = confirmationContent;
            return true;
        }

        #endregion


        #region << 設定名イベント >>

        /// <summary>
        /// The return value is dropped, so a name that is already taken stays only in the text box
        /// until OK reports it.
        /// </summary>
        private void txtConfigName_LostFocus(object sender, EventArgs e){
            SetConfigName(this.txtConfigName.Text);
        }

        #endregion


        #region << [OK]ボタンイベント >>

        private void btnOk_Click(object sender, EventArgs e){
            // OK sets DialogResult by hand only after the checks pass, so a failed check leaves
            // the dialog open.
            if(ValidateConfig()){
                // Setting DialogResult on a form shown modally closes it; btnOk has no
                // DialogResult of its own in the designer, unlike btnCancel.
                this.DialogResult = DialogResult.OK;
            }
        }

        #endregion


        #region << 除外の設定ボタンイベント >>

        private void btnExcluding_Click(object sender, EventArgs e){
            // Opens the exclusion dialog directly, with whatever source and exclusions are stored
            // at this moment.
            ShowConfigForExcludingForm();
        }

        #endregion


        #region << ミラー元イベント >>

        private void txtFromFolder_LostFocus(object sender, EventArgs e){
            // Refocusing the box keeps the user on a source change they declined.
            if(!SetFromFolder(this.txtFromFolder.Text)){
                this.txtFromFolder.Focus();
            }
        }

        private void btnReferFromFolder_Click(object sender, EventArgs e){

            this.folderBrowser.Description = "ミラー元を選択して下さい。";
            // Starts browsing from the text currently in the box, even if that text has not been
            // stored yet.
            this.folderBrowser.StartLocation = this.txtFromFolder.Text;
            if(DialogResult.OK == this.folderBrowser.ShowDialog()){
                this.txtFromFolder.Text = this.folderBrowser.DirectoryPath;
                // A browsed folder is stored at once, since the LostFocus path may not run; a
                // declined change puts the stored source back in the box.
                if(!SetFromFolder(this.txtFromFolder.Text)){
                    this.txtFromFolder.Text = this.config.Target.FromFolder;
                }
            }
        }

        #endregion


        #region << ミラー先イベント >>

        private void txtToFolder_LostFocus(object sender, EventArgs e){
            // Stores the destination on every focus loss, with no confirmation and no check,
            // unlike the source.
            SetToFolder(this.txtToFolder.Text);
        }

        private void btnReferToFolder_Click(object sender, EventArgs e){

            this.folderBrowser.Description = "ミラー先を選択して下さい。";
            this.folderBrowser.StartLocation = this.txtToFolder.Text;
            if(DialogResult.OK == this.folderBrowser.ShowDialog()){
                this.txtToFolder.Text = this.folderBrowser.DirectoryPath;
                // Stored at once for the same reason as the source; SetToFolder always returns
                // true, so there is no restore step here.
                SetToFolder(this.txtToFolder.Text);
            }
        }

        #endregion


        #region << 完了時の動作タブイベント >>

        /// <summary>
        /// Runs on user clicks and also when the constructor checks the box; the three case buttons
        /// and the content group are enabled or disabled together.
        /// </summary>
        private void chkEndConfirmation_CheckedChanged(object sender, EventArgs e){
            if(chkEndConfirmation.Checked){
                this.rdoConfirmCaseAlways.Enabled = true;
                this.rdoConfirmCaseError.Enabled = true;
                this.rdoConfirmCaseMirror.Enabled = true;
                this.grpEndConfirmationContent.Enabled = true;
            }else{
                this.rdoConfirmCaseAlways.Enabled = false;
                this.rdoConfirmCaseError.Enabled = false;
                this.rdoConfirmCaseMirror.Enabled = false;
                this.grpEndConfirmationContent.Enabled = false;
            }
            // Disabling the controls does not clear the stored case and content, so they come back
            // when the box is checked again.
            SetDoConfirmation(chkEndConfirmation.Checked);
        }

        /// <summary>
        /// CheckedChanged also fires for the button that becomes unchecked; its handler runs first
        /// and the newly checked one runs last, so the stored value ends on the checked button.
        /// </summary>
        private void rdoConfirmCaseAlways_CheckedChanged(object sender, EventArgs e){
            SetConfirmationCase(rdoConfirmCaseAlways.Name);
        }

        private void rdoConfirmCaseError_CheckedChanged(object sender, EventArgs e){
            SetConfirmationCase(rdoConfirmCaseError.Name);
        }

        private void rdoConfirmCaseMirror_CheckedChanged(object sender, EventArgs e){
            SetConfirmationCase(rdoConfirmCaseMirror.Name);
        }

        private void rdoConfirmExecution_CheckedChanged(object sender, EventArgs e){
            SetConfirmationContent(rdoConfirmExecution.Name);
        }

        private void rdoConfirmLog_CheckedChanged(object sender, EventArgs e){
            SetConfirmationContent(rdoConfirmLog.Name);
        }

        #endregion
    }
}
