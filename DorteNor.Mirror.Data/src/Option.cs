/*
 * Wraps a Config's Option element, which holds one EndConfirmation child. A new Option writes that
 * child's XML first and then wraps it. Any later change to the child is passed up as this Option's
 * Change event.
 */
using System;
using System.Xml;

namespace DorteNor.Mirror.Data
{
	public class Option : Data
	{
		private EndConfirmation endConfirmation;

		#region constructor
        /// <summary>
        /// 新しく、Optionクラスを作成します。
        /// </summary>
		internal Option() : base() { }

        /// <summary>
        /// XmlNodeを渡して、Optionクラスを作成します。
        /// </summary>
		internal Option(XmlNode node) : base(node) { }
		#endregion

		#region 初期化メソッド
		protected override void InitXml(object[] args)
		{
			this.AppendChildNode((new EndConfirmation()).GetXml());
		}

		protected override void Init(object[] args)
		{
			// Expects an EndConfirmation child element; new Options get one from InitXml.
			this.endConfirmation = new EndConfirmation(
				node[Constants.EndConfirmation]);

			// Changes made during construction raise nothing, because events stay off until
			// Resume.
			this.endConfirmation.Change += new EventHandler(Data_Changed);
		}
		#endregion

		#region public プロパティ
		public EndConfirmation EndConfirmation
		{
			get { return this.endConfirmation; }
		}
		#endregion


		protected override string GetElementName()
		{
			// Config.Init looks this child up under the same name, so both must match.
			return Constants.Option;
		}
	}


}
