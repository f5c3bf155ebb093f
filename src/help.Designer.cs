using System.Windows.Forms;

namespace myVsCom
{
    partial class help
    {
        private TextBox helpTextBox;
        private Button okButton;

        private void InitializeComponent()
        {
            this.helpTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // helpTextBox
            // 
            this.helpTextBox.Location = new System.Drawing.Point(12, 12);
            this.helpTextBox.Multiline = true;
            this.helpTextBox.Name = "helpTextBox";
            this.helpTextBox.ReadOnly = true;
            this.helpTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.helpTextBox.Size = new System.Drawing.Size(400, 220);
            this.helpTextBox.TabIndex = 1;
            this.helpTextBox.Text = "1、选择串口号、波特率（选Custem后可直接键入自定义波特率）、数据位、校验位、停止位和流控制，点击“打开”；点击“关闭”关闭串口。\r\n" +
                "2、在发送框中输入内容，点击“发送”或按回车发送。\r\n" +
                "HEX发送：输入十六进制字节，如“31 32 0d”。\r\n" +
                "混合转意发送：照原样发送，并转意 \\r（回车）、\\n（换行）、\\\\（反斜杠）、\\xHH（两位十六进制）、\\DDD（三位十进制，如 \\065 为 A）。\r\n" +
                "3、定时发送：在框中填入间隔毫秒数，勾选“定时发送”后按此间隔重复发送。\r\n" +
                "4、在接收框中直接键入，字符即时发送；勾选“回显”时键入的字符也显示在接收框中；“回车输入”选择回车键发送 \\r、\\n 或 \\r\\n。\r\n" +
                "5、HEX显示：以十六进制显示接收的数据。\r\n" +
                "6、单击状态栏 S: 或 R: 后的计数可将其清零。";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(337, 238);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "确定";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // help
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 271);
            this.Controls.Add(this.helpTextBox);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "help";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "帮助";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
