using System;
using System.Collections;

namespace DorteNor.Mirror.Logging
{
	/// <summary>
	/// ログのリストです
	/// </summary>
	public class LogList
	{
		private ArrayList	logs;
		private bool		hasError;
		private bool		hasAction;

		/// <summary>
		/// LogListのコンストラクタ
		/// </summary>
		public LogList()
		{
			// ArrayListを生成する
			this.logs = new ArrayList();

			// 状態を初期化する
			this.hasError = false;
			this.hasAction = false;
		}

		/// <summary>
		/// Logを追加します
		/// </summary>
		public void Add(Log log)
		{
			// Logを追加する
			this.logs.Add(log);

			// エラー状態を確認する
			if (log.Type.Equals(LogType.Error))
			{
				// Both flags only ever turn on; no operation clears them, so they describe every
				// entry added so far.
				this.hasError = true;
			}

			// 動作状態を確認する
			if (!log.Operation.Equals(LogOperation.None))
			{
				// Any operation other than None counts as an action, including one carried by an
				// error entry.
				this.hasAction = true;
			}
		}

		/// <summary>
		/// エラーを持っているかどうかを示します
		/// </summary>
		public bool HasError
		{
			get { return this.hasError; }
		}

		/// <summary>
		/// 動作を持っているかどうかを示します
		/// </summary>
		public bool HasAction
		{
			get { return this.hasAction; }
		}

		/// <summary>
		/// 指定したインデックスのLogを返します
		/// </summary>
		public Log this[int index]
		{
			// A bad index throws from ArrayList.
			get { return (Log)this.logs[index];	}
		}

		/// <summary>
		/// Logの数を返します
		/// </summary>
		public int Count
		{
			get { return this.logs.Count; }
		}

		/// <summary>
		/// LogListのクローンを作成します
		/// </summary>
		public LogList Clone()
		{
			// 新しいLogListを生成する
			LogList logList = new LogList();

			// Logを格納する
			logList.logs = (ArrayList)this.logs.Clone();

			// 状態を格納する
			logList.hasError = this.hasError;
			logList.hasAction = this.hasAction;

			// The ArrayList copy is shallow, so the clone shares Log instances but adding to one
			// list leaves the other unchanged.
			return logList;
		}
	}

	/// <summary>
	/// ログの種別を扱う列挙体です
	/// </summary>
	public enum LogType
	{
		Error,
		Mirror,
	}
}
