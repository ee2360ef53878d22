/*
 * Drives the static Scheduler: Run starts a repeating job, and Stop ends it and raises Stopped.
 * While a job exists, both Run and Execute are refused. Because every test shares the scheduler,
 * each test stops its job before returning.
 */
using System;
using System.Threading;
using DorteNor.Mirror.Data;
using DorteNor.Mirror.Execution;
using Xunit;

namespace DorteNor.Mirror.Tests
{
	public class SchedulerTests
	{
		/// <summary>
		/// スケジュールを開始し、条件を確かめてから停止して Stopped を待つ。
		/// </summary>
		private static void RunThenStop(MirrorData mirrorData, Action whileRunning)
		{
			ManualResetEvent stopped = new ManualResetEvent(false);
			EventHandler onStopped = delegate { stopped.Set(); };
			// The handler is removed in finally, so this static subscription does not outlive the
			// test even when an assertion fails.
			Scheduler.Stopped += onStopped;
			try
			{
				Scheduler.Run(new MirrorExecution(mirrorData));
				whileRunning();
				Scheduler.Stop();
				Assert.True(stopped.WaitOne(TimeSpan.FromSeconds(10)));
			}
			finally
			{
				Scheduler.Stopped -= onStopped;
			}
			// IsRunning is polled apart from Stopped, for up to 5 seconds, instead of assuming it
			// is already false when the event fires.
			SpinWait.SpinUntil(() => !Scheduler.IsRunning, TimeSpan.FromSeconds(5));
			Assert.False(Scheduler.IsRunning);
		}

		/// <summary>
		/// ジョブがない時の停止と、ジョブがある時の二つ目のジョブは拒否される。
		/// </summary>
		[Fact]
		public void JobRulesRefuseStopWithoutJobAndSecondJob()
		{
			TestFolder folder = new TestFolder();
			MirrorData mirrorData = new MirrorData();
			// Interval is in minutes, as FrmSchedule labels it: 60 here, against 0.01 (0.6
			// seconds) in the next test.
			mirrorData.Schedule.Interval = 60;
			TestFolder.AddConfig(mirrorData, "a", folder.PathOf("from"), folder.PathOf("to"));

			Assert.Equal("稼動中のスケジュールジョブが存在しません。",
				Assert.Throws<Exception>(() => Scheduler.Stop()).Message);

			RunThenStop(mirrorData, delegate
			{
				Assert.Equal("稼動中のスケジュールジョブが存在します。",
					Assert.Throws<Exception>(() => Scheduler.Execute(new MirrorExecution(mirrorData))).Message);
				Assert.Throws<Exception>(() => Scheduler.Run(new MirrorExecution(mirrorData)));
			});
		}

		/// <summary>
		/// 短い間隔のスケジュールはミラーを実行し、停止で Stopped が発生する。
		/// </summary>
		[Fact]
		public void RunMirrorsOnIntervalUntilStopped()
		{
			TestFolder folder = new TestFolder();
			folder.Write("from/a.txt", "a");
			MirrorData mirrorData = new MirrorData();
			mirrorData.Schedule.Interval = 0.01;
			TestFolder.AddConfig(mirrorData, "a", folder.PathOf("from"), folder.PathOf("to"));

			RunThenStop(mirrorData, delegate
			{
				// Waiting up to 15 seconds for a.txt shows that at least one scheduled run has
				// copied the file.
				Assert.True(SpinWait.SpinUntil(() => folder.Exists("to/a.txt"), TimeSpan.FromSeconds(15)));
			});
		}
	}
}
