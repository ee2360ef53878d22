/*
 * Base for the named collections: a Hashtable maps each name to a child Data while the
 * collection's own XML element holds the children's nodes, and every child's Change is relayed as
 * this collection's Change.
 */
using System;
using System.Collections;
using System.Xml;

namespace DorteNor.Mirror.Data
{
	/// <summary>
	/// Dataを保持するコレクションクラスです。
	/// </summary>
	public class DataCollection : Data
	{
		#region 変数
		// Dataを持つ変数
		private Hashtable dataHash = new Hashtable();
		#endregion

		#region constructor
		internal DataCollection() { }

		internal DataCollection(object[] args1, object[] args2) : base(args1, args2) { }

		protected DataCollection(XmlNode node) : this(node, new object[] { }){ }

		protected DataCollection(XmlNode node, object[] args)
			:base(node, args){ }
		#endregion

		#region public プロパティ
		public int Count
		{
			get { return dataHash.Count; }
		}

		protected Data this[string name]
		{
			get { return (Data)dataHash[name]; }
		}
		#endregion

		#region Setメソッド
		/// <summary>
		/// Registers a child without touching the XML, for loading where its node is already a
		/// child.
		/// </summary>
		protected void Set(string name, Data data)
		{
			dataHash.Add(name, data);
			data.Change += new EventHandler(Data_Changed);
		}
		#endregion

		#region コレクション機能
		public void Add(string name, Data data)
		{
			// A duplicate name throws here, before the node is appended, so the XML is left
			// unchanged.
			this.Set(name, data);
			// Xmlに追加
			this.AppendChildNode(data.GetXml());
			callEvent();
		}

		/// <summary>
		/// An unknown name makes this[name] return null, and GetXml then fails on it. The removed
		/// data is no longer listened to.
		/// </summary>
		public void Remove(string name)
		{
			Data data = this[name];
			dataHash.Remove(name);
			data.Change -= new EventHandler(Data_Changed);
			this.node.RemoveChild(data.GetXml());
			callEvent();
		}

		/// <summary>
		/// Re-keys the entry only, with no XML change or event; adding before removing means a
		/// taken name throws and leaves the old key in place.
		/// </summary>
		internal void ReName(string from, string to)
		{
			if (from.Equals(to)) return;

			Data data = this[from];
			this.dataHash.Add(to, data);
			this.dataHash.Remove(from);
		}

		public bool Contains(string name)
		{
			return this.dataHash.ContainsKey(name);
		}
		#endregion

		#region MSDN
		public ICollection Values
		{
			get { return this.dataHash.Values; }
		}

		public IDictionaryEnumerator GetEnumerator()
		{
			return this.dataHash.GetEnumerator();
		}
		#endregion

		internal void Clear()
		{
			this.dataHash.Clear();
			this.node.RemoveAll();
			callEvent();
		}
	}
}
