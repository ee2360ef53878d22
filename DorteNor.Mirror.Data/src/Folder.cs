/*
 * An excluded folder that owns three collections: nested folders, excluded files and excluded
 * extensions. Their changes reach Data_Changed, which passes them upward while the folder still
 * has children; once it has none and is unchecked, it removes itself from its parent's folders,
 * which is in turn a change the parent sees. A folder with no parent is never removed this way.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace DorteNor.Mirror.Data
{
	public class Folder : Data
	{
		//親のフォルダ情報
		internal Folder parentFolder;

		//子の「フォルダ」「除外ファイル」「除外拡張子」のデータ
		private FolderCollection folders;
		private FileCollection files;
		private ExtensionCollection extensions;

		#region constructor
		internal Folder(XmlNode node, Folder parentNode) : base(node, new object[] { parentNode }) { }

		/// <summary>
		/// 名前を持たない新しい除外フォルダを作成します。
		/// </summary>
		internal Folder() : this("") { }

		/// <summary>
		/// フォルダ名を渡して、チェックされていない新しい除外フォルダを作成します。
		/// 親フォルダはコレクションに追加したときに設定されます。
		/// </summary>
		/// <param name="folderName">フォルダ名</param>
		public Folder(string folderName)
			: base(new object[] { folderName, false }, new object[] { null }) { }
		#endregion

		#region 初期化
		protected override void InitXml(object[] args)
		{
			this.AppendAttribute(Constants.FolderName, args[0]);
			this.AppendAttribute(Constants.Checked, args[1]);
			// These throwaway collections only build the empty child elements.
			this.AppendChildNode((new FolderCollection(this)).GetXml());
			this.AppendChildNode((new FileCollection(this)).GetXml());
			this.AppendChildNode((new ExtensionCollection(this)).GetXml());
		}

		protected override void Init(object[] args)
		{
			this.parentFolder = (Folder)args[0];

			// node[name] returns the first child element with that name, so each collection wraps
			// the element InitXml made or the one read from the file.
			this.folders =
				new FolderCollection(node[Constants.ExcludedFolders], this);
			this.files =
				new FileCollection(node[Constants.ExcludedFiles], this);
			this.extensions =
				new ExtensionCollection(node[Constants.ExcludedExtensions], this);

			this.folders.Change += new EventHandler(Data_Changed);
			this.files.Change += new EventHandler(Data_Changed);
			this.extensions.Change += new EventHandler(Data_Changed);
		}
		#endregion

		#region public プロパティ
		public string FolderName
		{
			get { return node.Attributes[Constants.FolderName].Value; }
		}

		public bool Checked
		{
			get { return bool.Parse(node.Attributes[Constants.Checked].Value); }
			set
			{
				node.Attributes[Constants.Checked].Value = value.ToString();
				callEvent();
			}
		}

		public FileCollection Files
		{
			get { return this.files; }
		}

		public ExtensionCollection Extensions
		{
			get { return this.extensions; }
		}

		public FolderCollection Folders
		{
			get { return this.folders; }
		}

		public bool HasChildren
		{
			get
			{
				return (0 < this.folders.Count
					|| 0 < this.files.Count
					|| 0 < this.extensions.Count);
			}
		}
		#endregion

		protected override string GetElementName()
		{
			return Constants.ExcludedFolder;
		}

		public Folder ParentFolder
		{
			get { return this.parentFolder; }
		}

		#region イベント
		protected override void Data_Changed(object sender, EventArgs e)
		{
			if (this.HasChildren)
			{
				base.Data_Changed(sender, e);
				return;
			}

			// Example: an unchecked folder whose only child is one file; removing the file leaves
			// HasChildren false, so the folder drops out of its parent's Folders.
			if (this.Checked == false && this.parentFolder != null)
			{
				this.parentFolder.folders.Remove(this.FolderName);
			}
		}
		#endregion

		public void Clear()
		{
			// Empty collections are skipped, so they raise no change; after the last non-empty one
			// is cleared, an unchecked child folder removes itself from its parent.
			if (0 < this.Folders.Count)
			{
				this.Folders.Clear();
			}
			if (0 < this.Files.Count)
			{
				this.Files.Clear();
			}
			if (0 < this.Extensions.Count)
			{
				this.Extensions.Clear();
			}
		}

	}
}
