/*
 * Lets the user mark folders, files and extensions to leave out, and stores the choices in the
 * Folder tree rooted at the Target's ExcludedFolder. The folder tree is filled lazily from disk.
 * Each expandable node carries a placeholder child, and BeforeExpand replaces it with the real
 * subfolders, copying check state and icons from the matching Folder. Selecting a node fills the
 * file list from disk and the extension list from that Folder. Checking files, editing extensions
 * and checking tree nodes all write back through GetFolder, which maps a node to its Folder by
 * walking node texts down from the root. After each change, ApplyFolderStatus updates the icons
 * from that node up to the root.
 */
namespace DorteNor.Mirror.Form {
	using System;
	using System.IO;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Text.RegularExpressions;
	using DorteNor.Mirror.Data;

	/// <summary>
	/// 除外指定用ダイアログクラスです。
	/// </summary>
	public class FrmConfigForExcluding : System.Windows.Forms.Form {
		private System.Windows.Forms.TreeView treExcludedFolder;
		private System.Windows.Forms.GroupBox grpExcludedFolder;
		private System.Windows.Forms.StatusBar stbPath;
		private System.Windows.Forms.Panel pnlExcludingFolder;
		private System.Windows.Forms.Panel pnlExcludingFileExtention;
		private System.Windows.Forms.Panel pnlExcludingFile;
		private System.Windows.Forms.Panel pnlExcludingExtension;
		private System.Windows.Forms.Button btnCheckOnAllFile;
		private System.Windows.Forms.Button btnCheckOffAllFile;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Splitter sptVertical;
		private System.Windows.Forms.Panel pnlButton;
		private System.Windows.Forms.ListView lstExcludedFile;
		private System.Windows.Forms.ListView lstExcludedExtension;
		private System.Windows.Forms.ColumnHeader clmExcludedFile;
		/// <summary>
		/// 必要条件におけるデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imgListTree;
		private System.Windows.Forms.Button btnRemoveExtension;
		private System.Windows.Forms.Button btnAddExtension;
		private System.Windows.Forms.GroupBox grpExcludedFile;
		private System.Windows.Forms.GroupBox grpExcludedExtension;
		private System.Windows.Forms.Splitter sptHorizontal;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ColumnHeader clmExcludedExtension;
		/// <summary>
		/// The settings being edited. Its ExcludedFolder is the root of a Folder tree whose names
		/// follow the tree view's node texts, and every edit in this dialog is made directly on
		/// those objects.
		/// </summary>
		private Target target;
		private delegate void CallMethodByItemCheck(ListViewItem item, bool itemChecked);
		/// <summary>
		/// Swapped by AfterSelect between CheckExcludedFile and the no-op CheckExcludedFileDummy.
		/// It is assigned only there, so file-check handling depends on a node having been selected
		/// and its files loaded.
		/// </summary>
		private CallMethodByItemCheck callMethodByItemCheck;

		/// <summary>
		/// 拡張子の検証を行うための正規表現
		/// ワードであることをチェック
		/// </summary>
		private Regex extensionRegex = new Regex(@"^\w+$");
	
		/// <summary>
		/// Creates an instance.
		/// </summary>
		/// <param name="target"></param>
		/// <exception cref="Exception">存在しないフォルダかもしれない</exception>
		public FrmConfigForExcluding(Target target) {
			// The controls must exist before the tree is filled and the events below fire.
			InitializeComponent();
			this.target = target;

			// The tree is built from the source folder on disk. The constructor throws if that
			// folder does not exist.
			DirectoryInfo rootInfo = new DirectoryInfo(this.target.FromFolder);
			if (rootInfo.Exists) {

				TreeNode rootNode = new TreeNode(rootInfo.FullName);
				// The root node stands for target.ExcludedFolder itself, not for a child entry, so
				// its check state and icon come straight from that object.
				Folder folder = this.target.ExcludedFolder;
				rootNode.Checked = folder.Checked;
				if (folder.HasChildren) {
					PutMotherMark(rootNode);
				}
				this.treExcludedFolder.Nodes.Add(rootNode);
				// The placeholder child makes the root show an expand glyph. BeforeExpand clears
				// it and fills in the real subfolders the first time the node opens.
				rootNode.Nodes.Add("dummy");
				// Expanding raises BeforeExpand, which swaps the placeholder for the root's
				// subfolders, or cancels if the root is checked. Selecting the root then raises
				// AfterSelect, which loads its files and switches on item-check handling.
				rootNode.Expand();
				this.treExcludedFolder.SelectedNode = rootNode;

			} else {
				throw new Exception(Constants.MessageNoFromFolder);
			}
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
                if(components != null) {
				    components.Dispose();
                }
            }
          	base.Dispose( disposing );
		}

		/// <summary>
		/// Builds and lays out the controls and wires their events. The handlers below depend on
		/// these hookups, such as ItemCheck on the file list and AfterLabelEdit on the extension
		/// list.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmConfigForExcluding));
            this.treExcludedFolder = new System.Windows.Forms.TreeView();
            this.imgListTree = new System.Windows.Forms.ImageList(this.components);
            this.grpExcludedFolder = new System.Windows.Forms.GroupBox();
            this.stbPath = new System.Windows.Forms.StatusBar();
            this.grpExcludedFile = new System.Windows.Forms.GroupBox();
            this.btnCheckOffAllFile = new System.Windows.Forms.Button();
            this.btnCheckOnAllFile = new System.Windows.Forms.Button();
            this.lstExcludedFile = new System.Windows.Forms.ListView();
            this.clmExcludedFile = new System.Windows.Forms.ColumnHeader();
            this.grpExcludedExtension = new System.Windows.Forms.GroupBox();
            this.btnRemoveExtension = new System.Windows.Forms.Button();
            this.btnAddExtension = new System.Windows.Forms.Button();
            this.lstExcludedExtension = new System.Windows.Forms.ListView();
            this.clmExcludedExtension = new System.Windows.Forms.ColumnHeader();
            this.pnlExcludingFolder = new System.Windows.Forms.Panel();
            this.sptVertical = new System.Windows.Forms.Splitter();
            this.pnlExcludingFileExtention = new System.Windows.Forms.Panel();
            this.sptHorizontal = new System.Windows.Forms.Splitter();
            this.pnlExcludingFile = new System.Windows.Forms.Panel();
            this.pnlExcludingExtension = new System.Windows.Forms.Panel();
            this.pnlButton = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpExcludedFolder.SuspendLayout();
            this.grpExcludedFile.SuspendLayout();
            this.grpExcludedExtension.SuspendLayout();
            this.pnlExcludingFolder.SuspendLayout();
            this.pnlExcludingFileExtention.SuspendLayout();
            this.pnlExcludingFile.SuspendLayout();
            this.pnlExcludingExtension.SuspendLayout();
            this.pnlButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // treExcludedFolder
            // 
            this.treExcludedFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.treExcludedFolder.CheckBoxes = true;
            this.treExcludedFolder.ImageList = this.imgListTree;
            this.treExcludedFolder.Location = new System.Drawing.Point(8, 16);
            this.treExcludedFolder.Name = "treExcludedFolder";
            this.treExcludedFolder.SelectedImageIndex = 1;
            this.treExcludedFolder.Size = new System.Drawing.Size(456, 552);
            this.treExcludedFolder.TabIndex = 0;
            this.treExcludedFolder.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treExcludedFolder_AfterCheck);
            this.treExcludedFolder.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treExcludedFolder_AfterSelect);
            this.treExcludedFolder.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treExcludedFolder_BeforeExpand);
            // 
            // imgListTree
            // 
            this.imgListTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgListTree.ImageSize = new System.Drawing.Size(16, 16);
            this.imgListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListTree.ImageStream")));
            this.imgListTree.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // grpExcludedFolder
            // 
            this.grpExcludedFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.grpExcludedFolder.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                             this.treExcludedFolder});
            this.grpExcludedFolder.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpExcludedFolder.Location = new System.Drawing.Point(8, 8);
            this.grpExcludedFolder.Name = "grpExcludedFolder";
            this.grpExcludedFolder.Size = new System.Drawing.Size(472, 582);
            this.grpExcludedFolder.TabIndex = 1;
            this.grpExcludedFolder.TabStop = false;
            this.grpExcludedFolder.Text = "除外フォルダ";
            // 
            // stbPath
            // 
            this.stbPath.Location = new System.Drawing.Point(0, 621);
            this.stbPath.Name = "stbPath";
            this.stbPath.Size = new System.Drawing.Size(779, 16);
            this.stbPath.TabIndex = 2;
            // 
            // grpExcludedFile
            // 
            this.grpExcludedFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.grpExcludedFile.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                          this.btnCheckOffAllFile,
                                                                                          this.btnCheckOnAllFile,
                                                                                          this.lstExcludedFile});
            this.grpExcludedFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpExcludedFile.Location = new System.Drawing.Point(0, 8);
            this.grpExcludedFile.Name = "grpExcludedFile";
            this.grpExcludedFile.Size = new System.Drawing.Size(288, 344);
            this.grpExcludedFile.TabIndex = 3;
            this.grpExcludedFile.TabStop = false;
            this.grpExcludedFile.Text = "除外ファイル";
            // 
            // btnCheckOffAllFile
            // 
            this.btnCheckOffAllFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckOffAllFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCheckOffAllFile.Location = new System.Drawing.Point(152, 315);
            this.btnCheckOffAllFile.Name = "btnCheckOffAllFile";
            this.btnCheckOffAllFile.Size = new System.Drawing.Size(128, 19);
            this.btnCheckOffAllFile.TabIndex = 2;
            this.btnCheckOffAllFile.Text = "全てのチェックをはずす";
            this.btnCheckOffAllFile.Click += new System.EventHandler(this.btnCheckOffAllFile_Click);
            // 
            // btnCheckOnAllFile
            // 
            this.btnCheckOnAllFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckOnAllFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCheckOnAllFile.Location = new System.Drawing.Point(8, 315);
            this.btnCheckOnAllFile.Name = "btnCheckOnAllFile";
            this.btnCheckOnAllFile.Size = new System.Drawing.Size(136, 19);
            this.btnCheckOnAllFile.TabIndex = 1;
            this.btnCheckOnAllFile.Text = "全てのチェックをつける";
            this.btnCheckOnAllFile.Click += new System.EventHandler(this.btnCheckOnAllFile_Click);
            // 
            // lstExcludedFile
            // 
            this.lstExcludedFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.lstExcludedFile.CheckBoxes = true;
            this.lstExcludedFile.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                              this.clmExcludedFile});
            this.lstExcludedFile.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstExcludedFile.Location = new System.Drawing.Point(8, 16);
            this.lstExcludedFile.Name = "lstExcludedFile";
            this.lstExcludedFile.Size = new System.Drawing.Size(272, 291);
            this.lstExcludedFile.TabIndex = 0;
            this.lstExcludedFile.View = System.Windows.Forms.View.Details;
            this.lstExcludedFile.Resize += new System.EventHandler(this.lstExcludedFile_Resize);
            this.lstExcludedFile.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstExcludedFile_ItemCheck);
            // 
            // clmExcludedFile
            // 
            this.clmExcludedFile.Text = "";
            this.clmExcludedFile.Width = 268;
            // 
            // grpExcludedExtension
            // 
            this.grpExcludedExtension.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.grpExcludedExtension.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                               this.btnRemoveExtension,
                                                                                               this.btnAddExtension,
                                                                                               this.lstExcludedExtension});
            this.grpExcludedExtension.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpExcludedExtension.Name = "grpExcludedExtension";
            this.grpExcludedExtension.Size = new System.Drawing.Size(288, 233);
            this.grpExcludedExtension.TabIndex = 4;
            this.grpExcludedExtension.TabStop = false;
            this.grpExcludedExtension.Text = "除外拡張子";
            // 
            // btnRemoveExtension
            // 
            this.btnRemoveExtension.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveExtension.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnRemoveExtension.Location = new System.Drawing.Point(224, 202);
            this.btnRemoveExtension.Name = "btnRemoveExtension";
            this.btnRemoveExtension.Size = new System.Drawing.Size(56, 19);
            this.btnRemoveExtension.TabIndex = 2;
            this.btnRemoveExtension.Text = "削除";
            this.btnRemoveExtension.Click += new System.EventHandler(this.btnRemoveExtension_Click);
            // 
            // btnAddExtension
            // 
            this.btnAddExtension.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddExtension.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAddExtension.Location = new System.Drawing.Point(160, 202);
            this.btnAddExtension.Name = "btnAddExtension";
            this.btnAddExtension.Size = new System.Drawing.Size(56, 19);
            this.btnAddExtension.TabIndex = 1;
            this.btnAddExtension.Text = "追加";
            this.btnAddExtension.Click += new System.EventHandler(this.btnAddExtension_Click);
            // 
            // lstExcludedExtension
            // 
            this.lstExcludedExtension.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.lstExcludedExtension.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                                   this.clmExcludedExtension});
            this.lstExcludedExtension.FullRowSelect = true;
            this.lstExcludedExtension.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstExcludedExtension.LabelEdit = true;
            this.lstExcludedExtension.Location = new System.Drawing.Point(8, 16);
            this.lstExcludedExtension.Name = "lstExcludedExtension";
            this.lstExcludedExtension.Size = new System.Drawing.Size(272, 178);
            this.lstExcludedExtension.TabIndex = 0;
            this.lstExcludedExtension.View = System.Windows.Forms.View.Details;
            this.lstExcludedExtension.Resize += new System.EventHandler(this.lstExcludedExtension_Resize);
            this.lstExcludedExtension.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lstExcludedExtension_AfterLabelEdit);
            // 
            // clmExcludedExtension
            // 
            this.clmExcludedExtension.Text = "";
            this.clmExcludedExtension.Width = 268;
            // 
            // pnlExcludingFolder
            // 
            this.pnlExcludingFolder.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                             this.grpExcludedFolder});
            this.pnlExcludingFolder.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlExcludingFolder.Name = "pnlExcludingFolder";
            this.pnlExcludingFolder.Size = new System.Drawing.Size(480, 597);
            this.pnlExcludingFolder.TabIndex = 5;
            // 
            // sptVertical
            // 
            this.sptVertical.Location = new System.Drawing.Point(480, 0);
            this.sptVertical.MinExtra = 296;
            this.sptVertical.MinSize = 88;
            this.sptVertical.Name = "sptVertical";
            this.sptVertical.Size = new System.Drawing.Size(3, 597);
            this.sptVertical.TabIndex = 6;
            this.sptVertical.TabStop = false;
            // 
            // pnlExcludingFileExtention
            // 
            this.pnlExcludingFileExtention.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                                    this.sptHorizontal,
                                                                                                    this.pnlExcludingFile,
                                                                                                    this.pnlExcludingExtension});
            this.pnlExcludingFileExtention.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlExcludingFileExtention.Location = new System.Drawing.Point(483, 0);
            this.pnlExcludingFileExtention.Name = "pnlExcludingFileExtention";
            this.pnlExcludingFileExtention.Size = new System.Drawing.Size(296, 597);
            this.pnlExcludingFileExtention.TabIndex = 7;
            // 
            // sptHorizontal
            // 
            this.sptHorizontal.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sptHorizontal.Location = new System.Drawing.Point(0, 354);
            this.sptHorizontal.MinExtra = 512;
            this.sptHorizontal.MinSize = 80;
            this.sptHorizontal.Name = "sptHorizontal";
            this.sptHorizontal.Size = new System.Drawing.Size(296, 3);
            this.sptHorizontal.TabIndex = 5;
            this.sptHorizontal.TabStop = false;
            // 
            // pnlExcludingFile
            // 
            this.pnlExcludingFile.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                           this.grpExcludedFile});
            this.pnlExcludingFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlExcludingFile.Name = "pnlExcludingFile";
            this.pnlExcludingFile.Size = new System.Drawing.Size(296, 357);
            this.pnlExcludingFile.TabIndex = 4;
            // 
            // pnlExcludingExtension
            // 
            this.pnlExcludingExtension.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                                this.grpExcludedExtension});
            this.pnlExcludingExtension.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlExcludingExtension.Location = new System.Drawing.Point(0, 357);
            this.pnlExcludingExtension.Name = "pnlExcludingExtension";
            this.pnlExcludingExtension.Size = new System.Drawing.Size(296, 240);
            this.pnlExcludingExtension.TabIndex = 6;
            // 
            // pnlButton
            // 
            this.pnlButton.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.btnCancel,
                                                                                    this.btnOK});
            this.pnlButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButton.Location = new System.Drawing.Point(0, 597);
            this.pnlButton.Name = "pnlButton";
            this.pnlButton.Size = new System.Drawing.Size(779, 24);
            this.pnlButton.TabIndex = 8;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(696, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 19);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "キャンセル";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(616, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 19);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            // 
            // FrmConfigForExcluding
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(779, 637);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.pnlExcludingFileExtention,
                                                                          this.sptVertical,
                                                                          this.pnlExcludingFolder,
                                                                          this.pnlButton,
                                                                          this.stbPath});
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(787, 664);
            this.Name = "FrmConfigForExcluding";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.grpExcludedFolder.ResumeLayout(false);
            this.grpExcludedFile.ResumeLayout(false);
            this.grpExcludedExtension.ResumeLayout(false);
            this.pnlExcludingFolder.ResumeLayout(false);
            this.pnlExcludingFileExtention.ResumeLayout(false);
            this.pnlExcludingFile.ResumeLayout(false);
            this.pnlExcludingExtension.ResumeLayout(false);
            this.pnlButton.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		/// <summary>
		/// フォルダの除外状態をfolderから引き継ぎます。
		/// </summary>
		/// <param name="folder">除外オブジェクト</param>
		/// <param name="node">除外設定ツリー</param>
		private void ApplyFolderStatus(Folder folder, TreeNode node) {
			// Both branches walk up to the root. Every ancestor's icon is recomputed from its own
			// HasChildren, so one change can add or remove the mark along the whole path.
			if (folder.HasChildren) {
				PutMotherMark(node);
				if (node.Parent != null) {
					// Precondition: folder.ParentFolder must correspond to node.Parent at each
					// level, because both chains are climbed together until the node has no
					// parent.
					ApplyFolderStatus(folder.ParentFolder, node.Parent);
				}
			} else {
				TakeMotherMark(node);
				if (node.Parent != null) {
					ApplyFolderStatus(folder.ParentFolder, node.Parent);
				}
			}
		}

		/// <summary>
		/// Reached through callMethodByItemCheck from the file list's ItemCheck. It records or
		/// drops one file name, keyed by the item text, in the Folder of the currently selected
		/// node.
		/// </summary>
		private void CheckExcludedFile(ListViewItem item, bool itemChecked) {
			TreeNode selectedNode = this.treExcludedFolder.SelectedNode;
			Folder folder;
			if (itemChecked) {
				// Checking a file creates and attaches the folder chain, so the exclusion is kept
				// in the data.
				folder = this.GetFolder(selectedNode, true);
				folder.Files.Add(item.Text, new DorteNor.Mirror.Data.File(item.Text, true));
			} else {
				// Unchecking only looks up. If the folder has no stored entry, a detached Folder
				// comes back and the Remove leaves the stored data unchanged.
				folder = this.GetFolder(selectedNode, false);
				folder.Files.Remove(item.Text);
			}
			this.ApplyFolderStatus(folder, selectedNode);
		}

		private void CheckExcludedFileDummy(ListViewItem item, bool itemChecked) {
		}

		/// <summary>
		/// TreeNode に対応する除外 Folder を返す。存在しない場合は作成して返す。
		/// </summary>
		/// <param name="node">除外対象節</param>
		/// <param name="append">
		/// true  : 対応するフォルダオブジェクトが存在しない場合は新規作成、
		///         親へ添付する
		/// false : 対応するフォルダオブジェクトが存在しない場合は新規作成、
		///         親へ添付しない
		/// </param>
		/// <returns>適切なフォルダオブジェクト</returns>
		private Folder GetFolder(TreeNode node, bool append) {
			// Recurses to the root first, then walks down by node text. For example, the node for
			// root\a\b resolves ExcludedFolder, then Folders["a"], then Folders["b"]. With append
			// true, each missing level is created and attached from the top down, so the whole
			// chain exists afterwards.
			if (node.Parent == null) {
				// 最上位フォルダなら
				return this.target.ExcludedFolder;

			} else {
				// 一つ上のフォルダを取得
				Folder parent = GetFolder(node.Parent, append);
				
				// 存在する場合
				if (parent.Folders.Contains(node.Text)) {
					return parent.Folders[node.Text];
				
				} else {
					// 存在しない場合
					Folder folder = new Folder(node.Text);
					// With append false, the new Folder is not added to its parent. Read-only
					// lookups such as expanding or selecting a node leave the exclusion data
					// unchanged.
					if (append) {
						parent.Folders.Add(folder.FolderName, folder);
					}
					// With append false, once one level is missing, every level below it is also
					// new and detached, because a fresh parent has no Folders.
					return folder;
				}
			}
		}

		/// <summary>
		/// node をみかん箱にする。
		/// </summary>
		/// <param name="node"></param>
		private void PutMotherMark(TreeNode node) {
			// ノード画像の指定
			node.ImageIndex = 2;
			// Image 2 is used in both states so a marked folder keeps the same icon when it is
			// selected.
			node.SelectedImageIndex = 2;
		}

		/// <summary>
		/// node のみかんを外す。
		/// </summary>
		/// <param name="node"></param>
		private void TakeMotherMark(TreeNode node) {
			// ノード画像の指定
			node.ImageIndex = Constants.FolderClosed;
			// Unmarked folders use the closed image normally and the opened one when selected, as
			// the tree's own indexes do.
			node.SelectedImageIndex = Constants.FolderOpened;
		}

		#region EventHandler

		/// <summary>
		/// ノードを開くときに実行されます。
		/// ノードが新規であるときのみここで表示アイテムを生成します。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treExcludedFolder_BeforeExpand(object sender, TreeViewCancelEventArgs e) {
			// 開く予定のノード
			TreeNode treeNode = e.Node;
			// Lookup only. A folder with no exclusions yields a detached empty Folder, and nothing
			// is added to the data.
			Folder folder = this.GetFolder(treeNode, false);

			// 除外ではない場合
			if (!treeNode.Checked) {
				// 子要素をすべて削除する
				treeNode.Nodes.Clear();
				// The children are rebuilt from disk on every expansion, not only the first. Any
				// failure reading the node's own folder is swallowed and leaves the node with no
				// children.
				try {
					// The root's text is the full source path, so joining node texts with the
					// tree's path separator yields a real disk path.
					string path = treeNode.FullPath;
					DirectoryInfo parent = new DirectoryInfo(path);
					if (parent.Exists) {
						// システムから子要素を取得
						DirectoryInfo[] children = parent.GetDirectories();
						foreach (DirectoryInfo child in children) {
							try {
								// Subfolders are listed before the node is created. A folder that
								// cannot be read throws here, so it is reported and left out of
								// the tree instead of appearing as an empty node.
								DirectoryInfo[] grandChildren = child.GetDirectories();
								// ノードを生成
								TreeNode node = new TreeNode(child.Name);
								// Stored exclusion data is applied only to children already
								// registered under this Folder; other children start unchecked
								// with the plain folder icon.
								if (folder.Folders.Contains(node.Text)) {
									// 除外フォルダとして登録されている場合はそれを反映
									Folder excFolder = folder.Folders[node.Text];
									node.Checked = excFolder.Checked;
									if (excFolder.HasChildren) {
										PutMotherMark(node);
									}
								}
								// ノードを追加
								treeNode.Nodes.Add(node);
								// The placeholder is added only when the child has subfolders, so
								// leaf folders show no expand glyph.
								if (0 < grandChildren.Length) {
									// 子要素がある場合は展開できるようにする
									node.Nodes.Add("dummy");
								}

							} catch (Exception exception) {
								// フォルダを（アクセス権がないなどして）開けなかった場合はメッセージを表示する
								MessageBox.Show(exception.Message);
							}
						}
					}

				} catch (Exception) {
				}

			} else {
				// 除外の場合は展開しない
				e.Cancel = true;
			}
		}
	
		/// <summary>
		/// 除外フォルダビューツリーの各ノードのチェックボックスが変化した際に実行されます。
		/// ライブラリにチェック状態を反映し、フォルダ状態を書き換えます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treExcludedFolder_AfterCheck(object sender, TreeViewEventArgs e) {
			TreeNode selectedNode = e.Node;
			Folder excludedFolder;
            
			if(selectedNode.Checked) {
				// Checking creates and attaches the folder chain. The Folder is then flagged and
				// its contents cleared, so only the folder-level flag remains and nothing below it
				// needs expanding.
				excludedFolder = this.GetFolder(selectedNode, true);
                
				// GetFolder を呼ぶ際に展開されてしまうので、Collapse する
				selectedNode.Collapse();
                
				// そのフォルダ自体が表示されている必要はない
				if (selectedNode.Equals(this.treExcludedFolder.SelectedNode)) {
					// ファイル、拡張子のリスト作成
					this.lstExcludedFile.Items.Clear();
					this.lstExcludedExtension.Items.Clear();
				}
				// 除外フォルダであるというフラグを立てる
				excludedFolder.Checked = true;
				// 以下の要素を展開しなくてもいいように empty にしておく
				excludedFolder.Clear();

			} else {
				// 親がいる場合は削除
				excludedFolder = GetFolder(selectedNode, false);
				// Unchecking removes this folder's entry from its parent, which drops any file or
				// extension exclusions held beneath it.
				if (excludedFolder.ParentFolder != null) {
					excludedFolder.ParentFolder.Folders.Remove(selectedNode.Text);
				}
				// もう一回選択インデックスを操作してファイルリストを再構成する
				this.treExcludedFolder.SelectedNode = null;
				// Setting SelectedNode to null and back makes AfterSelect run again even if this
				// node was already selected, so both lists reload.
				this.treExcludedFolder.SelectedNode = selectedNode;
			}
			
			// 各フォルダのフラグを除外フォルダ以下に合わせる
			ApplyFolderStatus(excludedFolder, selectedNode);

			// 一つ上のフォルダのフラグも立てる
			if (selectedNode.Parent != null) {
				// この場合の親 folder は間違いなく存在する
				ApplyFolderStatus(excludedFolder.ParentFolder, selectedNode.Parent);
			}
		}

		/// <summary>
		/// 表示フォルダの選択状態が変化した際に実行されます。
		/// 拡張子画面を書き換えます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treExcludedFolder_AfterSelect(object sender, TreeViewEventArgs e) {
			TreeNode node = e.Node;

			// ファイル、拡張子のリスト作成
			this.lstExcludedFile.Items.Clear();
			this.lstExcludedExtension.Items.Clear();
				
			// Lookup only; selecting a node never adds entries to the data.
			Folder folder = this.GetFolder(node, false);
			// An excluded folder is skipped as a whole, so its file and extension lists are left
			// empty.
			if (!folder.Checked) {
				try {
					string path = e.Node.FullPath;
					// The status bar shows the disk path of the selected folder.
					this.stbPath.Text = path;

					DirectoryInfo info = new DirectoryInfo(path);
					if (info.Exists) {
						FileInfo[] fileInfos = info.GetFiles();
						// 登録済のファイルを読み込んだ際に、
						// itemCheck イベントを発生させないようにするため
						// イベントハンドラの切り替えを行う
						this.callMethodByItemCheck = new CallMethodByItemCheck(CheckExcludedFileDummy);
						foreach (FileInfo fileInfo in fileInfos) {
							ListViewItem item = new ListViewItem(fileInfo.Name);
							// An item starts checked when its name is a key in Files. The
							// ItemCheck this raises goes to the no-op callback.
							item.Checked = folder.Files.Contains(item.Text);
							this.lstExcludedFile.Items.Add(item);
						}
						// Real handling resumes only after every item is loaded. An exception
						// inside the loop skips this line, so the no-op callback stays in place
						// until the next successful load.
						this.callMethodByItemCheck = new CallMethodByItemCheck(CheckExcludedFile);
					}

					
				} catch (Exception) {
				}

				// Extensions come from the data, not the disk, so they are listed even when
				// reading the files failed.
				foreach (Extension extension in folder.Extensions.Values) {
					this.lstExcludedExtension.Items.Add(extension.ToString());
				}

				// The select-all and clear-all buttons work only when the folder has files.
				if (0 < this.lstExcludedFile.Items.Count) {
					this.btnCheckOnAllFile.Enabled = true;
					this.btnCheckOffAllFile.Enabled = true;
				} else {
					this.btnCheckOnAllFile.Enabled = false;
					this.btnCheckOffAllFile.Enabled = false;
				}
			}
		}

		// 全てチェックを外す
		private void btnCheckOffAllFile_Click(object sender, EventArgs e) {
			// Each assignment goes through ItemCheck and callMethodByItemCheck, so the data is
			// updated as if the user had clicked each row.
			foreach (ListViewItem item in this.lstExcludedFile.Items) {
				item.Checked = false;
			}
		}

		// 全てチェックをつける
		private void btnCheckOnAllFile_Click(object sender, EventArgs e) {
			// Same route as clearing: ItemCheck with a Checked value sends each file name to the
			// current callback.
			foreach (ListViewItem item in this.lstExcludedFile.Items) {
				item.Checked = true;
			}
		}

		/// <summary>
		/// 追加。除外拡張子リストに"*"を一時的に新規作成し、編集状態にする。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnAddExtension_Click(object sender, EventArgs e) {
			// The placeholder "*" fails the extension pattern, so ending the edit without typing
			// shows the message and reopens the editor.
			ListViewItem item = this.lstExcludedExtension.Items.Add("*");
			item.BeginEdit();
		}

		/// <summary>
		/// 削除。除外拡張子リストから選択された行を削除する。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnRemoveExtension_Click(object sender, EventArgs e) {
			TreeNode selectedNode = this.treExcludedFolder.SelectedNode;
			// Lookup only. Removing from a detached Folder changes no stored data.
			Folder folder = this.GetFolder(selectedNode, false);
            
			foreach (ListViewItem item in this.lstExcludedExtension.SelectedItems) {
				this.lstExcludedExtension.Items.RemoveAt(this.lstExcludedExtension.Items.IndexOf(item));

				// Extensions are keyed by the same text that the row shows.
				folder.Extensions.Remove(item.Text);
			}
			// フォルダのチェック設定を行なう
			if (selectedNode.Parent != null) {
				// この場合の親 folder は間違いなく存在する
				ApplyFolderStatus(folder.ParentFolder, selectedNode.Parent);
			}
		}

		/// <summary>
		/// 各リストビューの列がコントロールのリサイズに応じて伸縮するようにする
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lstExcludedFile_Resize(object sender, EventArgs e) {
			this.lstExcludedFile.BeginUpdate();
			// The single column follows the control width, minus 4 pixels. At the designer width
			// of 272 this gives the initial 268.
			this.clmExcludedFile.Width = this.lstExcludedFile.Width - 4;
			this.lstExcludedFile.EndUpdate();
		}

		private void lstExcludedFile_ItemCheck(object sender, ItemCheckEventArgs e) {
			// ItemCheck fires before Checked changes, so the new state is read from NewValue
			// rather than from the item.
			if (e.NewValue.Equals(CheckState.Checked)) {
				// Calls whichever routine AfterSelect last assigned: the real handler, or the
				// no-op while items are loading.
				this.callMethodByItemCheck(this.lstExcludedFile.Items[e.Index], true);

			} else {
				this.callMethodByItemCheck(this.lstExcludedFile.Items[e.Index], false);
			}
		}

		/// <summary>
		/// 各リストビューの列がコントロールのリサイズに応じて伸縮するようにする
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lstExcludedExtension_Resize(object sender, EventArgs e) {
			this.lstExcludedExtension.BeginUpdate();
			// Same rule as the file list: the single column is the control width minus 4.
			this.clmExcludedExtension.Width = this.lstExcludedExtension.Width - 4;
			this.lstExcludedExtension.EndUpdate();
		}

		/// <summary>
		/// 除外拡張子リストの編集ボックスで編集後、Enterキーを叩いたら呼ばれる。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lstExcludedExtension_AfterLabelEdit(object sender, LabelEditEventArgs e) {

			string extension;
			// Label is null when the user ends the edit without changing the text.
			if (e.Label == null) {
				// 編集なしの場合はnullが入る
				extension = this.lstExcludedExtension.Items[e.Item].Text;
			} else {
				// A changed label arrives in e.Label. The item's Text still holds the old value
				// while this handler runs.
				extension = e.Label;
			}
			// The pattern accepts word characters only, so "*", ".txt" and an empty string are
			// rejected, while "txt" passes.
			if (!this.extensionRegex.Match(extension).Success) {
				// 正規式に一致しないキーワードを入力された場合
				MessageBox.Show(Constants.MessageInvalidExtension);
				// 今の行を編集中にして抜ける
				ListViewItem item = this.lstExcludedExtension.Items[e.Item];
				// The text is put back and editing restarts, so the invalid or duplicate entry
				// stays open until the user corrects it.
				item.Text = extension;
				// Returning here keeps invalid text out of the data; GetFolder is not called, so
				// no folder chain is created.
				item.BeginEdit();
				return;
			}

			TreeNode selectedNode = this.treExcludedFolder.SelectedNode;
			// The folder chain is created and attached from this point, even when the entry turns
			// out to be a duplicate.
			Folder folder = this.GetFolder(selectedNode, true);

			// 同じ名前のファイルがもう登録されているかチェック
			if (folder.Extensions.Contains(extension)) {
				// 登録されている場合は編集をキャンセルしつつメッセージを表示
				MessageBox.Show(Constants.MessageDuplicatedExtension);
				
				// 今の行を編集中にして抜ける
				ListViewItem item = this.lstExcludedExtension.Items[e.Item];
				// Same recovery as for invalid text: the row keeps the typed value and reopens for
				// editing.
				item.Text = extension;
				item.BeginEdit();

			} else {
				// 登録されていなければ、リストに登録
				folder.Extensions.Add(e.Label, new Extension(e.Label));
				// 編集でリストから消えた拡張子は、登録からも外す
				foreach (Extension registered in new System.Collections.ArrayList(folder.Extensions.Values)) {
					// An entry is kept if it is the text just entered or is still shown in another
					// row. For example, with rows txt and log, renaming log to bak adds bak, keeps
					// txt through row 0, and removes log because no other row shows it.
					bool listed = registered.ToString().Equals(e.Label);
					foreach (ListViewItem listItem in this.lstExcludedExtension.Items) {
						listed |= listItem.Index != e.Item && listItem.Text.Equals(registered.ToString());
					}
					if (!listed) {
						// Removing from folder.Extensions inside the loop works because the loop
						// runs over an ArrayList copy of its values.
						folder.Extensions.Remove(registered.ToString());
					}
				}
			}

			// フォルダのチェック設定を行なう
			if (selectedNode.Parent != null) {
				// この場合の親 folder は間違いなく存在する
				ApplyFolderStatus(folder.ParentFolder, selectedNode.Parent);
			}
		}

		#endregion

	}
}
