using System.Collections;

namespace DorteNor.Mirror.Logging
{
	/// <summary>
	/// ログのコレクションです
	/// </summary>
	public class LogCollection
	{
		private Hashtable	logLists;

		/// <summary>
		/// LogCollectionのコンストラクタ
		/// </summary>
		public LogCollection()
		{
			// コレクションを生成する
			this.logLists = new Hashtable();
		}

		/// <summary>
		/// logListを追加します
		/// </summary>
		public void Add(string key, LogList logList)
		{
			// A duplicate key is ignored rather than throwing, so the list already stored under
			// that key is kept.
			if (!this.logLists.ContainsKey(key))
			{
				// ログリストを追加する
				this.logLists.Add(key, logList);
			}
		}

		/// <summary>
		/// 空のLogListを追加します
		/// </summary>
		public LogList Add(string key)
		{
			if (!this.logLists.ContainsKey(key))
			{
				// 空のログリストを追加する
				this.logLists.Add(key, new LogList());
			}

			// Returns the stored list, so repeated calls with one key share a single list.
			return this[key];
		}

		/// <summary>
		/// 指定したログリストを返します
		/// </summary>
		public LogList this[string key]
		{
			get
			{
				if (this.logLists.ContainsKey(key))
				{
					// ログリストを返す
					return (LogList)this.logLists[key];
				}
				else
				{
					// An unknown key yields null instead of throwing.
					return null;
				}
			}
		}
	}
}
