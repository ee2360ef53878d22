/*
 * Checks that the LogList flags follow what is added, and that a log line shows its error.
 */
using System;
using DorteNor.Mirror.Logging;
using Xunit;

namespace DorteNor.Mirror.Tests
{
	public class LoggingTests
	{
		/// <summary>
		/// HasAction は「維持」以外の動作で、HasError はエラーのログで立つ。
		/// </summary>
		[Fact]
		public void FlagsFollowAddedLogs()
		{
			LogList logList = new LogList();
			// Trace: a None log sets neither flag, and a Copy log sets HasAction. A log carrying
			// an exception sets HasError even though its operation is None.
			logList.Add(new Log("+from", LogOperation.None, 0));
			Assert.False(logList.HasAction);
			Assert.False(logList.HasError);

			logList.Add(new Log("-a.txt", LogOperation.Copy, 2));
			Assert.True(logList.HasAction);
			Assert.False(logList.HasError);

			logList.Add(new Log("+sub", LogOperation.None, new Exception("denied"), 2));
			Assert.True(logList.HasError);
		}

		/// <summary>
		/// エラーの行は例外のメッセージを含む。
		/// </summary>
		[Fact]
		public void ErrorLineCarriesExceptionMessage()
		{
			string line = new Log("-a.txt", LogOperation.Copy, new Exception("disk full"), 2).ToString();

			Assert.Contains("Error", line);
			Assert.Contains("複写", line);
			// The two spaces ahead of -a.txt match the indent argument of 2.
			Assert.EndsWith("  -a.txt disk full", line);
		}
	}
}
