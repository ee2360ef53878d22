/*
 * Keeps one folder's nested excluded folders keyed by folder name and gives each loaded or added
 * folder that same parent, which Folder uses to remove itself from here.
 */
using System;
using System.Xml;

namespace DorteNor.Mirror.Data
{
	public class FolderCollection : DataCollection
	{
		private Folder parentFolder;

		#region constructor
		internal FolderCollection(Folder parentFolder)
			: base(new object[] { }, new object[] { parentFolder }) { }

		internal FolderCollection(XmlNode node, Folder parentFolder)
			: base(node, new object[]{ parentFolder }) { }
		#endregion

		#region 初期化メソッド
		protected override void Init(object[] args)
		{
			this.parentFolder = (Folder)args[0];
			foreach (XmlNode fn in this.node.ChildNodes)
			{
				// Each nested Folder loads its own children recursively in its constructor, so
				// deep trees are built here.
				Folder folder = new Folder(fn, this.parentFolder);
				this.Set(folder.FolderName, folder);
			}
		}
		#endregion

		#region [フォルダ名]
		public new Folder this[string name]
		{
			get { return (Folder)base[name]; }
		}
		#endregion

		protected override string GetElementName()
		{
			return Constants.ExcludedFolders;
		}

		#region Set
		public new void Add(string name, Data data)
		{
			// A non-Folder argument makes the cast null and the next line throw; the parent is set
			// only when called through a FolderCollection reference, as this hides the base Add.
			Folder fdata = data as Folder;
			fdata.parentFolder = this.parentFolder;
			base.Add(name, fdata);
		}

		/// <summary>
		/// Each loaded folder gets its parent folder set again here. The handler is subscribed
		/// once, in the base Set.
		/// </summary>
		protected new void Set(string name, Data data)
		{
			Folder fdata = data as Folder;
			fdata.parentFolder = this.parentFolder;
			base.Set(name, fdata);
		}
		#endregion

	}
}
