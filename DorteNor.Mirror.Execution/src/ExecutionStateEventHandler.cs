using DorteNor.Mirror.Data;

namespace DorteNor.Mirror.Execution
{
	#region delegate

	/// <summary>
	/// 実行ステージイベントを処理するメソッドを表します。
	/// </summary>
	/// <param name="sender">イベントの発生源。</param>
	/// <param name="e">イベント データを格納している DorteNor.Mirror.Execution.ExecutionStateEventArgs。</param>
	public delegate void ExecutionStateEventHandler(Config sender, ExecutionStateEventArgs e);

	#endregion
}
