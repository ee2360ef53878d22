using System;

namespace DorteNor.Mirror.Logging
{
	/// <summary>
	/// ログクラスです
	/// </summary>
	public class Log
	{
		/// <summary>
		/// Taken from local time when the entry is constructed, so the stamp is the creation time
		/// rather than the time it is written out.
		/// </summary>
		private DateTime		dateTime;
		/// <summary>
		/// Type is fixed by which constructor runs: Mirror without an exception, Error with one.
		/// </summary>
		private LogType			type;
		private string			target;
		private LogOperation	operation;
		private Exception		exception;
		private int				indent;

		/// <summary>
		/// ログのコンストラクタ
		/// </summary>
		public Log(string target, LogOperation operation, int indent)
		{
			// 日時を取得する
			dateTime = DateTime.Now;

			// 種別を取得する
			type = LogType.Mirror;

			// 値を格納する
			this.target = target;

			// 動作を取得する
			this.operation = operation;

			// 例外を格納する
			this.exception = null;

			// インデントを格納する
			this.indent = indent;
		}

		/// <summary>
		/// ログのコンストラクタ
		/// </summary>
		public Log(string target, LogOperation operation, Exception exception, int indent)
		{
			// 日時を取得する
			dateTime = DateTime.Now;

			// 種別を取得する
			type = LogType.Error;

			// 値を格納する
			this.target = target;

			// 動作を取得する
			this.operation = operation;

			// 例外を格納する
			this.exception = exception;

			// インデントを格納する
			this.indent = indent;
		}

		/// <summary>
		/// 動作を返します
		/// </summary>
		public LogOperation Operation
		{
			get { return operation; }
		}

		/// <summary>
		/// 種別を返します
		/// </summary>
		public LogType Type
		{
			get { return type; }
		}

		/// <summary>
		/// 例外を返します
		/// </summary>
		public Exception Exception
		{
			get { return exception; }
		}

		/// <summary>
		/// 対象を返します
		/// </summary>
		public string Target
		{
			get { return target; }
		}

		/// <summary>
		/// ログを文字列で返します
		/// </summary>
		public override string ToString()
		{
			// Indent is a count of spaces placed before the target. A negative indent makes the
			// string constructor throw when the entry is formatted, not when it is built.
			string indentString = new string(' ', this.indent);
			if (this.type.Equals(LogType.Error))
			{
				// Error entries use two spaces after the type, mirror entries one. The exception
				// is dereferenced without a null check, so an Error entry relies on the exception
				// constructor having been given a non-null exception.
				return this.dateTime.ToString() + " " + this.type + "  " + this.operation + " " + indentString + this.target + " " + this.exception.Message;
			}
			else
			{
				return this.dateTime.ToString() + " " + this.type + " " + this.operation + " " + indentString + this.target;
			}
		}
	}

	/// <summary>
	/// ログの動作を扱うクラスです
	/// </summary>
	public struct LogOperation
	{
		/// <summary>
		/// Equality is the default struct comparison of this string, so two operations holding the
		/// same text compare equal.
		/// </summary>
		private string operation;

		private LogOperation(string operation)
		{
			this.operation = operation;
		}

		#region グローバル変数

		/// <summary>
		/// ファイルの複写
		/// </summary>
		public static readonly LogOperation Copy = new LogOperation(Constants.CopyOperation);

		/// <summary>
		/// フォルダーの作成
		/// </summary>
		public static readonly LogOperation Make = new LogOperation(Constants.MakeOperation);

		/// <summary>
		/// ファイルとフォルダーの削除
		/// </summary>
		public static readonly LogOperation Remove = new LogOperation(Constants.RemoveOperation);

		/// <summary>
		/// なし
		/// </summary>
		public static readonly LogOperation None = new LogOperation(Constants.NoneOperation);

		#endregion

		/// <summary>
		/// 種類を文字列で返します
		/// </summary>
		public override string ToString()
		{
			// Holds the Japanese label, which is what appears in formatted log lines.
			return this.operation;
		}
	}
}
