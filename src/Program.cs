using System;
using System.Threading;
using System.Windows.Forms;

namespace myVsCom
{
    static class Program
    {
        public static Form1 MF1;

        /// <summary>
        /// WinForms needs a single-threaded apartment on the UI thread for clipboard and dialogs.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Form1 is kept in a static field so other code can reach the running main window.
            MF1 = new Form1();
            // The form's read and timed-send threads run its own Read and TimerSend loops.
            MF1.setComReadThread(new Thread(new ThreadStart(MF1.Read)));
            MF1.setTimerSendThread(new Thread(new ThreadStart(MF1.TimerSend)));
            Application.Run(MF1);
        }
    }
}
