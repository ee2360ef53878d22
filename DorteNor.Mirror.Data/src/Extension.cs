/*
 * One excluded file extension, stored as an attribute of its own element, both named
 * ExcludedExtension.
 */
using System;
using System.Xml;

namespace DorteNor.Mirror.Data
{
	public class Extension : Data
	{
		internal Folder parentFolder;

		#region constructor
		internal Extension(XmlNode node, Folder parentFolder)
			: base(node, new object[] { parentFolder }) { }

		/// <summary>
		/// 拡張子を渡して、新しい除外拡張子を作成します。
		/// 親フォルダはコレクションに追加したときに設定されます。
		/// </summary>
		/// <param name="extension">拡張子（ドットなし）</param>
		public Extension(string extension)
			: base(new object[] { extension }, new object[] { null }) { }
		#endregion

		#region 初期化
		protected override void InitXml(object[] args)
		{
			this.AppendAttribute(Constants.ExcludedExtension, args[0]);
		}


		protected override void Init(object[] args)
		{
			// Null for an extension created by the public constructor until an ExtensionCollection
			// sets it on Set or Add.
			this.parentFolder = (Folder)args[0];
		}
		#endregion

		#region to String
		public override string ToString()
		{
			// Returns the stored extension text, which ExtensionCollection uses as the key.
			return node.Attributes[Constants.ExcludedExtension].Value;
		}
		#endregion

		protected override string GetElementName()
		{
			return Constants.ExcludedExtension;
		}
	}
}
