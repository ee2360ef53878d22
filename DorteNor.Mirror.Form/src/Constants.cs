/*
 * Holds the form layer's fixed texts and setting keys in one place. ConfirmMessage compares the
 * confirmation-case and content constants against values read from the config's end-confirmation
 * option, so changing them changes which branch runs. The other members are Japanese message
 * strings, plus small builders that join a config name or a MirrorData's schedule times into
 * status and prompt text.
 */
using DorteNor.Mirror.Data;
using System;

namespace DorteNor.Mirror.Form
{
    /// <summary>
    /// Japanese user-facing texts and the radio-button names stored as settings. The names must
    /// stay equal to the radio buttons' names in FrmConfig, which stores them.
    /// </summary>
    class Constants
    {
        internal const string NewData = "新規ミラーデータ";
        internal const string Title = "Mirror";
        internal const string NewConfig = "新規設定";

        /// <summary>
        /// 常に完了確認を行う
        /// </summary>
        internal const string ConfirmCaseAlways = "rdoConfirmCaseAlways";
        /// <summary>
        /// エラーの場合のみログ表示
        /// </summary>
        internal const string ConfirmCaseError = "rdoConfirmCaseError";
        /// <summary>
        ///　ミラーの場合のみログ表示
        /// </summary>
        internal const string ConfirmCaseMirror = "rdoConfirmCaseMirror";
        /// <summary>
        ///　完了確認の確認内容
        /// </summary>
        internal const string ConfirmExecution = "rdoConfirmExecution";
        /// <summary>
        ///　完了確認の確認内容
        /// </summary>
        internal const string ConfirmLog = "rdoConfirmLog";
        
        /// <summary>
        /// TreeViewの閉じたフォルダイメージのインデックス
        /// </summary>
        internal const int FolderClosed = 0;

        /// <summary>
        /// TreeViewの開いたフォルダイメージのインデックス
        /// </summary>
        internal const int FolderOpened = 1;

        

        #region メッセージ

        internal const string MessageConfigIsNotSelectedForRemove = "削除する項目を選択して下さい。";

        internal const string MessageConfigIsNotSelectedForEdit = "編集する項目を選択して下さい。";

        internal const string MessageNoConfig = "設定データを作成して下さい。";

        internal const string MessageEnding = "終了しています。";

        internal const string MessageInvalidExtension = "不正な形式の拡張子です。xxxの形式で編集して下さい。";

        internal const string MessageDuplicatedExtension = "入力された拡張子は既に登録されています。";

        internal const string MessageNoFromFolder = "ミラー元のフォルダが存在しません。";        　

        internal const string MessageStoppedByException = "処理は中断されました。";
        internal const string MessageDifferentLicense = "ライセンスキーが違います。";
        internal const string MessageThanxForLicense = "ライセンス登録ありがとうございます。";

        /// <summary>
        /// ConfirmMessage uses this text when the log list has no errors, and the WithError variant
        /// when it does. Both end in a question that fits the YesNo message box.
        /// </summary>
        internal static string ExecutionConfirmMessageWithoutError(string configName)
        {
            return configName + "の操作が完了しました。ログを表示しますか？";
        }
        internal static string ExecutionConfirmMessageWithError(string configName)
        {
            return configName + "の操作が完了しました。エラーが発生しています。ログを表示しますか？";
            
        }
        /// <summary>
        /// Status texts for the preparing, mirroring and completed stages. Each starts with the
        /// config name, e.g. a config named Backup gives Backupの準備をしています。
        /// </summary>
        internal static string ExecutionStatePrepareMessage(string configName)
        {
            return configName + "の準備をしています。";
        }
        internal static string ExecutionStateMirrorMessage(string configName)
        {
            return configName + "のデータを同期しています。";

        }

        internal static string ExecutionStateCompleteMessage(string configName)
        {
            return configName + "の同期完了。";

        }
        /// <summary>
        /// Returns two variants. Index 0 is the bare completion text. Index 1 appends the last
        /// execution time and, through ExecutionScheduleMessage, the next one, with both times
        /// concatenated as stored.
        /// </summary>
        internal static string[] ExecutionCompleteMessage(MirrorData mirrorData)
        {
            string[] str = new string[2]
            { 
                "同期は完了しています。", 
                "同期は完了しています。" + " " + "前回実行日時：" + mirrorData.Schedule.LastExecutionDateTime + " " +
                Constants.ExecutionScheduleMessage(mirrorData)
            };

            return str;
        }

        internal static string ExecutionScheduleMessage(MirrorData mirrorData)
        {
            // When no next time is set, this returns an empty string, so the second completion
            // line ends in a trailing space instead of a schedule label.
            if (!mirrorData.Schedule.NextExecutionDateTime.Equals(""))
            {
                return "次回実行日時：" + mirrorData.Schedule.NextExecutionDateTime;
            }
            return "";
        }
        #endregion







        /// <summary>
        /// Prompt shown before the mirror source is changed, because the change discards the
        /// exclusion settings.
        /// </summary>
        internal static string ConfirmTargetChange()
        {
            return 
                "ミラー元を変更すると除外設定は破棄されます。" + "続行しますか？";
        }
        /// <summary>
        /// Builds the save prompt by putting the given file name in front of the question.
        /// </summary>
        internal static string ConfirmSave(string fileName)
        {
            return 
                fileName + "への変更を保存しますか?";
        }

        /// <summary>
        /// Fixed notices for replacing or stopping the scheduled job that is running.
        /// </summary>
        internal static string ConfirmReSchedule()
        {
            return "現在稼動中のスケジュールジョブを終了し、新しいジョブを起動します。";
        }
        internal static string ConfirmStopSchedule()
        {
            return "現在稼動中のスケジュールジョブを終了します。";
        }

        #region 更新エラー

        /// <summary>
        /// This text spells out the same name as NewConfig instead of using the constant, so if one
        /// is changed the other must be changed with it.
        /// </summary>
        internal static string ErrorConfigNameIsNew()
        {
            return 
                "設定名「新規設定」を変更して下さい。";
        }
        internal static string ErrorConfigNameIsExisted(string configName)
        {
            return 
                "設定名「" + configName + "」は既に存在します。変更して下さい。";
        }
        internal static string ErrorFromFolderIsNull()
        {
            return 
                "ミラー元を入力して下さい。";
        }
        internal static string ErrorToFolderIsNull()
        {
            return 
                "ミラー先を入力して下さい。";
        }
        /// <summary>
        /// These two texts correspond to the ConfirmCase and ConfirmExecution/ConfirmLog radio
        /// groups whose names are stored above.
        /// </summary>
        internal static string ErrorConfirmationCaseIsNull()
        {
            return 
                "完了確認を選択して下さい。";
        }
        internal static string ErrorConfirmationContentIsNull()
        {
            return 
                "確認内容を選択して下さい。";
        }
        #endregion

    }


  
}
