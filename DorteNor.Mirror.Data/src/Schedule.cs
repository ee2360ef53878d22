/*
 * Run schedule kept as three attributes of one Schedule element: an interval number and the last
 * and next run times as strings. Each setter writes its attribute and then raises Change.
 */
using System.Xml;

namespace DorteNor.Mirror.Data
{
	/// <summary>
	/// 実行スケジュールを表すデータ。
	/// </summary>
	public class Schedule : Data
	{
		#region constructor
        /// <summary>
        /// 新しくScheduleクラスを作成する。
        /// </summary>
		internal Schedule() : base(new object[]{1, "", ""}) { }

        /// <summary>
        /// 引数にXmlNodeを渡して、新しくScheduleクラスを作成する。
        /// </summary>
		internal Schedule(XmlNode node) : base(node) { }

        /// <summary>
        /// Xmlを生成するメソッド。
        /// コンストラクタが呼び出す。
        /// </summary>
        protected override void InitXml(object[] args)
        {
            // New schedules start with interval 1 and empty date strings.
            this.AppendAttribute(Constants.Interval, args[0]);
            this.AppendAttribute(Constants.LastDate, args[1]);
            this.AppendAttribute(Constants.NextDate, args[2]);
        }
		#endregion

		#region public プロパティ
        /// <summary>
        /// 最終実行日時を表すプロパティ。
        /// </summary>
		public string LastExecutionDateTime
		{
			get 
			{
				// Returned as stored; this class does not parse or check the date text.
				return node.Attributes[Constants.LastDate].Value;
			}
			set 
			{
				node.Attributes[Constants.LastDate].Value = value;
				callEvent();
			}
		}

        /// <summary>
        /// 次回実行日時を表すプロパティ。
        /// </summary>
		public string NextExecutionDateTime
		{
			get
			{
				return node.Attributes[Constants.NextDate].Value;
			}
			set
			{
				node.Attributes[Constants.NextDate].Value = value;
				callEvent();
			}
		}

        public double Interval
		{
			get 
			{
				// Parsed with the current culture, matching the setter's ToString, so text written
				// under a culture with a different decimal separator may not parse.
				return double.Parse(node.Attributes[Constants.Interval].Value); 
			}
			set
			{
				node.Attributes[Constants.Interval].Value = value.ToString();
				callEvent();
			}
		}

		protected override string GetElementName()
		{
			return Constants.Schedule;
		}
		#endregion


	}
}
