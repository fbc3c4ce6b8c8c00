/*
 * Shows a skinned modal dialog holding one centered label; appears builds it, sets the text,
 * blocks until it closes, then disposes it.
 */
using System.Windows.Forms;
using System.Drawing;
using CCWin;
using System.ComponentModel;

namespace IAPTool
{
    public class Mymessabox : CCSkinMain
    {
        private Label label1;
        private IContainer components = null;

        public Mymessabox()
        {
            this.InitializeComponent();
        }

        private void settext(string text)
        {
            this.label1.Text = text;
        }

        public static void appears(string text)
        {
            using (Mymessabox alert = new Mymessabox())
            {
                alert.settext(text);
                // ShowDialog returns only when the user closes the dialog, and a modal form is not
                // disposed on close, so the using block frees it.
                alert.ShowDialog();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mymessabox));
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(14, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(167, 92);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Mymessabox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(233)))), ((int)(((byte)(243)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(194, 130);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Mymessabox";
            this.Radius = 10;
            this.ShowDrawIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mymessabox";
            this.ResumeLayout(false);

        }
    }
}
