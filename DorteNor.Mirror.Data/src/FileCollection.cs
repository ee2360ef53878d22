/*
 * Keeps the excluded files of one folder keyed by file name; Set and Add, which hide the base
 * versions, stamp each file's parentFolder with that folder before registering it.
 */
using System;
using System.Xml;

namespace DorteNor.Mirror.Data
{
	public class FileCollection : DataCollection
	{
		private Folder parentFolder;

		#region constructor
		internal FileCollection(Folder parentFolder)
			: base(new object[] { }, new object[] { parentFolder }) { }

		internal FileCollection(XmlNode node, Folder parentFolder)
			: base(node, new object[]{ parentFolder }) { }
		#endregion

		#region 初期化メソッド
		/// <summary>
		/// Loaded files are subscribed inside the base Set, so each change reaches this collection
		/// once.
		/// </summary>
		protected override void Init(object[] args)
		{
			// Stored before the loop, since Set below copies it onto each loaded file.
			this.parentFolder = (Folder)args[0];
			foreach (XmlNode fn in this.node.ChildNodes)
			{
				File file = new File(fn, this.parentFolder);
				this.Set(file.FileName, file);
			}
		}
		#endregion

		#region [ファイル名]
		public new File this[string name]
		{
			get { return (File)base[name]; }
		}
		#endregion

		protected override string GetElementName()
		{
			return Constants.ExcludedFiles;
		}

		#region Set Add
		protected new void Set(string name, Data data)
		{
			// Any argument that is not a File yields null from the cast, and the next line throws
			// NullReferenceException.
			File fdata = data as File;
			fdata.parentFolder = this.parentFolder;
			base.Set(name, fdata);
		}

		public new void Add(string name, Data data)
		{
			File fdata = data as File;
			fdata.parentFolder = this.parentFolder;
			base.Add(name, fdata);
		}
		#endregion

	}
}
