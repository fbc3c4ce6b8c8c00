/*
 * Shows a yes/no prompt that closes itself after five seconds and counts down in lable2.
 * skinButton1 gives Yes and skinButton2 gives No, the timeout gives Yes, and closing any other way
 * gives No; FormYN_FormClosed copies the choice into DialogResult.
 */
using System;
using System.Linq.Expressions;
using System.Net.NetworkInformation;

using System.Windows.Forms;

namespace IAPTool
{
    public partial class Form_Ask : CCWin.CCSkinMain
    {
        private DialogResult _RetValue;

        private int _sec;

        public Form_Ask()
        {
            InitializeComponent();
        }

        private void FormYN_Load(object sender, EventArgs e)
        {
            _RetValue = DialogResult.None;
            timer1.Enabled = true;
            _sec = 5;
        }

        private void FormYN_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_RetValue == DialogResult.None)
            {
                _RetValue = DialogResult.No;
            }
            DialogResult = _RetValue;
            timer1.Enabled = false;
        }

        private void skinButton1_Click(object sender, EventArgs e)  //确定
        {
            _RetValue = DialogResult.Yes; 
            Close();
        }

        private void skinButton2_Click(object sender, EventArgs e)  //取消
        {
            _RetValue = DialogResult.No;
            this.Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            //倒计时5秒自动关闭窗口
            if (--_sec == 0)
            {
                timer1.Enabled = false;
                if (_RetValue == DialogResult.None)
                {
                    _RetValue = DialogResult.Yes;
                }
                Close();
            }
            // Only the first character of the label text is replaced with the count, so the text
            // must start with a single digit; this line also runs after Close, showing 0.
            lable2.Text = _sec.ToString("0") + lable2.Text.Substring(1);
        }
    }
}
