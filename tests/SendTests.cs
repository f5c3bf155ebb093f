/*
 * Checks the send path end to end. Each test starts a fresh app window and sets the send box or
 * options. It then sends and compares the bytes read at the peer and the S: counter.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace myVsCom.Tests
{
    public class SendTests
    {
        //混合转意发送：各转意字符得到确切的字节，S:计数
        [Fact]
        public void MixSendEscapes()
        {
            using (AppWindow w = new AppWindow())
            {
                w.Open();
                // Verbatim text: A, \r, \n, \\ (one backslash), then \x41 and \065 (A each); \x4g
                // and the short \7Z at the end stay literal. That gives 1+1+1+1+1+4+1+3 = 13
                // bytes.
                w.Ui(() => w.Get<TextBox>("sndTextBox").Text = @"A\r\n\\\x41\x4g\065\7Z");
                w.Click("comSendButton");
                Assert.Equal("A\r\n\\A\\x4gA\\7Z", w.ReadPeer(13));
                Assert.Equal("13", w.Counter("comSndCounter"));
            }
        }

        //HEX发送：0x80以上的字节原样到达
        [Fact]
        public void HexSendHighBytes()
        {
            using (AppWindow w = new AppWindow())
            {
                w.Open();
                // Clicking hex mode empties the send box (see SwitchingModesKeepsEachText), so the
                // text is set afterwards.
                w.Xdo("hexSendCheckBox", "click", "1");
                w.Ui(() => w.Get<TextBox>("sndTextBox").Text = "31 ff 80");
                w.Click("comSendButton");
                // Hex 31, ff, 80 become the chars '1', 0xFF and 0x80; Latin-1 keeps each as one
                // byte.
                Assert.Equal("1\xff\x80", w.ReadPeer(3));
                Assert.Equal("3", w.Counter("comSndCounter"));
            }
        }

        //非法HEX：提示输入错误，不发送；定时发送时取消定时，只提示一次
        [Fact]
        public void IllegalHexShowsMessageAndSendsNothing()
        {
            using (AppWindow w = new AppWindow())
            {
                w.Open();
                w.Xdo("hexSendCheckBox", "click", "1");
                w.Ui(() => w.Get<TextBox>("sndTextBox").Text = "31 zz");
                // Posted with BeginInvoke because the error box is modal and Invoke would not
                // return until it closed.
                w.Form.BeginInvoke(new Action(() => w.Get<Button>("comSendButton").PerformClick()));
                Form msg = w.FindForm("输入错误");
                Assert.NotNull(msg);
                w.Ui(() => msg.Close());
                // Turning on timed send hits the same bad hex. After 500 ms there must still be
                // only one box and the timer box must be unchecked, showing that the send
                // unchecked it.
                w.Ui(() => w.Get<CheckBox>("timerSndCheckBox").Checked = true);
                msg = w.FindForm("输入错误");
                Assert.NotNull(msg);
                System.Threading.Thread.Sleep(500);
                Assert.Equal(1, w.Ui(() => Application.OpenForms.Cast<Form>().Count(f => f.Text == "输入错误")));
                Assert.False(w.Ui(() => w.Get<CheckBox>("timerSndCheckBox").Checked));
                w.Ui(() => msg.Close());
                // Neither attempt wrote anything, so the peer sees no byte within 300 ms and S:
                // stays 0.
                Assert.Equal("", w.ReadPeer(1, 300));
                Assert.Equal("0", w.Counter("comSndCounter"));
            }
        }

        //发送框中按回车发送，回车不进入发送框
        [Fact]
        public void EnterInSendBoxSends()
        {
            using (AppWindow w = new AppWindow())
            {
                w.Open();
                w.Xdo("sndTextBox", "type", "hi");
                w.Xdo("sndTextBox", "key", "Return");
                Assert.Equal("hi", w.ReadPeer(2));
                // The Enter was handled, so it is neither in the box nor sent.
                Assert.Equal("hi", w.Text("sndTextBox"));
            }
        }

        //定时发送：按间隔重复发送，取消后停止；间隔非数字时提示输入错误
        [Fact]
        public void TimedSend()
        {
            using (AppWindow w = new AppWindow())
            {
                w.Open();
                w.Ui(() => { w.Get<TextBox>("sndTextBox").Text = "t"; w.Get<TextBox>("timerTextBox").Text = "50"; w.Get<CheckBox>("timerSndCheckBox").Checked = true; });
                // At 50 ms, four repeats should arrive well within 2 s.
                Assert.Equal("tttt", w.ReadPeer(4, 2000));
                w.Ui(() => w.Get<CheckBox>("timerSndCheckBox").Checked = false);
                // Drains bytes sent before the uncheck took effect, then expects silence.
                w.ReadPeer(100, 300);
                Assert.Equal("", w.ReadPeer(1, 300));

                w.Ui(() => w.Get<TextBox>("timerTextBox").Text = "5a");
                // A non-numeric interval brings up the modal error box, hence BeginInvoke.
                w.Form.BeginInvoke(new Action(() => w.Get<CheckBox>("timerSndCheckBox").Checked = true));
                Form msg = w.FindForm("输入错误");
                Assert.NotNull(msg);
                w.Ui(() => msg.Close());
            }
        }

        //切换HEX发送与混合转意发送，各自保留自己的内容
        [Fact]
        public void SwitchingModesKeepsEachText()
        {
            using (AppWindow w = new AppWindow())
            {
                // The port stays closed; only the text kept for each mode is tested.
                w.Ui(() => w.Get<TextBox>("sndTextBox").Text = "abc");
                w.Xdo("hexSendCheckBox", "click", "1");
                Assert.Equal("", w.Text("sndTextBox"));
                w.Ui(() => w.Get<TextBox>("sndTextBox").Text = "31");
                w.Xdo("mixSendCheckBox", "click", "1");
                Assert.Equal("abc", w.Text("sndTextBox"));
                Assert.False(w.Ui(() => w.Get<CheckBox>("hexSendCheckBox").Checked));
                w.Xdo("hexSendCheckBox", "click", "1");
                Assert.Equal("31", w.Text("sndTextBox"));
            }
        }
    }
}
