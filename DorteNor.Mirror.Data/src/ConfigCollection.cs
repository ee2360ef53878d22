/*
 * Loads each child element of a Configs node as a Config, keys it by its ConfigName attribute in
 * the inherited table, and passes itself to each one so a later rename of that Config re-keys it
 * here through ReName.
 */
using System;
using System.Xml;

namespace DorteNor.Mirror.Data
{
    /// <summary>
    /// 構成をコレクションしたクラスです。
    /// </summary>
	public class ConfigCollection : DataCollection
	{
		#region constructor
        /// <summary>
        /// 設定ファイルをロード（初期化）せずに、新規インスタンスを作成します。
        /// </summary>
		internal ConfigCollection() { }

        /// <summary>
        /// XmlNodeを引数に渡して、新規インスタンスを作成します。
        /// </summary>
        /// <param name="node">構成を含むXmlNode</param>
		internal ConfigCollection(XmlNode node) : base(node) { }
		#endregion

        /// <summary>
        /// 初期化用のメソッド。
        /// </summary>
		protected override void Init(object[] args)
		{
			foreach (XmlNode cn in this.node.ChildNodes)
			{
				Config config = new Config(cn, this);
				// Hashtable.Add throws on a name already present, so two Config elements with the
				// same ConfigName stop the load.
				this.Set(config.ConfigName, config);
			}
		}

        /// <summary>
        /// キーを渡して、Configを取得する。
        /// </summary>
		public new Config this[string name]
		{
			get { return (Config)base[name]; }
		}

		protected override string GetElementName()
		{
			return Constants.Configs;
		}
	}
}
