/*
 * Defines the Japanese labels for four file operations: copy, create, delete, and keep unchanged.
 */
namespace DorteNor.Mirror.Logging
{
	/// <summary>
	/// ミラーの定数に関するデフォルト値をまとめたクラスです
	/// </summary>
	internal class Constants
	{
		// 動作
		internal const string CopyOperation		= "複写";
		internal const string MakeOperation		= "作成";
		internal const string RemoveOperation	= "削除";
		/// <summary>
		/// The no-operation case is worded as keeping the item.
		/// </summary>
		internal const string NoneOperation		= "維持";
	}
}
