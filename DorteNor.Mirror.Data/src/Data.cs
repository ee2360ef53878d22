using System;
using System.Xml;

namespace DorteNor.Mirror.Data
{
	/// <summary>
	/// Dataの基本クラスです。
	/// </summary>
	public class Data
	{
		#region 変数
		// 共通のXmlDocumentを保持する
		internal static XmlDocument rootDoc = new XmlDocument();

		protected delegate void CallEvent();
		protected CallEvent callEvent;
		private EventHandler onChange;

		protected XmlNode node;
		#endregion

		#region constructor
		/// <summary>
		/// 新規データを作成します。
		/// </summary>
		internal Data() : this(new object[] {}) { }

		/// <summary>
		/// XMLに書き出すデータを渡して、新しいデータのインスタンスを作成します。
		/// </summary>
		/// <param name="args">XMLに書き出す値。</param>
		protected Data(object[] args) : this(args, new object[] { }) { }

		/// <summary>
		/// Builds a fresh element named by GetElementName, fills it through InitXml(args1), then
		/// binds fields through Init(args2). Change events stay off until Resume, so setters
		/// called during setup raise nothing.
		/// </summary>
		protected Data(object[] args1, object[] args2) 
		{
			this.Suspend();
			this.node = Data.rootDoc.CreateElement(this.GetElementName());
			this.InitXml(args1);
			this.Init(args2);
			this.Resume();
		}


		internal Data(XmlNode node) : this(node, new object[] { }) { }

		/// <summary>
		/// Wraps an existing element without writing to it. Init must find every child and
		/// attribute it reads already present in the node.
		/// </summary>
		protected Data(XmlNode node, object[] args)
		{
			this.Suspend();

			this.node = node;

			this.Init(args);
			this.Resume();
		}
		#endregion

		#region virtual
		/// <summary>
		/// XMLに書き出すデータを渡して、XMLを作成します。
		/// </summary>
		/// <param name="args">XMLに書き出す値。</param>
		protected virtual void InitXml(object[] args)
		{
			return;
		}


		protected virtual void Init(object[] args)
		{
			return;
		}
		#endregion

		#region イベント
		internal event EventHandler Change
		{
			add
			{
				this.onChange += value;
			}
			remove
			{
				this.onChange -= value;
			}
		}
		#endregion

		#region method
		internal XmlNode GetXml()
		{
			return this.node;
		}

		protected void AppendChildNode(XmlNode node)
		{
			this.node.AppendChild(node);
		}

		protected void AppendAttribute(string attribute, object value)
		{
			XmlAttribute newAttribute = Data.rootDoc.CreateAttribute(attribute);
			newAttribute.Value = value.ToString();
			this.node.Attributes.Append(newAttribute);
		}

		protected void ReplaceChildNode(Data newData, Data oldData)
		{
			this.node.ReplaceChild(newData.GetXml(), oldData.GetXml());
		}

		/// <summary>
		/// Forwards a child's change upward through callEvent, which does nothing while the object
		/// is still being built.
		/// </summary>
		protected virtual void Data_Changed(object sender, EventArgs e)
		{
			callEvent();
		}
		#endregion

		/// <summary>
		/// The element name used for new nodes. It must match the Constants name the parent looks
		/// up, or reloading finds no node.
		/// </summary>
		protected virtual string GetElementName()
		{
			return "";
		}

		#region Suspend Resume
		private void Suspend()
		{
			this.callEvent = new CallEvent(CallEventOff);
		}

		private void Resume()
		{
			this.callEvent = new CallEvent(CallEventOn);
		}

		/// <summary>
		/// Raises Change when something listens to this object.
		/// </summary>
		private void CallEventOn()
		{
			if (this.onChange != null)
			{
				this.onChange(this, new EventArgs());
			}
		}

		private void CallEventOff()
		{
			return;
		}
		#endregion
	}


}
