using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace myVsCom.Tests
{
    public class WindowTests
    {
        //启动：标题、串口列表和默认设置
        [Fact]
        public void StartShowsPortsAndDefaults()
        {
            using (AppWindow w = new AppWindow())
            {
                Assert.Equal("串口调试助手v1.0.0.1", w.Ui(() => w.Form.Text));
                Assert.Contains(AppWindow.Port, w.Ui(() => w.Get<ComboBox>("portNameComboBox").Items.Cast<object>().Select(o => o.ToString()).ToArray()));
                Assert.Equal(new[] { "9600", "8", "NONE", "1", "NONE", "100", "\\r" }, w.Ui(() => new[] { "baudRateComBox", "dataBitsComBox", "parityComBox", "stopBitsComBox", "flowCtlComBox", "timerTextBox", "enterComboBox" }.Select(n => w.Form.Controls[n].Text).ToArray()));
                Assert.True(w.Ui(() => w.Get<CheckBox>("mixSendCheckBox").Checked && !w.Get<CheckBox>("hexSendCheckBox").Checked));
                Assert.False(w.Ui(() => w.Get<Button>("comCloseButton").Enabled));
            }
        }

        //接收：打开串口，另一端发来的数据显示在接收框，R:计数；关闭后设置框恢复可用
        [Fact]
        public void OpenReceiveAndClose()
        {
            using (AppWindow w = new AppWindow())
            {
                w.Open();
                w.WritePeer("hello");
                Assert.True(AppWindow.WaitFor(() => w.Text("recTextBox") == "hello"), w.Text("recTextBox"));
                Assert.Equal("5", w.Counter("comRecCounter"));
                w.Click("comCloseButton");
                Assert.True(w.Ui(() => w.Get<ComboBox>("baudRateComBox").Enabled && w.Get<Button>("comOpenButton").Enabled && !w.Get<Button>("comCloseButton").Enabled));
            }
        }

        //帮助菜单打开帮助对话框，并可关闭
        [Fact]
        public void HelpOpensDialog()
        {
            using (AppWindow w = new AppWindow())
            {
                w.Form.BeginInvoke(new Action(() => ((MenuStrip)w.Form.Controls["menuStrip1"]).Items["helpStripMenuItem"].PerformClick()));
                Form dlg = w.FindForm("帮助");
                Assert.NotNull(dlg);
                w.Ui(() => dlg.Close());
                Assert.True(AppWindow.WaitFor(() => w.FindFormNow("帮助") == null));
            }
        }

        //退出：串口打开并收到数据后关闭窗口，Program.Main无异常地返回
        [Fact]
        public void CloseWindowStopsThreads()
        {
            using (AppWindow w = new AppWindow())
            {
                w.Open();
                w.Ui(() => w.Get<CheckBox>("timerSndCheckBox").Checked = true);
                w.WritePeer("x");
                Assert.True(AppWindow.WaitFor(() => w.Counter("comRecCounter") == "1"));
                Assert.True(w.CloseWindow(5000), "Program.Main did not return");
                Assert.Null(w.MainError);
            }
        }
    }
}
