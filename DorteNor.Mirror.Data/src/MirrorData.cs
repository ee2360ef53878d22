using System;
using System.Xml;

namespace DorteNor.Mirror.Data
{
	public class MirrorData : Data
	{
		internal bool isNew;
		private ConfigCollection configs;
		private Schedule schedule;

		#region constructor
        public MirrorData() : base(new object[] { }) { }

		public MirrorData(XmlNode node) : base(node) { }
		#endregion

        protected override void InitXml(object[] args)
        {
            this.AppendChildNode((new ConfigCollection()).GetXml());
            this.AppendChildNode((new Schedule()).GetXml());
        }

		/// <summary>
		/// Forced to true on every build. Any later change through the listened children resets it
		/// to false.
		/// </summary>
		protected override void Init(object[] args)
		{
			this.isNew = true;

			this.configs = new ConfigCollection(node[Constants.Configs]);
			this.schedule = new Schedule(node[Constants.Schedule]);

			this.configs.Change += new EventHandler(Data_Changed);
            this.schedule.Change += new EventHandler(Data_Changed);
		}

		#region public プロパティ
		public bool IsNew
		{
			get { return this.isNew; }
		}

		public ConfigCollection Configs
		{
			get { return this.configs; }
		}
		
		public Schedule Schedule
		{
			get { return this.schedule; }

			set
			{
				// Swaps the XML child so the saved document follows the new schedule, and listens
				// to it instead of the old one.
				this.ReplaceChildNode(value, this.schedule);
				this.schedule.Change -= new EventHandler(Data_Changed);
				this.schedule = value;
				this.schedule.Change += new EventHandler(Data_Changed);
			}
		}
		#endregion

		#region イベント
		/// <summary>
		/// Records only that something changed and does not raise Change any further.
		/// </summary>
		protected override void Data_Changed(object sender, EventArgs e)
		{
			this.isNew = false;
		}
		#endregion

		protected override string GetElementName()
		{
			return Constants.MirrorData;
		}

		/// <summary>
		/// Wraps a deep copy of the XmlNode, so edits to the clone leave the original as it was.
		/// The clone keeps the original's unsaved changes flag.
		/// </summary>
		public MirrorData Clone()
		{
			MirrorData clone = new MirrorData(this.GetXml().CloneNode(true));
			clone.isNew = this.isNew;
			return clone;
		}
	}
}
