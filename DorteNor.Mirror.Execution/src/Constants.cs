namespace DorteNor.Mirror.Execution
{
	/// <summary>
	/// 定数クラス
	/// </summary>
	internal class Constants
	{
		#region 定数

		/// <summary>
		/// フォルダ記号
		/// </summary>
		internal const string FolderMark = "+";

		/// <summary>
		/// ファイル記号
		/// </summary>
		internal const string FileMark = "-";

		/// <summary>
		/// エラーメッセージ：ジョブ存在
		/// </summary>
		internal const string ErrorJobExists = "稼動中のスケジュールジョブが存在します。";

		/// <summary>
		/// エラーメッセージ：ジョブなし
		/// </summary>
		internal const string ErrorNoJob = "稼動中のスケジュールジョブが存在しません。";

		/// <summary>
		/// エラーメッセージ：ミラー元フォルダなし
		/// </summary>
		internal const string MessageNoFromFolder = "ミラー元のフォルダが存在しません。";

		#endregion
	}
}
