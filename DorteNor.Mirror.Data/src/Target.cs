/*
 * Holds one mirror job's source and destination folder paths as attributes, plus a root excluded
 * Folder as its child element. Changes inside that folder tree reach the Target through
 * Data_Changed and go on to the owning Config.
 */
using System;
using System.Xml;

namespace DorteNor.Mirror.Data
{
	/// <summary>
	/// 設定のデータを保持するクラスです。
	/// </summary>
	public class Target : Data
	{
		private Folder excludedFolder;

		#region constructor
        /// <summary>
        /// 何も情報を持たない新しいTargetクラスを作成します。
        /// </summary>
        internal Target() : base(new object[]{"", ""}) { }

        /// <summary>
        /// XmlNodeを渡してTargetクラスを作成します。
        /// </summary>
		internal Target(XmlNode node) : base(node) { }

        /// <summary>
        /// Xmlを生成するメソッド。
        /// コンストラクタが呼び出す。
        /// </summary>
        protected override void InitXml(object[] args)
        {
            this.AppendAttribute(Constants.FromFolder, args[0]);
            this.AppendAttribute(Constants.ToFolder, args[1]);
            // A new Target gets an unnamed, unchecked root folder with empty collections.
            this.AppendChildNode((new Folder()).GetXml());
        }


        protected override void Init(object[] args)
		{
			// The root is built with a null parent, so Folder's self-removal never applies to it.
			this.excludedFolder =
				new Folder(node[Constants.ExcludedFolder], null);

			this.excludedFolder.Change += new EventHandler(Data_Changed);
		}
		#endregion

		#region public プロパティ
        /// <summary>
        /// コピー（ミラー元）となるフォルダのパスを取得／設定します。
        /// </summary>
		public string FromFolder
		{
			get 
			{
				return node.Attributes[Constants.FromFolder].Value;
			}
			set
			{
				node.Attributes[Constants.FromFolder].Value = value;
				callEvent();
			}
		}

        /// <summary>
        /// ミラー先となるフォルダのパスを取得／設定します。
        /// </summary>
		public string ToFolder
		{
			get
			{
				return node.Attributes[Constants.ToFolder].Value;
			}
			set 
			{
				node.Attributes[Constants.ToFolder].Value = value;
				callEvent();
			}
		}

        /// <summary>
        /// 除外フォルダや、除外ファイルを取得／設定します。
        /// </summary>
		public Folder ExcludedFolder
		{
			// ReplaceChild requires the old node to be a child of this element and the new one to
			// belong to the same XmlDocument; a new node already elsewhere in the tree is first
			// removed from its old place.
			set 
			{
				// Replaces the XML child so saving writes the new folder, and stops listening to
				// the old one.
				this.ReplaceChildNode(value, this.excludedFolder);
				this.excludedFolder.Change -= new EventHandler(Data_Changed);
				this.excludedFolder = value;
				this.excludedFolder.Change += new EventHandler(Data_Changed);
				callEvent();
			}
			get { return this.excludedFolder; }
		}
		#endregion

		protected override string GetElementName()
		{
			return Constants.Target;
		}
	}
}
