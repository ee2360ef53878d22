namespace DorteNor.Mirror.Execution
{
	/// <summary>
	/// 実行ステージ
	/// </summary>
	public enum ExecutionState
	{
		/// <summary>
		/// 準備中
		/// </summary>
		Prepare,
		/// <summary>
		/// 同期中
		/// </summary>
		Mirror,
		/// <summary>
		/// 処理完了
		/// </summary>
		Complete
	}
}
