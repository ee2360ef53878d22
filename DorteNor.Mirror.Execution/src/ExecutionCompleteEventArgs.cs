using DorteNor.Mirror.Data;
using DorteNor.Mirror.Logging;

namespace DorteNor.Mirror.Execution
{
	/// <summary>
	/// ExecutionCompleteEventHandlerデリゲートのイベントデータを提供します。
	/// </summary>
	public class ExecutionCompleteEventArgs : System.EventArgs
	{
		#region メンバ変数

		/// <summary>
		/// ログコレクション
		/// </summary>
		private LogCollection logs;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// ExecutionCompleteEventArgsクラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="logs">ログコレクション</param>
		public ExecutionCompleteEventArgs(LogCollection logs)
		{
			// The collection holds one log list per config processed in the run.
			this.logs = logs;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// ログコレクションを取得します。
		/// </summary>
		public LogCollection Logs
		{
			// The same collection instance that the run filled in is exposed.
			get { return this.logs; }
		}

		#endregion
	}
}
