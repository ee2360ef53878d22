/*
 * Holds three settings as attributes of one EndConfirmation element: whether to confirm at the end
 * of a run, in which case, and what to show. Each property reads or writes its attribute directly
 * on the node, and each setter raises Change after writing.
 */
using System.Xml;

namespace DorteNor.Mirror.Data
{
	/// <summary>
	/// 実行が終了したときの確認に関するデータを保持します。
	/// 
	/// 実行終了時に、確認するの確認
	/// "する"の場合、だったら、何を確認して、どの場合に確認するのかを持つ。
	/// "しない"の場合、確認せず終了して、終了時にとる(とっていた)動作を持つ。
	/// </summary>
	public class EndConfirmation : Data
	{
		#region constructor
        /// <summary>
        /// 新しくインスタンスを作成します。
        /// </summary>
		internal EndConfirmation() : base(new object[] { false, "", "" }) { }

        /// <summary>
        /// 引数にXmlNodeを渡して、EndConfirmationのインスタンスを作成します。
        /// </summary>
        /// <param name="node">隠しデータを含むXmlNode</param>
		internal EndConfirmation(XmlNode node) : base(node) { }

		#region 特殊Proce
		protected override void InitXml(object[] args)
		{
			// The default false is written through ToString as "False", which the DoConfirmation
			// getter reads back with bool.Parse.
			this.AppendAttribute(Constants.DoConfirmation, args[0]);
			this.AppendAttribute(Constants.ConfirmationCase, args[1]);
			this.AppendAttribute(Constants.ConfirmationContent, args[2]);
		}
		#endregion
		#endregion

		#region public プロパティ
        /// <summary>
        /// 実行終了時に確認するかどうかを表します。
        /// </summary>
		public bool DoConfirmation
		{
			// bool.Parse accepts "True" or "False" in any case and throws FormatException on any
			// other text.
			get { return bool.Parse(node.Attributes[Constants.DoConfirmation].Value); }
			set
			{
				node.Attributes[Constants.DoConfirmation].Value = value.ToString();
				callEvent();
			}
		}

        /// <summary>
        /// 確認する時の条件を表します。
        /// </summary>
		public string ConfirmationCase
		{
			// Case and content are stored as plain strings and default to empty; nothing here
			// checks their values.
			get { return node.Attributes[Constants.ConfirmationCase].Value; }
			set
			{
				node.Attributes[Constants.ConfirmationCase].Value = value;
				callEvent();
			}
		}

        /// <summary>
        /// 確認する時に表示する内容を表します。
        /// </summary>
		public string ConfirmationContent
		{
			get { return node.Attributes[Constants.ConfirmationContent].Value; }
			set
			{
				node.Attributes[Constants.ConfirmationContent].Value = value;
				callEvent();
			}
		}
		#endregion

		protected override string GetElementName()
		{
			return Constants.EndConfirmation;
		}
	}
}
