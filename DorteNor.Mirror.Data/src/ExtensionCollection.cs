/*
 * Keeps the excluded extensions of one folder, keyed by extension text, and makes each extension's
 * parentFolder point at that folder when it is loaded or added.
 */
using System.Xml;

namespace DorteNor.Mirror.Data
{
	public class ExtensionCollection : DataCollection
	{
		private Folder parentFolder;

		#region constructor
		public ExtensionCollection() : base(new object[]{}, new object[]{null}){ }

		internal ExtensionCollection(Folder parentFolder)
			: base(new object[] { }, new object[] { parentFolder }) { }

		internal ExtensionCollection(XmlNode node, Folder parentFolder)
			: base(node, new object[] { parentFolder })
		{
			// Init has already stored the same value.
			this.parentFolder = parentFolder;
		}
		#endregion

		#region 初期化メソッド
		protected override void Init(object[] args)
		{
			this.parentFolder = (Folder)args[0];
			foreach (XmlNode fn in this.node.ChildNodes)
			{
				Extension extension = new Extension(fn, this.parentFolder);
				this.Set(extension.ToString(), extension);
			}
		}
		#endregion

		#region [拡張子]
		public new Extension this[string extension]
		{
			get { return (Extension)base[extension]; }
		}
		#endregion

		protected override string GetElementName()
		{
			return Constants.ExcludedExtensions;
		}

		#region Set Add
		protected new void Set(string name, Data data)
		{
			// A non-Extension argument makes the cast yield null and the next line throw
			// NullReferenceException.
			Extension fdata = data as Extension;
			fdata.parentFolder = this.parentFolder;
			base.Set(name, fdata);
		}

		/// <summary>
		/// Because this hides the base Add with new, the parent is set only when the call is made
		/// through an ExtensionCollection reference.
		/// </summary>
		public new void Add(string name, Data data)
		{
			Extension fdata = data as Extension;
			fdata.parentFolder = this.parentFolder;
			base.Add(name, fdata);
		}
		#endregion

	}
}
