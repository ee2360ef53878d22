namespace DorteNor.Mirror.Execution
{
	#region delegate

	/// <summary>
	/// 例外による停止イベントを処理するメソッドを表します。
	/// </summary>
	/// <param name="exc">スレッド内で発生した例外。</param>
	/// <param name="e">イベント データを格納している System.EventArgs。</param>
	public delegate void StopByExceptionEventHandler(System.Exception exc, System.EventArgs e);

	#endregion
}
