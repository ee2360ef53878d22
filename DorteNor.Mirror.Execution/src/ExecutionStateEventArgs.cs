using DorteNor.Mirror.Logging;

namespace DorteNor.Mirror.Execution
{
	/// <summary>
	/// ExecutionStateEventHandlerデリゲートのイベントデータを提供します。
	/// </summary>
	public class ExecutionStateEventArgs : System.EventArgs
	{
		#region メンバ変数

		/// <summary>
		/// 実行ステージ
		/// </summary>
		private ExecutionState state;

		/// <summary>
		/// ログリスト
		/// </summary>
		private LogList logList;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// ExecutionStateEventArgsクラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="state">実行ステージ</param>
		/// <param name="logList">ログリスト</param>
		public ExecutionStateEventArgs(ExecutionState state, LogList logList)
		{
			// State tells subscribers which step of a config's run has begun.
			this.state = state;
			// The log list is null for Prepare and Mirror and is only supplied with Complete.
			this.logList = logList;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 実行ステージを取得します。
		/// </summary>
		public ExecutionState State
		{
			get { return this.state; }
		}

		/// <summary>
		/// ログリストを取得します。
		/// </summary>
		public LogList LogList
		{
			get { return this.logList; }
		}

		#endregion
	}
}
