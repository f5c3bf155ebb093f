using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;

namespace myVsCom
{
    public partial class Form1 : Form
    {
        private System.IO.Ports.SerialPort serialPort;
        private Thread comReadThread;
        private Thread timerSendThread;
        private int comReadThreadSlpTime;                                       //串口读线程延时，增强稳定性
        private int timerSendThreadSlpTime;                                     //定时发送线程延时，增强稳定性
        private bool comRdThreadFlag;                                           //串口接收线程标志位
        private bool timerSndThreadFlag;                                        //定时发送线程标志位

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel comSndCounter;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.TextBox recTextBox;
        private System.Windows.Forms.ComboBox enterComboBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem helpStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel comRecCounter;
        private System.ComponentModel.IContainer components;

        private Label label1;
        private CheckBox hexRecCheckBox;
        private CheckBox echoCheckBox;
        private Button recClearButton;
        private Label label2;
        private CheckBox hexSendCheckBox;
        private CheckBox mixSendCheckBox;
        private Button sndClearButton;
        private LinkLabel feedback;
        private TextBox sndTextBox;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private ComboBox portNameComboBox;
        private ComboBox baudRateComBox;
        private ComboBox dataBitsComBox;
        private ComboBox parityComBox;
        private ComboBox stopBitsComBox;
        private ComboBox flowCtlComBox;
        private Button comSendButton;
        private CheckBox timerSndCheckBox;
        private TextBox timerTextBox;
        private Label label9;
        private Button comOpenButton;
        private Button comCloseButton;

        private String recBuff;
        private String hexSndBuff;
        private String mixSndBuff;
        private String customBaudRate;                    
        int comRcvCnt, comSndCnt;

        public Form1()
        {
            bool initialized = false;
            try
            {
                InitializeComponent();  //调用初始化  
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
        }

        //资源释放
        private void ReleaseResources()
        {
            serialPort.Close();
            comRdThreadFlag = false;
            while (comReadThread.IsAlive){}

            if (timerSndCheckBox.Checked){timerSndCheckBox.Checked = false;}
            timerSndThreadFlag = false;
            while (timerSendThread.IsAlive){}

            if (components != null){ components.Dispose();}
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        //字符串转换为ASCII码字符串，如："123"-->"31 32 33 "
        private string StringToHex(string str)
        {
            int i;
            char[] strtmp = str.ToCharArray();
            string hexstr = "";             //返回的字符串
            for (i = 0; i < strtmp.Length; i++)
            {
                int iValue = Convert.ToInt32(strtmp[i]);
                hexstr = hexstr + String.Format("{0:X2}", iValue) + " ";
            }
            return hexstr;
        }

        //ASCII码字符串转换为字符串，如："31 32 33"-->"123"
        private string HexToString(string str, ref Boolean flag)
        {
            int i;
            int Tmp;
            string hexstr = "";             //中间过程字符串
            string tmpStr = "", rflt;       //返回的字符串

            //先检测非法字符
            for (i = 0; i < str.Length; i++)
            {
                Tmp = str[i];
                if (Tmp == 32)
                { }
                else if ((Tmp >= 48) && (Tmp <= 57))
                { }
                else if ((Tmp >= 65) && (Tmp <= 70))
                { }
                else if ((Tmp >= 97) && (Tmp <= 102))
                { }
                else { flag = true; }
            }

            if (flag == false)
            {
                for (i = 0; i < str.Length; i++)
                {
                    if (str.Substring(i, 1) != " ")
                    {
                        hexstr += str.Substring(i, 1);
                    }
                }
                for (i = 0; i < hexstr.Length; i = i + 2)
                {
                    if (((hexstr.Length - i) == 1))
                    {
                        Tmp = Convert.ToInt32(hexstr.Substring(i, 1), 16);
                    }
                    else
                    {
                        Tmp = Convert.ToInt32(hexstr.Substring(i, 2), 16);
                    }
                    tmpStr += (char)Tmp;
                }
                rflt = tmpStr;
            }
            else
            {
                rflt = "";
            }
            return rflt;
        }

        //字符串转换为整型数据，如："123"-->123
        private int StringToDec(string str)
        {
            int i;
            int Tag, rtnDec;
            Boolean rflag = false;             //为真表示有非法字符

            for (i = 0; i < str.Length; i++)
            {
                Tag = str[i];
                if ((Tag >= 48) && (Tag <= 57))
                { }
                else
                {
                    rflag = true;
                }
            }
            if (rflag == false)
            {
                if (str.Length > 0)
                {
                    Int32.TryParse(str, out rtnDec);        //超出int范围时为0
                }
                else
                {
                    rtnDec = 0;
                }
            }
            else
            {
                rtnDec = 0;
            }
            return rtnDec;
        }

        //ASCII码字符串转换为字符串，如："123 "-->"{"
        private string DecToString(string str, ref Boolean flag)
        {
            int i;
            int Tmp;
            string tmpstr = "";             //中间过程字符串
            string rtnString = "";          //返回的字符串

            //先检测非法字符
            for (i = 0; i < str.Length; i++)
            {
                Tmp = str[i];
                if (Tmp == 32)
                { }
                else if ((Tmp >= 48) && (Tmp <= 57))
                { }
                else { flag = true; }
            }

            if (flag == false)
            {
                for (i = 0; i < str.Length; i++)
                {
                    if (str.Substring(i, 1) != " ")
                    {
                        tmpstr += str.Substring(i, 1);
                    }
                }
                for (i = 0; i < tmpstr.Length; i = i+3)
                {
                    Tmp = Convert.ToInt32(tmpstr.Substring(i, 3), 10);
                    rtnString += (char)Tmp;
                }
                return rtnString;
            }
            else
            {
                return "";
            }
        }
        //正确地更新UI界面
        public delegate void InvokeDelegate();

        //更新接收文本框内容
        public void ComReadDelegate()
        {
            if (hexRecCheckBox.Checked)
            {
                recTextBox.AppendText(StringToHex(recBuff));
            }
            else
            {
                recTextBox.AppendText(recBuff);
            }
            comRcvCnt += recBuff.Length;
            comRecCounter.Text = Convert.ToString(comRcvCnt);
            recBuff = "";                   //收到数据之后清空recBuff数组，否则数据会不停的累加
        }

        //串口读数据线程
        public void Read()
        {
            byte[] dataRead;
            int bytesRead;
            IAsyncResult ir = null;
            while (comRdThreadFlag)
            {
                try
                {
                    if (serialPort.IsOpen)
                    {
                        dataRead = new byte[serialPort.ReadBufferSize];                     //创建接收数据缓冲区
                        bytesRead = serialPort.Read(dataRead, 0, serialPort.ReadBufferSize);//读取数据
                        if (bytesRead > 0)                                                  //判断收到数据
                        {
                            for (int i = 0; i < bytesRead; i++)
                            {
                                recBuff += (char)dataRead[i];
                            }
                            ir = recTextBox.BeginInvoke(new InvokeDelegate(ComReadDelegate));//启动读线程正确显示数据
                            while (comRdThreadFlag && !ir.AsyncWaitHandle.WaitOne(comReadThreadSlpTime)){}  //主线程等待控件更新，关闭窗口时不再等待
                        }
                    }
                }
                catch (Exception) 
                { 
                    
                }
                Thread.Sleep(comReadThreadSlpTime);//延时以降低CPU占用率
            }
        }

        //定时发送线程
        public void TimerSend()
        {
            while (timerSndThreadFlag)
            {
                if (serialPort.IsOpen && timerSndCheckBox.Checked)
                {
                    this.BeginInvoke(new InvokeDelegate(TimerComSend));
                }
                Thread.Sleep(timerSendThreadSlpTime);
            }
        }

        //设置串口读线程的句柄，方便Form1_FormClosed的时候强制关闭该线程
        public void setComReadThread(Thread threadhandler)
        {
            this.comReadThread = threadhandler;
        }

        //设置发送线程的句柄，方便Form1_FormClosed的时候强制关闭该线程
        public void setTimerSendThread(Thread threadhandler)
        {
            this.timerSendThread = threadhandler;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.hexRecCheckBox = new System.Windows.Forms.CheckBox();
            this.echoCheckBox = new System.Windows.Forms.CheckBox();
            this.recClearButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.hexSendCheckBox = new System.Windows.Forms.CheckBox();
            this.mixSendCheckBox = new System.Windows.Forms.CheckBox();
            this.sndClearButton = new System.Windows.Forms.Button();
            this.feedback = new System.Windows.Forms.LinkLabel();
            this.sndTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.portNameComboBox = new System.Windows.Forms.ComboBox();
            this.baudRateComBox = new System.Windows.Forms.ComboBox();
            this.dataBitsComBox = new System.Windows.Forms.ComboBox();
            this.parityComBox = new System.Windows.Forms.ComboBox();
            this.stopBitsComBox = new System.Windows.Forms.ComboBox();
            this.flowCtlComBox = new System.Windows.Forms.ComboBox();
            this.comSendButton = new System.Windows.Forms.Button();
            this.timerSndCheckBox = new System.Windows.Forms.CheckBox();
            this.timerTextBox = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.comOpenButton = new System.Windows.Forms.Button();
            this.comCloseButton = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.comSndCounter = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.comRecCounter = new System.Windows.Forms.ToolStripStatusLabel();
            this.recTextBox = new System.Windows.Forms.TextBox();
            this.enterComboBox = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.helpStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "串口接收：";
            // 
            // hexRecCheckBox
            // 
            this.hexRecCheckBox.AutoSize = true;
            this.hexRecCheckBox.Location = new System.Drawing.Point(67, 28);
            this.hexRecCheckBox.Name = "hexRecCheckBox";
            this.hexRecCheckBox.Size = new System.Drawing.Size(66, 16);
            this.hexRecCheckBox.TabIndex = 3;
            this.hexRecCheckBox.Text = "HEX显示";
            this.hexRecCheckBox.UseVisualStyleBackColor = true;
            this.hexRecCheckBox.CheckedChanged += new System.EventHandler(this.hexRecCheckBox_CheckedChanged);
            // 
            // echoCheckBox
            // 
            this.echoCheckBox.AutoSize = true;
            this.echoCheckBox.Location = new System.Drawing.Point(128, 28);
            this.echoCheckBox.Name = "echoCheckBox";
            this.echoCheckBox.Size = new System.Drawing.Size(48, 16);
            this.echoCheckBox.TabIndex = 4;
            this.echoCheckBox.Text = "回显";
            this.echoCheckBox.UseVisualStyleBackColor = true;
            // 
            // recClearButton
            // 
            this.recClearButton.Location = new System.Drawing.Point(286, 24);
            this.recClearButton.Name = "recClearButton";
            this.recClearButton.Size = new System.Drawing.Size(75, 23);
            this.recClearButton.TabIndex = 5;
            this.recClearButton.Text = "清除接收";
            this.recClearButton.UseVisualStyleBackColor = true;
            this.recClearButton.Click += new System.EventHandler(this.recClearButton_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 245);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "串口接收：";
            // 
            // hexSendCheckBox
            // 
            this.hexSendCheckBox.AutoSize = true;
            this.hexSendCheckBox.Location = new System.Drawing.Point(81, 244);
            this.hexSendCheckBox.Name = "hexSendCheckBox";
            this.hexSendCheckBox.Size = new System.Drawing.Size(66, 16);
            this.hexSendCheckBox.TabIndex = 7;
            this.hexSendCheckBox.Text = "HEX发送";
            this.hexSendCheckBox.UseVisualStyleBackColor = true;
            this.hexSendCheckBox.Click += new System.EventHandler(this.hexSendCheckBox_Click);
            // 
            // mixSendCheckBox
            // 
            this.mixSendCheckBox.AutoSize = true;
            this.mixSendCheckBox.Location = new System.Drawing.Point(154, 244);
            this.mixSendCheckBox.Name = "mixSendCheckBox";
            this.mixSendCheckBox.Size = new System.Drawing.Size(96, 16);
            this.mixSendCheckBox.TabIndex = 8;
            this.mixSendCheckBox.Text = "混合转意发送";
            this.mixSendCheckBox.UseVisualStyleBackColor = true;
            this.mixSendCheckBox.Click += new System.EventHandler(this.mixSendCheckBox_Click);
            // 
            // sndClearButton
            // 
            this.sndClearButton.Location = new System.Drawing.Point(286, 239);
            this.sndClearButton.Name = "sndClearButton";
            this.sndClearButton.Size = new System.Drawing.Size(75, 23);
            this.sndClearButton.TabIndex = 9;
            this.sndClearButton.Text = "清除发送";
            this.sndClearButton.UseVisualStyleBackColor = true;
            this.sndClearButton.Click += new System.EventHandler(this.sndClearButton_Click);
            // 
            // feedback
            // 
            this.feedback.AutoSize = true;
            this.feedback.Location = new System.Drawing.Point(448, 272);
            this.feedback.Name = "feedback";
            this.feedback.Size = new System.Drawing.Size(53, 12);
            this.feedback.TabIndex = 10;
            this.feedback.TabStop = true;
            this.feedback.Text = "问题反馈";
            this.feedback.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.feedback_LinkClicked);
            // 
            // sndTextBox
            // 
            this.sndTextBox.Location = new System.Drawing.Point(14, 262);
            this.sndTextBox.Name = "sndTextBox";
            this.sndTextBox.Size = new System.Drawing.Size(347, 21);
            this.sndTextBox.TabIndex = 11;
            this.sndTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.sndTextBox_KeyPress);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(382, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 12;
            this.label3.Text = "串口号";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(382, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 13;
            this.label4.Text = "波特率";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(382, 73);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 14;
            this.label5.Text = "数据位";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(382, 94);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 12);
            this.label6.TabIndex = 15;
            this.label6.Text = "校验位";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(382, 115);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 12);
            this.label7.TabIndex = 16;
            this.label7.Text = "停止位";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(382, 136);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 12);
            this.label8.TabIndex = 17;
            this.label8.Text = "流控制";
            // 
            // portNameComboBox
            // 
            this.portNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.portNameComboBox.FormattingEnabled = true;
            this.portNameComboBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.portNameComboBox.Location = new System.Drawing.Point(429, 27);
            this.portNameComboBox.Name = "portNameComboBox";
            this.portNameComboBox.Size = new System.Drawing.Size(75, 20);
            this.portNameComboBox.TabIndex = 18;
            // 
            // baudRateComBox
            // 
            this.baudRateComBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baudRateComBox.FormattingEnabled = true;
            this.baudRateComBox.Items.AddRange(new object[] {
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "56000",
            "57600",
            "115200",
            "Custem"});
            this.baudRateComBox.Location = new System.Drawing.Point(429, 48);
            this.baudRateComBox.Name = "baudRateComBox";
            this.baudRateComBox.Size = new System.Drawing.Size(75, 20);
            this.baudRateComBox.TabIndex = 19;
            this.baudRateComBox.SelectedIndexChanged += new System.EventHandler(this.baudRateComBox_SelectedIndexChanged);
            this.baudRateComBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.baudRateComBox_KeyPress);
            // 
            // dataBitsComBox
            // 
            this.dataBitsComBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dataBitsComBox.FormattingEnabled = true;
            this.dataBitsComBox.Items.AddRange(new object[] {
            "8",
            "7",
            "6",
            "5"});
            this.dataBitsComBox.Location = new System.Drawing.Point(429, 69);
            this.dataBitsComBox.Name = "dataBitsComBox";
            this.dataBitsComBox.Size = new System.Drawing.Size(75, 20);
            this.dataBitsComBox.TabIndex = 20;
            // 
            // parityComBox
            // 
            this.parityComBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.parityComBox.FormattingEnabled = true;
            this.parityComBox.Items.AddRange(new object[] {
            "NONE",
            "Odd",
            "Even",
            "Mark",
            "Space"});
            this.parityComBox.Location = new System.Drawing.Point(429, 90);
            this.parityComBox.Name = "parityComBox";
            this.parityComBox.Size = new System.Drawing.Size(75, 20);
            this.parityComBox.TabIndex = 21;
            // 
            // stopBitsComBox
            // 
            this.stopBitsComBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stopBitsComBox.FormattingEnabled = true;
            this.stopBitsComBox.Items.AddRange(new object[] {
            "1",
            "1.5",
            "2"});
            this.stopBitsComBox.Location = new System.Drawing.Point(429, 111);
            this.stopBitsComBox.Name = "stopBitsComBox";
            this.stopBitsComBox.Size = new System.Drawing.Size(75, 20);
            this.stopBitsComBox.TabIndex = 22;
            // 
            // flowCtlComBox
            // 
            this.flowCtlComBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.flowCtlComBox.FormattingEnabled = true;
            this.flowCtlComBox.Items.AddRange(new object[] {
            "NONE",
            "XON/XOFF",
            "CTS/RTS"});
            this.flowCtlComBox.Location = new System.Drawing.Point(429, 132);
            this.flowCtlComBox.Name = "flowCtlComBox";
            this.flowCtlComBox.Size = new System.Drawing.Size(75, 20);
            this.flowCtlComBox.TabIndex = 23;
            // 
            // comSendButton
            // 
            this.comSendButton.Location = new System.Drawing.Point(368, 260);
            this.comSendButton.Name = "comSendButton";
            this.comSendButton.Size = new System.Drawing.Size(75, 23);
            this.comSendButton.TabIndex = 24;
            this.comSendButton.Text = "发送";
            this.comSendButton.UseVisualStyleBackColor = true;
            this.comSendButton.Click += new System.EventHandler(this.comSendButton_Click);
            // 
            // timerSndCheckBox
            // 
            this.timerSndCheckBox.AutoSize = true;
            this.timerSndCheckBox.Location = new System.Drawing.Point(368, 239);
            this.timerSndCheckBox.Name = "timerSndCheckBox";
            this.timerSndCheckBox.Size = new System.Drawing.Size(72, 16);
            this.timerSndCheckBox.TabIndex = 25;
            this.timerSndCheckBox.Text = "定时发送";
            this.timerSndCheckBox.UseVisualStyleBackColor = true;
            this.timerSndCheckBox.CheckedChanged += new System.EventHandler(this.timerSndCheckBox_CheckedChanged);
            // 
            // timerTextBox
            // 
            this.timerTextBox.Location = new System.Drawing.Point(438, 237);
            this.timerTextBox.Name = "timerTextBox";
            this.timerTextBox.Size = new System.Drawing.Size(43, 21);
            this.timerTextBox.TabIndex = 26;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(487, 240);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(17, 12);
            this.label9.TabIndex = 27;
            this.label9.Text = "ms";
            // 
            // comOpenButton
            // 
            this.comOpenButton.Location = new System.Drawing.Point(384, 155);
            this.comOpenButton.Name = "comOpenButton";
            this.comOpenButton.Size = new System.Drawing.Size(59, 23);
            this.comOpenButton.TabIndex = 28;
            this.comOpenButton.Text = "打开";
            this.comOpenButton.UseVisualStyleBackColor = true;
            this.comOpenButton.Click += new System.EventHandler(this.comOpenButton_Click);
            // 
            // comCloseButton
            // 
            this.comCloseButton.Location = new System.Drawing.Point(445, 155);
            this.comCloseButton.Name = "comCloseButton";
            this.comCloseButton.Size = new System.Drawing.Size(59, 23);
            this.comCloseButton.TabIndex = 29;
            this.comCloseButton.Text = "关闭";
            this.comCloseButton.UseVisualStyleBackColor = true;
            this.comCloseButton.Click += new System.EventHandler(this.comCloseButton_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.comSndCounter,
            this.toolStripStatusLabel2,
            this.comRecCounter});
            this.statusStrip1.Location = new System.Drawing.Point(0, 289);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(516, 22);
            this.statusStrip1.TabIndex = 30;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(18, 17);
            this.toolStripStatusLabel1.Text = "S:";
            // 
            // comSndCounter
            // 
            this.comSndCounter.Name = "comSndCounter";
            this.comSndCounter.Size = new System.Drawing.Size(232, 17);
            this.comSndCounter.Spring = true;
            this.comSndCounter.Text = "0";
            this.comSndCounter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.comSndCounter.Click += new System.EventHandler(this.comSndCounter_Click);
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(19, 17);
            this.toolStripStatusLabel2.Text = "R:";
            // 
            // comRecCounter
            // 
            this.comRecCounter.Name = "comRecCounter";
            this.comRecCounter.Size = new System.Drawing.Size(232, 17);
            this.comRecCounter.Spring = true;
            this.comRecCounter.Text = "0";
            this.comRecCounter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.comRecCounter.Click += new System.EventHandler(this.comRecCounter_Click);
            // 
            // recTextBox
            // 
            this.recTextBox.Location = new System.Drawing.Point(11, 47);
            this.recTextBox.Multiline = true;
            this.recTextBox.Name = "recTextBox";
            this.recTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.recTextBox.Size = new System.Drawing.Size(349, 191);
            this.recTextBox.TabIndex = 31;
            this.recTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.recTextBox_KeyDown);
            this.recTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.recTextBox_KeyPress);
            // 
            // enterComboBox
            // 
            this.enterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.enterComboBox.FormattingEnabled = true;
            this.enterComboBox.Items.AddRange(new object[] {
            "\\r",
            "\\n",
            "\\r\\n"});
            this.enterComboBox.Location = new System.Drawing.Point(237, 25);
            this.enterComboBox.Name = "enterComboBox";
            this.enterComboBox.Size = new System.Drawing.Size(48, 20);
            this.enterComboBox.TabIndex = 32;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(184, 29);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 12);
            this.label10.TabIndex = 33;
            this.label10.Text = "回车输入";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(516, 25);
            this.menuStrip1.TabIndex = 34;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // helpStripMenuItem
            // 
            this.helpStripMenuItem.Name = "helpStripMenuItem";
            this.helpStripMenuItem.Size = new System.Drawing.Size(44, 21);
            this.helpStripMenuItem.Text = "帮助";
            this.helpStripMenuItem.Click += new System.EventHandler(this.helpStripMenuItem_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(516, 311);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.enterComboBox);
            this.Controls.Add(this.recTextBox);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.comCloseButton);
            this.Controls.Add(this.comOpenButton);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.timerTextBox);
            this.Controls.Add(this.timerSndCheckBox);
            this.Controls.Add(this.comSendButton);
            this.Controls.Add(this.flowCtlComBox);
            this.Controls.Add(this.stopBitsComBox);
            this.Controls.Add(this.parityComBox);
            this.Controls.Add(this.dataBitsComBox);
            this.Controls.Add(this.baudRateComBox);
            this.Controls.Add(this.portNameComboBox);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.sndTextBox);
            this.Controls.Add(this.feedback);
            this.Controls.Add(this.sndClearButton);
            this.Controls.Add(this.mixSendCheckBox);
            this.Controls.Add(this.hexSendCheckBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.recClearButton);
            this.Controls.Add(this.echoCheckBox);
            this.Controls.Add(this.hexRecCheckBox);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(532, 350);
            this.MinimumSize = new System.Drawing.Size(532, 350);
            this.Name = "Form1";
            this.Text = "串口调试助手v1.0.0.1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void baudRateComBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        //Form加载之前的初始化工作
        private void Form1_Load(object sender, EventArgs e)
        {
            portNameComboBox.Items.AddRange(SerialPort.GetPortNames());
            if (portNameComboBox.Items.Count != 0)
            {
                portNameComboBox.SelectedIndex = 0;
            }
            baudRateComBox.SelectedIndex = 3;
            dataBitsComBox.SelectedIndex = 0;
            stopBitsComBox.SelectedIndex = 0;
            parityComBox.SelectedIndex = 0;
            flowCtlComBox.SelectedIndex = 0;

            portNameComboBox.Enabled = true;
            baudRateComBox.Enabled = true;
            dataBitsComBox.Enabled = true;
            stopBitsComBox.Enabled = true;
            parityComBox.Enabled = true;
            flowCtlComBox.Enabled = true;

            comOpenButton.Enabled = true;
            comCloseButton.Enabled = false;

            //初始化线程参数
            comReadThreadSlpTime = 10;                  //10ms
            timerSendThreadSlpTime = 100;               //定时发送线程睡眠时间初始为100ms
            comRdThreadFlag = true;                     //串口读线程正常开启时为true
            timerSndThreadFlag = true;                  //定时发送线程正常开启时为true

            mixSendCheckBox.Checked = true;             //初始化默认发送类型：混合转义发送
            serialPort.ReadTimeout = 100;//100ms
            serialPort.WriteTimeout = 100;//100ms
            timerTextBox.Text = "100";

            comSndCnt = 0;
            comRcvCnt = 0;

            enterComboBox.SelectedIndex = 0;
            customBaudRate = "";
        }

        //打开串口按钮
        private void comOpenButton_Click(object sender, EventArgs e)
        { 
            if (portNameComboBox.Items.Count != 0)
            {
                serialPort.PortName = portNameComboBox.Text;
            }

            switch (baudRateComBox.SelectedIndex)
            {
                case 0:
                    serialPort.BaudRate = 1200;
                    break;
                case 1:
                    serialPort.BaudRate = 2400;
                    break;
                case 2:
                    serialPort.BaudRate = 4800;
                    break;
                case 3:
                    serialPort.BaudRate = 9600;
                    break;
                case 4:
                    serialPort.BaudRate = 19200;
                    break;
                case 5:
                    serialPort.BaudRate = 38400;
                    break;
                case 6:
                    serialPort.BaudRate = 56000;
                    break;
                case 7:
                    serialPort.BaudRate = 57600;
                    break;
                case 8:
                    serialPort.BaudRate = 115200;
                    break;
                case 9:
                    
                    int baudRate = StringToDec(baudRateComBox.Items[9].ToString());         //获取自定义波特率
                    if (baudRate > 0 && baudRate <= 250000)                                 //设置合理的波特率
                    {
                        serialPort.BaudRate = baudRate;
                    }
                    else
                    {
                        serialPort.BaudRate = 9600;
                    }
                    break;
                default:
                    serialPort.BaudRate = 9600;
                    break;
            }
            switch (dataBitsComBox.SelectedIndex)
            {
                case 0:
                    serialPort.DataBits = 8;
                    break;
                case 1:
                    serialPort.DataBits = 7;
                    break;
                case 2:
                    serialPort.DataBits = 6;
                    break;
                case 3:
                    serialPort.DataBits = 5;
                    break;
                default:
                    serialPort.DataBits = 8;
                    break;
            }
            switch (stopBitsComBox.SelectedIndex)
            {
                case 0:
                    serialPort.StopBits = StopBits.One;
                    break;
                case 1:
                    serialPort.StopBits = StopBits.OnePointFive;
                    break;
                case 2:
                    serialPort.StopBits = StopBits.Two;
                    break;
                default:
                    serialPort.StopBits = StopBits.One;
                    break;
            }
            switch (parityComBox.SelectedIndex)
            {
                case 0:
                    serialPort.Parity = Parity.None;
                    break;
                case 1:
                    serialPort.Parity = Parity.Odd;
                    break;
                case 2:
                    serialPort.Parity = Parity.Even;
                    break;
                case 3:
                    serialPort.Parity = Parity.Mark;
                    break;
                case 4:
                    serialPort.Parity = Parity.Space;
                    break;
                default:
                    serialPort.Parity = Parity.None;
                    break;
            }
            switch (flowCtlComBox.SelectedIndex)
            {
                case 0:
                    serialPort.Handshake = Handshake.None;
                    break;
                case 1:
                    serialPort.Handshake = Handshake.XOnXOff;
                    break;
                case 2:
                    serialPort.Handshake = Handshake.RequestToSend;
                    break;
                default:
                    serialPort.Handshake = Handshake.None;
                    break;
            }
            try
            {
                if (portNameComboBox.Items.Count != 0)
                {
                    serialPort.Open();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "串口打开失败", MessageBoxButtons.OK);
            }
            //如果串口正常开启，则开启串口读写子线程
            if (serialPort.IsOpen)
            {
                portNameComboBox.Enabled = false;
                baudRateComBox.Enabled = false;
                dataBitsComBox.Enabled = false;
                stopBitsComBox.Enabled = false;
                parityComBox.Enabled = false;
                flowCtlComBox.Enabled = false;

                comOpenButton.Enabled = false;
                comCloseButton.Enabled = true;
                //开启串口读写子线程
                if (!comReadThread.IsAlive)
                {
                    comReadThread.Start();
                }
            }
        }

        //关闭串口按钮
        private void comCloseButton_Click(object sender, EventArgs e)
        {
            if (serialPort.IsOpen)
            {
                portNameComboBox.Enabled = true;
                baudRateComBox.Enabled = true;
                dataBitsComBox.Enabled = true;
                stopBitsComBox.Enabled = true;
                parityComBox.Enabled = true;
                flowCtlComBox.Enabled = true;

                comOpenButton.Enabled = true;
                comCloseButton.Enabled = false;
                serialPort.Close();    
            }
        }

        //我要反馈链接label的事件响应
        private void feedback_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("mailto:feedback@mail.example?subject=问题反馈");
        }

        //定时发送选择框状态变化事件
        private void timerSndCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            int i;
            String tstr;
            Boolean flag;

            if (timerSndCheckBox.Checked)
            {
                tstr = timerTextBox.Text;                                                   //检测输入是否非法
                if (tstr == "")
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
                for (i = 0; i < tstr.Length; i++)
                {
                    if (!Char.IsDigit(tstr[i]))
                    {
                        flag = false;
                    }
                }
                if (flag && Int32.TryParse(tstr, out i))
                {
                    if (i > 10)
                    {
                        timerSendThreadSlpTime = i;
                    }
                    else
                    {
                        timerSendThreadSlpTime = 10;
                    }
                    //检测发送线程活动状态，若无效则开启之
                    if (!timerSendThread.IsAlive)
                    {
                        timerSendThread.Start();	
                    }        
                }
                else
                {
                    timerSndCheckBox.Checked = false;
                    MessageBox.Show(this, "输入了非法字符", "输入错误", MessageBoxButtons.OK);
                }
            }
        }

        //接收区清除按键事件
        private void recClearButton_Click(object sender, EventArgs e)
        {
            recTextBox.Text = "";
            comRcvCnt = 0;
            comRecCounter.Text = "0";
        }

        //发送区清除按键事件
        private void sndClearButton_Click(object sender, EventArgs e)
        {
            sndTextBox.Text = "";
            comSndCnt = 0;
            comSndCounter.Text = "0";
        }

        //HEX发送选择框事件
        private void hexSendCheckBox_Click(object sender, EventArgs e)
        {
            if (mixSendCheckBox.Checked)        //由混合转意切换过来时才交换发送区内容
            {
                mixSndBuff = sndTextBox.Text;
                sndTextBox.Text = hexSndBuff;
            }
            mixSendCheckBox.Checked = false;
            hexSendCheckBox.Checked = true;
        }

        //hex混合发送选择框事件
        private void mixSendCheckBox_Click(object sender, EventArgs e)
        {
            if (hexSendCheckBox.Checked)        //由HEX切换过来时才交换发送区内容
            {
                hexSndBuff = sndTextBox.Text;
                sndTextBox.Text = mixSndBuff;
            }
            hexSendCheckBox.Checked = false;
            mixSendCheckBox.Checked = true;
        }

        private void recTextBox_KeyDown(object sender, KeyEventArgs e)
        {

            if ((e.KeyValue == 127) || (e.KeyValue == 8))
            {
                e.Handled = true;
                if(echoCheckBox.Checked)
                {
                    if(hexRecCheckBox.Checked)
                    {
                        recTextBox.AppendText(StringToHex(Convert.ToChar(e.KeyValue).ToString()));
                    }
                    else
                    {
                        recTextBox.AppendText(Convert.ToChar(e.KeyValue).ToString());
                    }
                }
                if(serialPort.IsOpen)
                {
                    try
                    {
                        serialPort.Write(Convert.ToChar(e.KeyValue).ToString());
                        comSndCnt ++;
                        comSndCounter.Text = Convert.ToString(comSndCnt);
                    }
                    catch (TimeoutException)
                    {
                    }
                }
            }
            else if (e.KeyValue == 46)
            {
                e.Handled = true;
            }
            else if ((e.KeyValue == 13) || (e.KeyValue == 10))
            {
                e.Handled = true;
                if ((enterComboBox.SelectedIndex == 0) || (enterComboBox.SelectedIndex == 2))
                {
                    if (echoCheckBox.Checked)
                    {
                        if (hexRecCheckBox.Checked)
                        {
                            recTextBox.AppendText(StringToHex(Convert.ToChar(e.KeyValue).ToString()));
                        }
                        else
                        {
                            recTextBox.AppendText(Convert.ToChar(e.KeyValue).ToString());
                        }
                    }
                    if(serialPort.IsOpen)
                    {
                        try
                        {
                            serialPort.Write(Convert.ToChar(e.KeyValue).ToString());
                            comSndCnt ++;
                            comSndCounter.Text = Convert.ToString(comSndCnt);
                        }
                        catch (TimeoutException)
                        {
                        }
                    }
                }
            }
        }

        private void recTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar >= 32) && (e.KeyChar <= 126))
            {
                e.Handled = true;
                if (echoCheckBox.Checked)
                {
                    if (hexRecCheckBox.Checked)
                    {
                        recTextBox.AppendText(StringToHex(e.KeyChar.ToString()));
                    }
                    else
                    {
                        recTextBox.AppendText(e.KeyChar.ToString());
                    }
                }
                if (serialPort.IsOpen)
                {
                    try
                    {
                        serialPort.Write(e.KeyChar.ToString());
                        comSndCnt++;
                        comSndCounter.Text = Convert.ToString(comSndCnt);
                    }
                    catch (TimeoutException)
                    {
                    }
                }
            }
            else if (e.KeyChar == 13)
            {
                e.Handled = true;
                if ((enterComboBox.SelectedIndex == 1) || (enterComboBox.SelectedIndex == 2))
                {
                    if (echoCheckBox.Checked)
                    {
                        if (hexRecCheckBox.Checked)
                        {
                            recTextBox.AppendText(StringToHex("\n"));
                        }
                        else
                        {
                            recTextBox.AppendText("\n");
                        }
                    }
                    if (serialPort.IsOpen)
                    {
                        try
                        {
                            serialPort.Write("\n");
                            comSndCnt++;
                            comSndCounter.Text = Convert.ToString(comSndCnt);
                        }
                        catch (TimeoutException)
                        {
                        }
                    }
                }
            }
        }

        //帮助菜单栏点击事件
        private void helpStripMenuItem_Click(object sender, EventArgs e)
        {
            help h = new help();
            h.ShowDialog();
        }

        //清除发送计数器
        private void comSndCounter_Click(object sender, EventArgs e)
        {
            comSndCnt = 0;
            comSndCounter.Text = "0";
        }

        //清除接收计数器
        private void comRecCounter_Click(object sender, EventArgs e)
        {
            comRcvCnt = 0;
            comRecCounter.Text = "0";
        }

        //波特率输入框验证
        private void baudRateComBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (baudRateComBox.SelectedIndex == 9)
            {
                if ((e.KeyChar >= 48) && (e.KeyChar <= 57))
                {
                    customBaudRate += Convert.ToString(e.KeyChar);
                    baudRateComBox.Items[9] = customBaudRate;
                }
                else if ((e.KeyChar == 8) && (customBaudRate.Length != 0))
                {
                    customBaudRate = customBaudRate.Substring(0, customBaudRate.Length-1);
                    baudRateComBox.Items[9] = customBaudRate;
                }
            }
            e.Handled = true;
        }    

    }
}
