/*
 * Mirrors each configured source folder into its destination: for every config whose root
 * exclusion node is unchecked, it checks the source, creates the destination if needed, then walks
 * the tree copying new or changed files and deleting destination entries absent from the source.
 * For each subfolder, AssignProcess picks Mirror where an exclusion node exists, Clone where none
 * does, and Skip where the node is checked. Results go into one LogList per config inside a
 * LogCollection, handed out through StateChange at each config stage and through Complete once at
 * the end. Execute works on the object returned by mirrorData.Clone() in the constructor and
 * updates its schedule times.
 */
using System;
using System.Collections.Generic;
using DorteNor.Mirror.Data;
using DorteNor.Mirror.Logging;
using System.IO;

namespace DorteNor.Mirror.Execution
{
	/// <summary>
	/// ミラーリング処理を実行するクラス
	/// </summary>
	public class MirrorExecution
	{
		#region デリゲート

		/// <summary>
		/// スキップ処理
		/// </summary>
		/// <param name="excludedFolder">除外フォルダ</param>
		/// <param name="fromFolder">ミラー元フォルダ</param>
		/// <param name="toFolderPath">ミラー先フォルダパス</param>
		/// <param name="logList">ログリスト</param>
		/// <param name="indent">インデントの深さ</param>
		/// <remarks>フォルダ比較代理メソッドで使用</remarks>
		private delegate void Process(Folder excludedFolder, DirectoryInfo fromFolder, string toFolderPath, LogList logList, int indent);

		#endregion

		#region イベント宣言

		/// <summary>
		/// 実行ステージを変更するイベント
		/// </summary>
		private ExecutionStateEventHandler onStateChange;

		/// <summary>
		/// 処理完了イベント
		/// </summary>
		private ExecutionCompleteEventHandler onComplete;

		#endregion

		#region メンバ変数

		/// <summary>
		/// ミラー設定
		/// </summary>
		private MirrorData mirrorData;

		/// <summary>
		/// ログコレクション
		/// </summary>
		private LogCollection logs;

		#endregion

		#region 構築・破棄

		/// <summary>
		/// MirrorExecutionクラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="mirrorData">ミラー設定</param>
		public MirrorExecution(MirrorData mirrorData)
		{
			// Later schedule updates in Execute go to this returned object, which the MirrorData
			// property and the Complete event expose.
			this.mirrorData = mirrorData.Clone();
			// Registering no-op handlers keeps onStateChange and onComplete non-null, so Execute
			// can invoke them directly even when no caller subscribes.
			this.StateChange += new ExecutionStateEventHandler(this_StateChange);
			this.Complete += new ExecutionCompleteEventHandler(this_Complete);
		}

		#endregion

		#region イベント

		/// <summary>
		/// 実行ステージを変更します。
		/// </summary>
		public event ExecutionStateEventHandler StateChange
		{
			add
			{
				this.onStateChange += value;
			}
			remove
			{
				this.onStateChange -= value;
			}
		}

		/// <summary>
		/// 処理が完了した場合
		/// </summary>
		public event ExecutionCompleteEventHandler Complete
		{
			add
			{
				this.onComplete += value;
			}
			remove
			{
				this.onComplete -= value;
			}
		}

		#endregion

		#region public メソッド

		/// <summary>
		/// ミラーリングを実行します。
		/// </summary>
		/// <param name="isScheduling">スケジューリングを引き継ぐか</param>
		internal void Execute(bool isScheduling)
		{
			try
			{
				this.logs = new LogCollection();
				LogList logList;
				DirectoryInfo fromFolder;
				foreach (Config config in this.mirrorData.Configs.Values)
				{
					// A checked root exclusion node skips the whole config: no LogList is added
					// and no StateChange event is raised for it.
					if (!config.Target.ExcludedFolder.Checked)
					{
						// Each processed config gets its own LogList, keyed by ConfigName, which
						// every folder, copy and delete step below appends to.
						logList = this.logs.Add(config.ConfigName);
						// The Prepare and Mirror stages carry no log list; only the Complete stage
						// passes the filled logList.
						this.onStateChange(config, new ExecutionStateEventArgs(ExecutionState.Prepare, null));
						// A missing source folder throws here and leaves Execute, so later configs
						// are not processed and Complete is not raised.
						fromFolder = this.Prepare(config.Target);

						this.onStateChange(config, new ExecutionStateEventArgs(ExecutionState.Mirror, null));
						// Recursion starts at indent 0 with the root exclusion node; each level
						// down adds 2, so a grandchild entry is logged at indent 4.
						this.Mirror(config.Target.ExcludedFolder, fromFolder, config.Target.ToFolder, logList, 0);

						this.onStateChange(config, new ExecutionStateEventArgs(ExecutionState.Complete, logList));
					}
				}
				this.mirrorData.Schedule.LastExecutionDateTime = System.DateTime.Now.ToString();
				// A scheduled run sets the next time to now plus Interval minutes, counted from
				// the end of this run; a one-off run clears it to an empty string, which
				// Scheduler.CanStart treats as due now.
				if (isScheduling)
				{
					this.mirrorData.Schedule.NextExecutionDateTime = Scheduler.GetNextByInterval();
				}
				else
				{
					this.mirrorData.Schedule.NextExecutionDateTime = "";
				}
				this.onComplete(this.mirrorData, new ExecutionCompleteEventArgs(this.logs));
			}
			catch (System.Exception exc)
			{
				throw exc;
			}
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// ミラー設定を取得します。
		/// </summary>
		public MirrorData MirrorData
		{
			get { return this.mirrorData; }
		}

		#endregion

		#region private メソッド

		/// <summary>
		/// ミラーリングの準備を行います。
		/// </summary>
		/// <param name="target">ターゲット</param>
		/// <returns>ミラー元フォルダ</returns>
		private DirectoryInfo Prepare(Target target)
		{
			// ミラー元のフォルダがない場合は例外
			DirectoryInfo fromFolder = new DirectoryInfo(target.FromFolder);
			// Only the source must already exist; a missing destination is created just below.
			if (!fromFolder.Exists)
			{
				throw new System.Exception(Constants.MessageNoFromFolder);
			}
			// ミラー先のフォルダがない場合は作成
			DirectoryInfo toFolder = new DirectoryInfo(target.ToFolder);
			if (!toFolder.Exists)
			{
				try
				{
					System.IO.Directory.CreateDirectory(target.ToFolder);
				}
				catch (System.Exception exc)
				{
					throw exc;
				}
			}
			return fromFolder;
		}

		/// <summary>
		/// 処理を割り当てる
		/// </summary>
		/// <param name="excludedFolder">除外フォルダ</param>
		/// <returns>処理の代理</returns>
		private Process AssignProcess(Folder excludedFolder)
		{
			// 新規作成
			if (excludedFolder == null)
			{
				// A subfolder with no exclusion node is copied in full by Clone, which applies no
				// exclusion rules anywhere beneath it.
				return new Process(this.Clone);
			}
			// スキップ
			if (excludedFolder.Checked)
			{
				// A checked node excludes the subfolder: nothing is copied into it, and Mirror's
				// delete pass also keeps its destination copy because the name is listed in
				// Folders.
				return new Process(this.Skip);
			}
			// ミラー
			return new Process(this.Mirror);
		}

		/// <summary>
		/// 処理をスキップする。
		/// </summary>
		/// <param name="excludedFolder">除外フォルダ</param>
		/// <param name="fromFolder">ミラー元フォルダ</param>
		/// <param name="toFolderPath">ミラー先フォルダパス</param>
		/// <param name="logList">ログリスト</param>
		/// <param name="indent">インデントの深さ</param>
		private void Skip(Folder excludedFolder, DirectoryInfo fromFolder, string toFolderPath, LogList logList, int indent)
		{
			return;
		}

		/// <summary>
		/// 除外設定を適用する
		/// </summary>
		/// <param name="excludedFolder">除外フォルダ</param>
		/// <param name="fromFolder">ミラー元フォルダ</param>
		/// <param name="toFolderPath">ミラー先フォルダパス</param>
		/// <param name="logList">ログリスト</param>
		/// <param name="indent">インデントの深さ</param>
		private void Mirror(Folder excludedFolder, DirectoryInfo fromFolder, string toFolderPath, LogList logList, int indent)
		{
			// CopyFolder returns null when the destination folder can't be opened or created; the
			// failure is already logged, so this subtree is dropped.
			DirectoryInfo toFolder = this.CopyFolder(toFolderPath, logList, indent);
			if (toFolder == null)
			{
				return;
			}
			Console.WriteLine(fromFolder.GetDirectories().Length);

			Folder folder;
			string path; Process process;
			// ミラー元フォルダ内のフォルダ処理
			foreach (DirectoryInfo directory in fromFolder.GetDirectories())
			{
				folder = excludedFolder.Folders[directory.Name];
				path = toFolderPath + Path.DirectorySeparatorChar + directory.Name;
				// The indexer's result decides the handling: null goes to Clone, a checked node to
				// Skip, and any other node back into Mirror with that node as its own exclusion
				// tree.
				process = this.AssignProcess(folder);
				process(folder, directory, path, logList, indent + 2);
			}
			// ミラー元フォルダ内のファイルコピー
			foreach (FileInfo fromFileInfo in fromFolder.GetFiles())
			{
				// A file is copied only when its name is not in Files and its extension, without
				// the dot, is not in Extensions; for report.txt the value checked is txt, and a
				// file with no extension checks an empty string.
				if (!excludedFolder.Files.Contains(fromFileInfo.Name) && !excludedFolder.Extensions.Contains(fromFileInfo.Extension.TrimStart('.')))
				{
					this.CopyFile(fromFileInfo, toFolderPath + Path.DirectorySeparatorChar + fromFileInfo.Name, logList, indent + 2);
				}
			}

			// ミラー先フォルダ内のフォルダ削除
			foreach (DirectoryInfo toFolderInfo in toFolder.GetDirectories())
			{
				// A destination subfolder is removed only when the source has no folder of that
				// name and the exclusion node doesn't list it, so listed folders survive at the
				// destination.
				if (!excludedFolder.Folders.Contains(toFolderInfo.Name) && !Directory.Exists(fromFolder.FullName + Path.DirectorySeparatorChar + toFolderInfo.Name))
				{
					this.RemoveFolder(toFolderInfo, logList, indent + 2);
				}
			}
			// ミラー先フォルダ内のファイル削除
			foreach (FileInfo toFileInfo in toFolder.GetFiles())
			{
				// The same name and extension rules as the copy pass protect excluded files at the
				// destination; other files are deleted only when the source has no file of that
				// name.
				if (!excludedFolder.Files.Contains(toFileInfo.Name) && !excludedFolder.Extensions.Contains(toFileInfo.Extension.TrimStart('.')) && !System.IO.File.Exists(fromFolder.FullName + Path.DirectorySeparatorChar + toFileInfo.Name))
				{
					this.RemoveFile(toFileInfo, logList, indent + 2);
				}
			}
		}

		/// <summary>
		/// 除外設定なしでフォルダを丸ごと複製する
		/// </summary>
		/// <param name="excludedFolder">除外フォルダ</param>
		/// <param name="fromFolder">ミラー元フォルダ</param>
		/// <param name="toFolderPath">ミラー先フォルダパス</param>
		/// <param name="logList">ログリスト</param>
		/// <param name="indent">インデントの深さ</param>
		private void Clone(Folder excludedFolder, DirectoryInfo fromFolder, string toFolderPath, LogList logList, int indent)
		{
			DirectoryInfo toFolder = this.CopyFolder(toFolderPath, logList, indent);
			if (toFolder == null)
			{
				return;
			}

			// ミラー元フォルダ内のフォルダコピー処理
			foreach (DirectoryInfo fromFolderInfo in fromFolder.GetDirectories())
			{
				// Passing null keeps every level below in Clone, so exclusion nodes are never
				// consulted inside a cloned subtree.
				this.Clone(null, fromFolderInfo, toFolderPath + Path.DirectorySeparatorChar + fromFolderInfo.Name, logList, indent + 2);
			}
			// ミラー元フォルダ内のファイルコピー
			foreach (FileInfo fromFileInfo in fromFolder.GetFiles())
			{
				string path = toFolderPath + System.IO.Path.DirectorySeparatorChar + fromFileInfo.Name;
				this.CopyFile(fromFileInfo, path, logList, indent + 2);
			}

			// ミラー先フォルダ内のフォルダ削除
			foreach (DirectoryInfo toFolderInfo in toFolder.GetDirectories())
			{
				// Without exclusion rules, any destination folder or file missing from the source
				// is removed.
				if (!Directory.Exists(fromFolder.FullName + Path.DirectorySeparatorChar + toFolderInfo.Name))
				{
					this.RemoveFolder(toFolderInfo, logList, indent + 2);
				}
			}
			// ミラー先フォルダ内のファイル削除
			foreach (FileInfo toFileInfo in toFolder.GetFiles())
			{
				if (!System.IO.File.Exists(fromFolder.FullName + Path.DirectorySeparatorChar + toFileInfo.Name))
				{
					this.RemoveFile(toFileInfo, logList, indent + 2);
				}
			}
		}

		/// <summary>
		/// ミラー先にフォルダを作成
		/// </summary>
		/// <param name="toFolderPath">ミラー先フォルダパス</param>
		/// <param name="logList">ログリスト</param>
		/// <param name="indent">インデントの深さ</param>
		/// <returns>作成されたフォルダ</returns>
		private DirectoryInfo CopyFolder(string toFolderPath, LogList logList, int indent)
		{
			try
			{
				// An existing destination is logged with LogOperation.None and a created one with
				// Make; both entries carry the folder mark prefix.
				if (Directory.Exists(toFolderPath))
				{
					DirectoryInfo folder = new DirectoryInfo(toFolderPath);
					logList.Add(new Log(Constants.FolderMark + folder.Name, LogOperation.None, indent));
					return folder;
				}
				else
				{
					DirectoryInfo folder = Directory.CreateDirectory(toFolderPath);
					logList.Add(new Log(Constants.FolderMark + folder.Name, LogOperation.Make, indent));
					return folder;
				}
			}
			catch (System.Exception exc)
			{
				// The failure is logged as a Make entry holding the exception, named by the last
				// path segment.
				logList.Add(new Log(Constants.FolderMark + Path.GetFileName(toFolderPath), LogOperation.Make, exc, indent));
				return null;
			}
		}

		/// <summary>
		/// ファイルをミラー先にコピー
		/// </summary>
		/// <param name="fromFile">ミラー元ファイル情報</param>
		/// <param name="toFilePath">ミラー先ファイルパス</param>
		/// <param name="logList">ログリスト</param>
		/// <param name="indent">インデントの深さ</param>
		private void CopyFile(FileInfo fromFile, string toFilePath, LogList logList, int indent)
		{
			// A copy that throws is logged with the exception, and the walk continues with the
			// next file.
			if (this.CanCopyFile(fromFile, toFilePath))
			{
				try
				{
					// Overwrite is true, so a changed destination file is replaced.
					fromFile.CopyTo(toFilePath, true);
					logList.Add(new Log(Constants.FileMark + fromFile.Name, LogOperation.Copy, indent));
				}
				catch (System.Exception exc)
				{
					logList.Add(new Log(Constants.FileMark + fromFile.Name, LogOperation.Copy, exc, indent));
				}
			}
		}

		/// <summary>
		/// ファイルのコピーを試行するか評価する。
		/// </summary>
		/// <param name="fromFile">ミラー元ファイル</param>
		/// <param name="toFilePath">ミラー先ファイルパス</param>
		/// <returns>コピーをするならtrue</returns>
		private bool CanCopyFile(FileInfo fromFile, string toFilePath)
		{
			// Copies when the destination is missing, when the sizes differ, or when the sizes
			// match and the source was written later; for two 100-byte files, a source written at
			// 10:05 over a destination written at 10:00 is copied, while equal times or an older
			// source are skipped.
			FileInfo toFile = new FileInfo(toFilePath);
			// コピー先が存在している
			if (toFile.Exists)
			{
				// サイズが一致
				if (fromFile.Length.Equals(toFile.Length))
				{
					// 最終更新日が異なる
					if (0 < fromFile.LastWriteTime.CompareTo(toFile.LastWriteTime))
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}
			else
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// フォルダを削除
		/// </summary>
		/// <param name="toFolder">ミラー先フォルダ情報</param>
		/// <param name="logList">ログリスト</param>
		/// <param name="indent">インデントの深さ</param>
		private void RemoveFolder(DirectoryInfo toFolder, LogList logList, int indent)
		{
			try
			{
				// Deletes recursively, so the whole destination subtree goes with a single Remove
				// entry at this folder's indent.
				toFolder.Delete(true);
				logList.Add(new Log(Constants.FolderMark + toFolder.Name, LogOperation.Remove, indent));
			}
			catch (System.Exception exc)
			{
				logList.Add(new Log(Constants.FolderMark + toFolder.Name, LogOperation.Remove, exc, indent));
			}
		}

		/// <summary>
		/// ファイルを削除
		/// </summary>
		/// <param name="toFile">ミラー先ファイル情報</param>
		/// <param name="logList">ログリスト</param>
		/// <param name="indent">インデントの深さ</param>
		private void RemoveFile(FileInfo toFile, LogList logList, int indent)
		{
			try
			{
				toFile.Delete();
				logList.Add(new Log(Constants.FileMark + toFile.Name, LogOperation.Remove, indent));
			}
			catch (System.Exception exc)
			{
				logList.Add(new Log(Constants.FileMark + toFile.Name, LogOperation.Remove, exc, indent));
			}
		}

		/// <summary>
		/// 実行ステージを変更するイベント
		/// </summary>
		/// <param name="sender">イベントの発生源</param>
		/// <param name="e">ExecutionStateEventArgs</param>
		private void this_StateChange(Config sender, ExecutionStateEventArgs e)
		{
			// Empty handler registered in the constructor so that the event delegate is never
			// null.
			return;
		}

		/// <summary>
		/// 処理が完了した場合
		/// </summary>
		/// <param name="sender">イベントの発生源</param>
		/// <param name="e">ExecutionCompleteEventArgs</param>
		private void this_Complete(MirrorData sender, ExecutionCompleteEventArgs e)
		{
			return;
		}

		/// <summary>
		/// 例外が発生したために終了
		/// </summary>
		/// <param name="exc">例外</param>
		/// <param name="e">EventArgs</param>
		private void this_StoppedByException(System.Exception exc, System.EventArgs e)
		{
			return;
		}

		#endregion
	}
}
