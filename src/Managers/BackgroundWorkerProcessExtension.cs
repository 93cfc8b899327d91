/*
 * Runs a function on a BackgroundWorker thread while a modal wait dialog blocks the caller. The
 * result is passed to the callback on the control's UI thread through Control.Invoke. The dialog
 * is closed by setting its DialogResult once the work ends, whether it succeeded or failed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZENMETRA.Services.Settings.ControlPanel.Managers
{
    internal static class BackgroundWorkerProcessExtension
    {
        internal static void CreateBackgroundWorker<T>(this Control callerForm, Func<T> dowork, Action<T> callback, string dialogInfo)
        {
          

            // When the caller is hidden, centring on a parent would have nothing to centre on, so
            // the dialog is centred on the screen instead.
            var dialog = new PleaseWaitDialog(dialogInfo)
            {
                StartPosition = callerForm.Visible ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen
            };


            var bw = new BackgroundWorker();

            // An exception thrown in DoWork is captured by the BackgroundWorker and arrives here
            // as e.Error, where it is thrown again.
            bw.RunWorkerCompleted += worker_RunWorkerCompleted;
            bw.DoWork += (sender, args) =>
            {
                try
                {
                    var val = dowork.Invoke();
                    callerForm.Invoke(callback, val);

                }
                catch (Exception ex)
                {
                    // The dialog is closed before rethrowing; otherwise ShowDialog below would
                    // never return after a failure.
                    dialog.DialogResult = DialogResult.OK;
                    throw ex;
                }

                dialog.DialogResult = DialogResult.OK;


            };


            // The work starts before ShowDialog, because ShowDialog blocks this thread until
            // DoWork sets DialogResult.
            bw.RunWorkerAsync();
            dialog.ShowDialog(callerForm);
            dialog.Dispose();
            bw.Dispose();
        }

        private static void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                throw e.Error;
            }
        }
    }
}
