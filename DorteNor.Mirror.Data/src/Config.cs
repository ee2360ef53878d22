using System;
using System.Xml;

namespace DorteNor.Mirror.Data
{
	/// <summary>
	/// 構成を保持するクラスです。
	/// </summary>
	public class Config : Data
	{
		#region 変数
		private ConfigCollection belongConfigs;
		private Target target;
		private Option option;
		#endregion

		#region constructor
		/// <summary>
		/// Wraps an existing node; the configName constructor below builds a new one through
		/// InitXml.
		/// </summary>
		internal Config(XmlNode node, ConfigCollection belongConfigs)
			: base(node, new object[]{ belongConfigs }) { }

		/// <summary>
		/// 設定名を渡して、新しい構成を作成します。
		/// 所属するコレクションは、ファイルから読み込まれた構成にだけ設定されます。
		/// </summary>
		/// <param name="configName">設定名</param>
		public Config(string configName)
			: base(new object[] { configName }, new object[] { null }) { }
		#endregion

		protected override void InitXml(object[] args)
		{
			this.AppendAttribute(Constants.ConfigName, args[0]);
			this.AppendChildNode((new Target()).GetXml());
			this.AppendChildNode((new Option()).GetXml());
		}

		#region Initialize
		/// <summary>
		/// Target and Option must already exist as children of the node; a missing child gives Init
		/// a null node.
		/// </summary>
		protected override void Init(object[] args)
		{
			this.belongConfigs = (ConfigCollection)args[0];
			this.target = 
				new Target(node[Constants.Target]);
			this.option =
				new Option(node[Constants.Option]);

			this.target.Change += new EventHandler(Data_Changed);
			this.option.Change += new EventHandler(Data_Changed);
		}
		#endregion

		#region public プロパティ
		public string ConfigName
		{
			get
			{
				return node.Attributes[Constants.ConfigName].Value;
			}
			// Rekeys the owning collection before the attribute changes, because ReName looks the
			// entry up by its old name.
			set
			{
				this.belongConfigs.ReName(node.Attributes[Constants.ConfigName].Value, value);
				node.Attributes[Constants.ConfigName].Value = value;
				callEvent();
			}
		}

		public Target Target
		{
			get { return this.target; }
			set 
			{
				// Swaps the XML child first so the saved document follows the new object, and stops
				// listening to the old Target.
				this.ReplaceChildNode(value, this.target);
				this.target.Change -= new EventHandler(Data_Changed);
				this.target = value;
				this.target.Change += new EventHandler(Data_Changed);
				callEvent();
			}
		}

		public Option Option
		{
			get { return this.option; }
		}
		#endregion

		protected override string GetElementName()
		{
			return Constants.Config;
		}
	}


}
