using DorteNor.Mirror.Data;

namespace DorteNor.Mirror.Execution
{
	#region delegate

	/// <summary>
	/// 処理完了イベントを処理するメソッドを表します。
	/// </summary>
	/// <param name="sender">イベントの発生源。</param>
	/// <param name="e">イベント データを格納している DorteNor.Mirror.Execution.ExecutionCompleteEventArgs。</param>
	public delegate void ExecutionCompleteEventHandler(MirrorData sender, ExecutionCompleteEventArgs e);

	#endregion
}
