/*
 * Runs one mirror job at a time through static state: Run stores the MirrorExecution and starts a
 * background thread that checks once a second whether the job is due, while Execute runs it once
 * on the calling thread. While either isRunning or isExecuting is set, a second Run or Execute
 * throws. Stop only sets a flag; the polling loop sees it after its current run and sleep and
 * raises Stopped, or raises StoppedByException if an execution throws, then clears the flags.
 */
using System;
using System.Threading;
using DorteNor.Mirror.Logging;
using DorteNor.Mirror.Data;

namespace DorteNor.Mirror.Execution
{
	/// <summary>
	/// ミラースケジューラ
	/// </summary>
	public class Scheduler
	{
		#region イベント宣言

		/// <summary>
		/// 停止した際の処理。
		/// </summary>
		private static System.EventHandler onStopped;

		/// <summary>
		/// 例外が発生したために停止した際の処理
		/// </summary>
		private static StopByExceptionEventHandler onStoppedByException;

		#endregion

		#region メンバ変数

		/// <summary>
		/// 稼動中判定
		/// </summary>
		private static bool isRunning;

		/// <summary>
		/// 実行中判定
		/// </summary>
		private static bool isExecuting;

		/// <summary>
		/// 停止判定
		/// </summary>
		private static bool stop;

		/// <summary>
		/// run処理スレッド
		/// </summary>
		private static System.Threading.Thread runThread;

		/// <summary>
		/// ミラー実行クラス
		/// </summary>
		private static MirrorExecution mirrorExecution;

		#endregion

		#region 静的構築

		/// <summary>
		/// Schedulerクラスの静的インスタンスを初期化します。
		/// </summary>
		static Scheduler()
		{
			// 停止した際の処理を登録
			Scheduler.Stopped += new EventHandler(Scheduler_Stopped);
			// 例外が発生したために停止した際の処理を登録
			Scheduler.StoppedByException += new StopByExceptionEventHandler(Scheduler_StoppedByException);

			// The handlers registered above keep onStopped and onStoppedByException non-null, so
			// RunThread invokes them without a check.
			Scheduler.isRunning = false;
			Scheduler.isExecuting = false;
			Scheduler.stop = false;
		}

		#endregion

		#region イベント

		/// <summary>
		/// 停止した際の処理。
		/// </summary>
		public static event EventHandler Stopped
		{
			add { onStopped += value; }
			remove { onStopped -= value; }
		}

		/// <summary>
		/// 停止した際に呼び出される
		/// </summary>
		/// <param name="sender">ミラーリング実行クラス</param>
		/// <param name="e">イベント引数</param>
		private static void Scheduler_Stopped(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// 例外が発生したために停止した際の処理
		/// </summary>
		public static event StopByExceptionEventHandler StoppedByException
		{
			add { onStoppedByException += value; }
			remove { onStoppedByException -= value; }
		}

		/// <summary>
		/// 例外が発生して停止した際に呼び出される
		/// </summary>
		/// <param name="exc">例外クラス</param>
		/// <param name="e">イベント引数</param>
		private static void Scheduler_StoppedByException(System.Exception exc, EventArgs e)
		{
			return;
		}

		#endregion

		#region public メソッド

		/// <summary>
		/// ミラー設定を登録してスケジューリングを開始します
		/// </summary>
		/// <param name="mirrorExecution">ミラー実行クラス</param>
		public static void Run(MirrorExecution mirrorExecution)
		{
			if (Scheduler.isRunning || Scheduler.isExecuting)
			{
				throw new System.Exception(Constants.ErrorJobExists);
			}
			Scheduler.isRunning = true;
			Scheduler.mirrorExecution = mirrorExecution;
			// The first scheduled run waits one full interval: with an Interval of 15 at 9:00,
			// NextExecutionDateTime becomes about 9:15.
			Scheduler.mirrorExecution.MirrorData.Schedule.NextExecutionDateTime = Scheduler.GetNextByInterval();

			Scheduler.runThread = new System.Threading.Thread(
				new ThreadStart(RunThread)
			);
			Scheduler.runThread.Name = "Mirror Scheduling";
			Scheduler.runThread.Start();
		}

		/// <summary>
		/// ミラー設定を登録して実行します
		/// </summary>
		/// <param name="mirrorExecution">ミラー実行クラス</param>
		public static void Execute(MirrorExecution mirrorExecution)
		{
			if (Scheduler.isRunning || Scheduler.isExecuting)
			{
				throw new System.Exception(Constants.ErrorJobExists);
			}
			try
			{
				Scheduler.isExecuting = true;
				mirrorExecution.Execute(false);
			}
			catch (System.Exception exc)
			{
				throw exc;
			}
			finally
			{
				// Cleared in finally, so a failed one-off run still lets the next Run or Execute
				// start.
				Scheduler.isExecuting = false;
			}
		}

		/// <summary>
		/// 実行中のスケジューリングを停止します
		/// </summary>
		public static void Stop()
		{
			if (Scheduler.isRunning)
			{
				// This only requests a stop; the thread may still be inside an execution, and
				// IsRunning stays true until RunThread's finally block.
				Scheduler.stop = true;
			}
			else
			{
				throw new System.Exception(Constants.ErrorNoJob);
			}
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 処理の状態を取得します。
		/// </summary>
		public static bool IsRunning
		{
			get { return Scheduler.isRunning; }
		}

		#endregion

		#region スレッド

		/// <summary>
		/// スケジューリングスレッド
		/// </summary>
		private static void RunThread()
		{
			try
			{
				while (!Scheduler.stop)
				{
					if (Scheduler.CanStart)
					{
						mirrorExecution.Execute(true);
					}
					// Polls once per second, so a stop or a due time is noticed within about a
					// second after any running execution ends.
					System.Threading.Thread.Sleep(1000);
				}
				Scheduler.onStopped(Scheduler.mirrorExecution, new EventArgs());
			}
			catch (System.Exception exc)
			{
				Scheduler.onStoppedByException(exc, new EventArgs());
			}
			finally
			{
				// Clearing both flags lets Run start a new thread afterwards, whichever way the
				// loop ended.
				Scheduler.isRunning = false;
				Scheduler.stop = false;
			}
		}

		/// <summary>
		/// 瞬間に現在時刻と次回実行時刻の比較を行い最新の状態に更新する
		/// </summary>
		private static bool CanStart
		{
			get
			{
				Schedule schedule = Scheduler.mirrorExecution.MirrorData.Schedule;
				// An empty next time, as left by a one-off Execute, is replaced with the current
				// time.
				if (schedule.NextExecutionDateTime.Equals(""))
				{
					schedule.NextExecutionDateTime = System.DateTime.Now.ToString();
				}
				// 次回実行時刻の比較して
				if (System.DateTime.Parse(schedule.NextExecutionDateTime).CompareTo(System.DateTime.Now) < 0)
				{
					schedule.NextExecutionDateTime = Scheduler.GetNextByInterval();
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// 現在時刻に実行間隔（分）を加えた次回実行時刻を求める
		/// </summary>
		internal static string GetNextByInterval()
		{
			System.DateTime next = System.DateTime.Now;
			// Interval is taken as minutes; the result is stored as a DateTime.ToString string
			// that CanStart later reads back with DateTime.Parse.
			next = next.AddMinutes(Scheduler.mirrorExecution.MirrorData.Schedule.Interval);

			return next.ToString();
		}

		#endregion
	}
}
