/*
 * Decides, after a run, whether and how to tell the user it finished. The static Show builds an
 * instance from the config and log list and starts the private Show on a new thread. The private
 * Show first checks the confirmation case and returns silently when the error-only case has no
 * errors or the mirror-only case has no actions. PrepareMessageContent then picks the text, the
 * icon and the handler, and the handler is invoked last.
 */
using DorteNor.Mirror.Data;
using DorteNor.Mirror.Execution;
using DorteNor.Mirror.Logging;
using System.Windows.Forms;

namespace DorteNor.Mirror.Form
{
    public class ConfirmMessage
    {
        /// <summary>
        /// Signature shared by ShowConfirmation and ShowLog, so PrepareMessageContent can choose
        /// one and Show can call it without branching again.
        /// </summary>
        private delegate void CallMethodFromShow();

        private Config config;
        private LogList logList;

        private string message;
        private MessageBoxIcon icon;

        private CallMethodFromShow callMethodFromShow;


        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern int MessageBeep(uint n);

        private ConfirmMessage(Config config, LogList logList)
        {
            this.config = config;
            this.logList = logList;
        }

        private void PrepareMessageContent()
        {
            // The stored content is a radio-button name from Constants. ConfirmExecution asks a
            // yes/no question first, while ConfirmLog opens the log window directly.
            switch (config.Option.EndConfirmation.ConfirmationContent)
            {
                case Constants.ConfirmExecution:
                    if (logList.HasError)
                    {
                        // The error variant of the text is paired with the Error icon, and the
                        // plain variant with Information, so the icon tells the user at a glance
                        // whether the run had errors.
                        message = Constants.ExecutionConfirmMessageWithError(config.ConfigName);
                        icon = MessageBoxIcon.Error;
                    }
                    else
                    {
                        message = Constants.ExecutionConfirmMessageWithoutError(config.ConfigName);
                        icon = MessageBoxIcon.Information;
                    }
                    callMethodFromShow = ShowConfirmation;
                    break;
                case Constants.ConfirmLog:
                    callMethodFromShow = ShowLog;
                    break;
            }
        }

        private void Show()
        {
            // ConfirmCaseAlways, and any other stored name, matches neither case, so the switch
            // falls through and the user is notified after the run.
            switch (config.Option.EndConfirmation.ConfirmationCase)
            {
                case Constants.ConfirmCaseError:
                    if (logList.HasError == false)
                    {
                        return;
                    }
                    break;
                case Constants.ConfirmCaseMirror:
                    if (logList.HasAction == false)
                    {
                        return;
                    }
                    break;
            }
            PrepareMessageContent();
            callMethodFromShow.Invoke();
        }

        public static void Show(Config config, LogList logList)
        {
            ConfirmMessage confirmMessage = new ConfirmMessage(config, logList);
            // The private Show runs on its own thread, so the dialog or log window it opens does
            // not hold up the caller's thread.
            System.Threading.Thread thread = new System.Threading.Thread(confirmMessage.Show);
            thread.Start();
        }

        private void ShowLog()
        {
            FrmLog frmLog = new FrmLog(logList);
            frmLog.ShowDialog();
        }

        private void ShowConfirmation()
        {
            // The title is left empty. Answering Yes opens the same log window that ConfirmLog
            // shows without asking.
            if (MessageBox.Show(message, "", MessageBoxButtons.YesNo, icon) == DialogResult.Yes)
            {
                ShowLog();
            }
                
        }
    }
}
