/*
 * Drives the whole window through AppWindow, with one fresh program per test. Tests check UI state
 * on the UI thread, bytes at the peer end, and real port settings read back with stty. Actions
 * that open a dialog are posted with BeginInvoke, so the test thread stays free to find and close
 * the dialog.
 */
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
                // The port list must include the device the tests use.
                Assert.Contains(AppWindow.Port, w.Ui(() => w.Get<ComboBox>("portNameComboBox").Items.Cast<object>().Select(o => o.ToString()).ToArray()));
                // The control names and expected texts match pairwise by position.
                Assert.Equal(new[] { "9600", "8", "NONE", "1", "NONE", "100", "\\r" }, w.Ui(() => new[] { "baudRateComBox", "dataBitsComBox", "parityComBox", "stopBitsComBox", "flowCtlComBox", "timerTextBox", "enterComboBox" }.Select(n => w.Form.Controls[n].Text).ToArray()));
                Assert.True(w.Ui(() => w.Get<CheckBox>("mixSendCheckBox").Checked && !w.Get<CheckBox>("hexSendCheckBox").Checked));
                Assert.False(w.Ui(() => w.Get<Button>("comCloseButton").Enabled));
            }
        }

        //接收：打开串口，另一端发来的数据显示在接收框，R:计数
        [Fact]
        public void OpenAndReceive()
        {
            using (AppWindow w = new AppWindow())
            {
                w.Open();
                w.WritePeer("hello");
                // Five bytes from the peer show as "hello" and count 5 on R:.
                Assert.True(AppWindow.WaitFor(() => w.Text("recTextBox") == "hello"), w.Text("recTextBox"));
                Assert.Equal("5", w.Counter("comRecCounter"));
            }
        }

        //帮助菜单打开帮助对话框，并可关闭
        [Fact]
        public void HelpOpensDialog()
        {
            using (AppWindow w = new AppWindow())
            {
                // BeginInvoke returns at once, so the test can find and close the dialog even if
                // the menu handler waits on it.
                w.Form.BeginInvoke(new Action(() => ((MenuStrip)w.Form.Controls["menuStrip1"]).Items["helpStripMenuItem"].PerformClick()));
                Form dlg = w.FindForm("帮助");
                Assert.NotNull(dlg);
                w.Ui(() => dlg.Close());
                // Closing must remove the dialog from Application.OpenForms.
                Assert.True(AppWindow.WaitFor(() => w.FindFormNow("帮助") == null));
            }
        }

        //退出：串口打开并收到数据后关闭窗口，关闭时读线程正等界面更新也不卡住，Program.Main无异常地返回
        [Fact]
        public void CloseWindowStopsThreads()
        {
            using (AppWindow w = new AppWindow())
            {
                w.Open();
                // Timed send is turned on, so timed sending is also active at shutdown.
                w.Ui(() => w.Get<CheckBox>("timerSndCheckBox").Checked = true);
                w.WritePeer("x");
                Assert.True(AppWindow.WaitFor(() => w.Counter("comRecCounter") == "1"));
                // On the UI thread, the peer writes y and the UI then sleeps 300 ms, so the
                // display update for the arriving byte is waiting when Close runs.
                w.Form.BeginInvoke(new Action(() => { w.WritePeer("y"); Thread.Sleep(300); w.Form.Close(); }));
                // Main must return within 5 s, and MainError must stay null.
                Assert.True(w.CloseWindow(5000), "Program.Main did not return");
                Assert.Null(w.MainError);
            }
        }

        //HEX显示：勾选时把接收框内容转为HEX，取消时转回，R:不变
        [Fact]
        public void HexDisplayTogglesShownText()
        {
            using (AppWindow w = new AppWindow())
            {
                w.Open();
                w.WritePeer("AB\r");
                Assert.True(AppWindow.WaitFor(() => w.Counter("comRecCounter") == "3"));
                w.Ui(() => w.Get<CheckBox>("hexRecCheckBox").Checked = true);
                // Each byte shows as two uppercase hex digits and a space, e.g. "\r" as "0D ".
                Assert.Equal("41 42 0D ", w.Text("recTextBox"));
                w.WritePeer("C");
                // New bytes are appended in hex while the box is checked.
                Assert.True(AppWindow.WaitFor(() => w.Text("recTextBox") == "41 42 0D 43 "), w.Text("recTextBox"));
                w.Ui(() => w.Get<CheckBox>("hexRecCheckBox").Checked = false);
                // Unchecking parses the shown hex back to text; R: still counts 4 received bytes.
                Assert.Equal("AB\rC", w.Text("recTextBox"));
                Assert.Equal("4", w.Counter("comRecCounter"));
            }
        }

        //串口设置：波特率、停止位、校验、流控制到达串口；打开时设置框不可用，关闭后恢复
        [Fact]
        public void PortSettingsReachThePort()
        {
            string[] boxes = { "portNameComboBox", "baudRateComBox", "dataBitsComBox", "parityComBox", "stopBitsComBox", "flowCtlComBox", "comOpenButton" };
            using (AppWindow w = new AppWindow())
            {
                // The indices are combo item positions; stty below confirms they give 19200 baud,
                // two stop bits (cstopb), odd parity and RTS/CTS flow control.
                w.Ui(() => { w.Get<ComboBox>("baudRateComBox").SelectedIndex = 4; w.Get<ComboBox>("stopBitsComBox").SelectedIndex = 2; w.Get<ComboBox>("parityComBox").SelectedIndex = 1; w.Get<ComboBox>("flowCtlComBox").SelectedIndex = 2; });
                w.Open();
                AppWindow.SttyHas("19200", "cstopb", "parodd", "crtscts");
                // All settings boxes and the open button are disabled while the port is open.
                Assert.True(w.Ui(() => boxes.All(n => !w.Form.Controls[n].Enabled)));
                w.Click("comCloseButton");
                Assert.True(w.Ui(() => boxes.All(n => w.Form.Controls[n].Enabled) && !w.Get<Button>("comCloseButton").Enabled));
                w.Ui(() => w.Get<ComboBox>("flowCtlComBox").SelectedIndex = 1);
                w.Open();
                // Flow index 1 gives XON/XOFF in both directions and no RTS/CTS.
                AppWindow.SttyHas("ixon", "ixoff", "-crtscts");
            }
        }

        //自定义波特率：选Custem后键入数字，退格删去末位，超过250000时用9600
        [Fact]
        public void CustomBaudRate()
        {
            using (AppWindow w = new AppWindow())
            {
                // Index 9 is the Custem entry, which allows typing a rate.
                w.Ui(() => w.Get<ComboBox>("baudRateComBox").SelectedIndex = 9);
                w.Xdo("baudRateComBox", "type", "600");
                Assert.Equal("600", w.Text("baudRateComBox"));
                w.Open();
                AppWindow.SttyHas("600");
                w.Click("comCloseButton");
                // The port is closed first because the boxes are disabled while it is open; one
                // BackSpace turns "600" into "60".
                w.Xdo("baudRateComBox", "key", "BackSpace");
                Assert.Equal("60", w.Text("baudRateComBox"));
                // Two more backspaces empty the box; 800000 is over 250000, so the port opens at
                // 9600.
                w.Xdo("baudRateComBox", "key", "BackSpace", "BackSpace", "type", "800000");
                Assert.Equal("800000", w.Text("baudRateComBox"));
                w.Open();
                AppWindow.SttyHas("9600");
            }
        }

        //接收框作终端：键入即发送，回显，回车按回车输入的选择发送，退格发送0x08
        [Fact]
        public void TypingInReceiveBox()
        {
            using (AppWindow w = new AppWindow())
            {
                w.Open();
                w.Ui(() => w.Get<CheckBox>("echoCheckBox").Checked = true);
                // With echo on, typed characters are sent and also shown.
                w.Xdo("recTextBox", "type", "ab");
                Assert.Equal("ab", w.ReadPeer(2));
                Assert.Equal("ab", w.Text("recTextBox"));
                w.Ui(() => w.Get<CheckBox>("hexRecCheckBox").Checked = true);
                w.Xdo("recTextBox", "type", "c");
                // Hex display converts "ab" and echoes c in hex.
                Assert.Equal("61 62 63 ", w.Text("recTextBox"));
                w.Ui(() => w.Get<CheckBox>("echoCheckBox").Checked = false);
                w.Xdo("recTextBox", "type", "d");
                // With echo off, d is sent but not shown.
                Assert.Equal("cd", w.ReadPeer(2));
                Assert.Equal("61 62 63 ", w.Text("recTextBox"));
                string[] enters = { "\r", "\n", "\r\n" };
                for (int i = 0; i < enters.Length; i++)
                {
                    // Enter sends \r, \n or \r\n for the selected index 0, 1 or 2.
                    w.Ui(() => w.Get<ComboBox>("enterComboBox").SelectedIndex = i);
                    w.Xdo("recTextBox", "key", "Return");
                    Assert.Equal(enters[i], w.ReadPeer(enters[i].Length));
                }
                w.Xdo("recTextBox", "key", "BackSpace");
                Assert.Equal("\b", w.ReadPeer(1));
                // a, b, c and d, then 1+1+2 Enter bytes and one backspace, make 9.
                Assert.Equal("9", w.Counter("comSndCounter"));
            }
        }

        //清除接收、清除发送清空框和计数；单击S:或R:计数清零
        [Fact]
        public void ClearingBoxesAndCounters()
        {
            using (AppWindow w = new AppWindow())
            {
                w.Open();
                w.WritePeer("abc");
                Assert.True(AppWindow.WaitFor(() => w.Counter("comRecCounter") == "3"));
                w.Ui(() => w.Get<TextBox>("sndTextBox").Text = "xy");
                w.Click("comSendButton");
                // Clearing both boxes also resets both counters.
                w.Click("recClearButton");
                w.Click("sndClearButton");
                Assert.Equal(new[] { "", "0", "", "0" }, new[] { w.Text("recTextBox"), w.Counter("comRecCounter"), w.Text("sndTextBox"), w.Counter("comSndCounter") });
                w.WritePeer("d");
                Assert.True(AppWindow.WaitFor(() => w.Counter("comRecCounter") == "1"));
                w.Ui(() => { w.Get<TextBox>("sndTextBox").Text = "z"; w.Get<Button>("comSendButton").PerformClick(); });
                // Clicking a counter label resets it without clearing the receive box, which keeps
                // "d".
                w.Ui(() => ((StatusStrip)w.Form.Controls["statusStrip1"]).Items["comSndCounter"].PerformClick());
                w.Ui(() => ((StatusStrip)w.Form.Controls["statusStrip1"]).Items["comRecCounter"].PerformClick());
                Assert.Equal(new[] { "0", "0", "d" }, new[] { w.Counter("comSndCounter"), w.Counter("comRecCounter"), w.Text("recTextBox") });
            }
        }
    }
}
