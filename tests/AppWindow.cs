/*
 * Runs the real program for one test. Program.Main starts on its own STA thread, and the
 * constructor waits for the static MF1 to hold a Form1 with a handle. It then opens the peer end
 * of the serial pair. Helpers run control access on the UI thread with Invoke, read and write
 * bytes at the peer, press keys with xdotool and read port settings with stty. Dispose closes the
 * window, waits for Main to return, then closes the peer.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace myVsCom.Tests
{
    //以Program.Main启动程序窗口，在串口替身的另一端收发
    public class AppWindow : IDisposable
    {
        public const string Port = "/dev/ttyUSB9";
        static readonly Type program = typeof(Form1).Assembly.GetType("myVsCom.Program");
        readonly Thread mainThread;
        public Exception MainError;
        public Form1 Form;
        public SerialPort Peer;

        public AppWindow()
        {
            FieldInfo mf1 = program.GetField("MF1");
            // Cleared so the wait below can't pick up a Form1 left from an earlier test.
            mf1.SetValue(null, null);
            mainThread = new Thread(() =>
            {
                try
                {
                    program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
                }
                catch (Exception ex)
                {
                    // Kept so tests can assert that Main ended without an exception.
                    MainError = ex;
                }
            });
            mainThread.SetApartmentState(ApartmentState.STA);
            mainThread.Start();
            // Assigns Form inside the condition; the test fails if no handle appears within 20 s.
            Assert.True(WaitFor(() => (Form = (Form1)mf1.GetValue(null)) != null && Form.IsHandleCreated, 20000));
            Peer = new SerialPort(Environment.GetEnvironmentVariable("SERIAL_PEER") ?? "/tmp/myVsCom-peer");
            Peer.ReadTimeout = 100;
            Peer.Open();
            Thread.Sleep(100);
            // Drops bytes already buffered, so ReadPeer sees only what the test causes.
            Peer.DiscardInBuffer();
        }

        public static bool WaitFor(Func<bool> cond, int ms = 3000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!cond())
            {
                if (sw.ElapsedMilliseconds > ms)
                {
                    return false;
                }
                Thread.Sleep(20);
            }
            return true;
        }

        public T Ui<T>(Func<T> f)
        {
            // Invoke runs on the UI thread and blocks until the delegate returns, so a handler
            // that opens a modal box would hang the test; those tests use BeginInvoke instead.
            return (T)Form.Invoke(f);
        }

        public void Ui(Action a)
        {
            Form.Invoke(a);
        }

        public T Get<T>(string name) where T : Control
        {
            // Searches only the form's direct children and doesn't marshal, so call it inside Ui.
            return (T)Form.Controls[name];
        }

        public string Text(string name)
        {
            return Ui(() => Form.Controls[name].Text);
        }

        public string Counter(string name)
        {
            return Ui(() => ((StatusStrip)Form.Controls["statusStrip1"]).Items[name].Text);
        }

        public void Click(string name)
        {
            Ui(() => Get<Button>(name).PerformClick());
        }

        public void Open()
        {
            Click("comOpenButton");
            Assert.True(Ui(() => Get<Button>("comCloseButton").Enabled), "port did not open");
        }

        public void WritePeer(string s)
        {
            byte[] b = Encoding.GetEncoding(28591).GetBytes(s);
            Peer.Write(b, 0, b.Length);
        }

        //读取另一端收到的字节，直到count个或超时
        public string ReadPeer(int count, int ms = 3000)
        {
            StringBuilder got = new StringBuilder();
            byte[] buf = new byte[256];
            Stopwatch sw = Stopwatch.StartNew();
            // A Read with nothing waiting times out after 100 ms and is ignored, so the deadline
            // is rechecked; one read may return more than count bytes.
            while (got.Length < count && sw.ElapsedMilliseconds < ms)
            {
                try
                {
                    int n = Peer.Read(buf, 0, buf.Length);
                    got.Append(Encoding.GetEncoding(28591).GetString(buf, 0, n));
                }
                catch (TimeoutException)
                {
                }
            }
            return got.ToString();
        }

        //把焦点给控件、指针移到其上，再用xdotool按键
        public void Xdo(string name, params string[] xdotool)
        {
            Point p = Ui(() =>
            {
                Control c = Form.Controls[name];
                c.Focus();
                return c.PointToScreen(new Point(c.Width / 2, c.Height / 2));
            });
            // The pointer is moved to the control's centre so that a "click 1" lands on it.
            Run("xdotool", "mousemove " + p.X + " " + p.Y);
            Run("xdotool", string.Join(" ", xdotool));
            Thread.Sleep(300);
        }

        //stty读出的串口设置含有这些项
        public static void SttyHas(params string[] items)
        {
            string stty = Run("stty", "-a -F " + Port);
            // Each item must match a whole token, so "crtscts" doesn't match "-crtscts"; the
            // failure message is the full stty output.
            Assert.True(items.All(stty.Split(new[] { ' ', ';', '\n' }, StringSplitOptions.RemoveEmptyEntries).Contains), stty);
        }

        public static string Run(string file, string args)
        {
            Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true });
            // Output is read before WaitForExit so a full pipe can't stall the child.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        //找到标题为title的打开窗口（对话框）
        public Form FindForm(string title)
        {
            Form found = null;
            // Returns null if nothing appears within WaitFor's default 3 s.
            WaitFor(() => (found = FindFormNow(title)) != null);
            return found;
        }

        public Form FindFormNow(string title)
        {
            return Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title));
        }

        //关闭窗口，等Program.Main返回
        public bool CloseWindow(int ms = 10000)
        {
            if (Form.IsHandleCreated)
            {
                // BeginInvoke only posts the close, so a busy UI thread doesn't stall the caller;
                // Join then reports whether Main returned in time.
                Form.BeginInvoke(new Action(Form.Close));
            }
            return mainThread.Join(ms);
        }

        public void Dispose()
        {
            CloseWindow();
            Peer.Close();
        }
    }
}
