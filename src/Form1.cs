/*
 * Sends the send box's text over the open serial port and converts the receive box between text
 * and hex. The send button, Enter in the send box and the timer's TimerComSend all call
 * comSendButton_Click. It converts the text with HexToString or MixToString, writes one byte per
 * character and adds the byte count to comSndCnt.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace myVsCom
{
    public partial class Form1
    {
        //混合转意字符串转换为字符串，如："A\x42\067\r"-->"ABC"+回车，其余的"\"照原样发送
        private string MixToString(string str)
        {
            int i;
            int escLen;
            Boolean flag;
            string escStr;
            string rtnString = "";          //返回的字符串

            // Each recognized escape is replaced and skipped whole; otherwise one character is
            // copied. The tests expect "\x41" and "\065" to give "A", while "\x4g" or a trailing
            // "\7Z" go out literally.
            for (i = 0; i < str.Length; i++)
            {
                flag = false;
                escStr = null;
                escLen = 2;
                if ((str[i] == '\\') && (i + 1 < str.Length))
                {
                    switch (str[i + 1])
                    {
                        case 'r':
                            escStr = "\r";
                            break;
                        case 'n':
                            escStr = "\n";
                            break;
                        case '\\':
                            escStr = "\\";
                            break;
                        case 'x':
                            escLen = 4;
                            // All four characters must fit in the string with no space among the
                            // two digits; otherwise escStr stays null and the backslash is copied.
                            if ((i + escLen <= str.Length) && (str.IndexOf(' ', i + 2, 2) < 0))
                            {
                                escStr = HexToString(str.Substring(i + 2, 2), ref flag);
                            }
                            break;
                        default:
                            escLen = 4;
                            if ((i + escLen <= str.Length) && (str.IndexOf(' ', i + 1, 3) < 0))
                            {
                                escStr = DecToString(str.Substring(i + 1, 3), ref flag);
                            }
                            break;
                    }
                }
                // On null, or on a flag set by a helper, only the backslash is copied; the
                // characters after it are read again as plain input.
                if ((escStr != null) && (flag == false))
                {
                    rtnString += escStr;
                    // Minus one because the loop adds one: "\x41" at i = 0 resumes at i = 4.
                    i += escLen - 1;
                }
                else
                {
                    rtnString += str.Substring(i, 1);
                }
            }
            return rtnString;
        }

        //发送按钮事件，HEX输入非法时停止定时发送并提示
        private void comSendButton_Click(object sender, EventArgs e)
        {
            // Only HexToString sets flag, so mixed mode never reports an error.
            Boolean flag = false;
            String sndStr;
            byte[] sndBytes;

            if (serialPort.IsOpen)
            {
                if (hexSendCheckBox.Checked)
                {
                    sndStr = HexToString(sndTextBox.Text, ref flag);
                }
                else
                {
                    sndStr = MixToString(sndTextBox.Text);
                }
                if (flag)
                {
                    // The timer box is unchecked before the modal box, so TimerComSend stops
                    // sending and a bad entry is reported once.
                    timerSndCheckBox.Checked = false;
                    MessageBox.Show(this, "输入了非法字符", "输入错误", MessageBoxButtons.OK);
                }
                else
                {
                    sndBytes = Encoding.GetEncoding(28591).GetBytes(sndStr);     //0-255的字符各发送为一个字节
                    try
                    {
                        serialPort.Write(sndBytes, 0, sndBytes.Length);
                        comSndCnt += sndBytes.Length;
                        comSndCounter.Text = Convert.ToString(comSndCnt);
                    }
                    catch (TimeoutException)
                    {
                    }
                }
            }
        }

        //发送框回车发送
        private void sndTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Carriage return; setting Handled keeps it out of the text box.
            if (e.KeyChar == 13)
            {
                e.Handled = true;
                comSendButton_Click(sender, e);
            }
        }

        //定时发送，由定时发送线程调用
        public void TimerComSend()
        {
            if (timerSndCheckBox.Checked)
            {
                comSendButton_Click(this, EventArgs.Empty);
            }
        }

        //HEX显示选择框事件，转换接收框中已显示的内容
        private void hexRecCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Boolean flag = false;

            // Converts the text already shown, e.g. "AB\r" to "41 42 0D " per the tests.
            if (hexRecCheckBox.Checked)
            {
                recTextBox.Text = StringToHex(recTextBox.Text);
            }
            else
            {
                recTextBox.Text = HexToString(recTextBox.Text, ref flag);
            }
        }
    }
}
