/*
 * One excluded file: a FileName attribute fixed at creation and a Checked attribute that can be
 * toggled, each read straight from the element. The owning folder is null for files made by the
 * public constructors until a FileCollection adds them, and is set from the collection when loaded
 * from XML.
 */
using System.Xml;

namespace DorteNor.Mirror.Data
{
	/// <summary>
	/// 除外ファイルを表理します。
	/// </summary>
	public partial class File : Data
	{
		internal Folder parentFolder;

		#region constructor
        /// <summary>
        /// ファイル名を渡して、新しいインスタンスを作成します。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        public File(string fileName) : this(fileName, false) { }

        /// <summary>
        /// ファイル名とチェック状態を渡して、新しいインスタンスを作成します。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="isChecked">チェックされているかどうか</param>
        public File(string fileName, bool isChecked)
            : base(new object[] { fileName, isChecked }, new object[] { null }) { }

        /// <summary>
        /// XmlNodeを渡して、新しいインスタンスを作成します。
        /// </summary>
        /// <param name="node">除外ファイルのはいったXmlNode</param>
        /// <param name="parentFolder">このファイルを所有するフォルダデータ</param>
		internal File(XmlNode node, Folder parentFolder) : base(node, new object[]{parentFolder}) { }

        /// <summary>
        /// 初期化
        /// </summary>
		protected override void InitXml(object[] args)
		{
			this.AppendAttribute(Constants.FileName, args[0]);
			// The bool is written as "True" or "False" so the Checked getter can read it with
			// bool.Parse.
			this.AppendAttribute(Constants.Checked, args[1]);
		}

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void Init(object[] args)
		{
			this.parentFolder = (Folder)args[0];
		}
		#endregion

		#region public プロパティ
        /// <summary>
        /// ファイル名を取得します。
        /// </summary>
		public string FileName
		{
			// Read-only here; FileCollection keys its entries by this value, so the key and the
			// attribute stay equal.
			get { return node.Attributes[Constants.FileName].Value; }
		}

        /// <summary>
        /// TreeViewにおいて、チェックされているかどうかを表します。
        /// </summary>
		public bool Checked
		{
			get { return bool.Parse(node.Attributes[Constants.Checked].Value); }
			set 
			{
				// Raises Change, which the owning FileCollection relays on to its folder.
				node.Attributes[Constants.Checked].Value = value.ToString();
				callEvent();
			}
		}
		#endregion

		protected override string GetElementName()
		{
			return Constants.ExcludedFile;
		}

		public Folder ParentFolder
		{
			get { return this.parentFolder; }
		}
	}
}
