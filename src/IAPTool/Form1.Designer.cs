namespace IAPTool {
    using CCWin;
    using CCWin.SkinControl;
    using System.ComponentModel;
    using System.IO.Ports;
    using System.Windows.Forms;
    using Timer = System.Windows.Forms.Timer;

    public partial class Form1 {
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 代码块：OnInitializeComponent
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.lblDuration = new System.Windows.Forms.Label();
            this.comboBoxBaudRate = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.DevicesType = new System.Windows.Forms.ComboBox();
            this.textBoxDeviceId = new System.Windows.Forms.TextBox();
            this.lblDevice = new System.Windows.Forms.Label();
            this.btnRefreshPorts = new SkinButton();
            this.btnConnect = new SkinButton();
            this.textBoxFilePath = new System.Windows.Forms.TextBox();
            this.btnFilePath = new SkinButton();
            this.btnFlash = new SkinButton();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.txtBoxInfo = new SkinAlphaWaterTextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tmiStop = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.progressBar = new SkinProgressBar();
            this.lblLaunchTime = new System.Windows.Forms.Label();
            this.lblCurentTime = new System.Windows.Forms.Label();
            this.lblSecond = new System.Windows.Forms.Label();
            this.lblStatusText = new System.Windows.Forms.Label();
            this.MenuST = new SkinMenuStrip();
            this.菜单ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.English1 = new System.Windows.Forms.ToolStripMenuItem();
            this.simple1 = new System.Windows.Forms.ToolStripMenuItem();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.MenuST.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPort.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPort, "Com_Bf");
            this.comboBoxPort.Name = "Com_Bf";
            // 
            // lblDuration
            // 
            resources.ApplyResources(this.lblDuration, "lblDuration");
            this.lblDuration.BackColor = System.Drawing.Color.Transparent;
            this.lblDuration.Name = "lblDuration";
            // 
            // comboBoxBaudRate
            // 
            this.comboBoxBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBaudRate.FormattingEnabled = true;
            this.comboBoxBaudRate.Items.AddRange(new object[] {
            resources.GetString("DeviceID.Items")});
            resources.ApplyResources(this.comboBoxBaudRate, "DeviceID");
            this.comboBoxBaudRate.Name = "Commd_Domain";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "Ports");
            this.lblPort.BackColor = System.Drawing.Color.Transparent;
            this.lblPort.Name = "Ports";
            // 
            // DevicesType
            // 
            this.DevicesType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DevicesType.FormattingEnabled = true;
            resources.ApplyResources(this.DevicesType, "DevicesType");
            this.DevicesType.Name = "DevicesType";
            // 
            // textBoxDeviceId
            // 
            this.textBoxDeviceId.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.textBoxDeviceId, "tBoxHEX");
            this.textBoxDeviceId.Name = "tb_Domain";
            this.textBoxDeviceId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDeviceId_KeyPress);
            this.textBoxDeviceId.Leave += new System.EventHandler(this.textBoxDeviceId_Leave);
            // 
            // lblDevice
            // 
            resources.ApplyResources(this.lblDevice, "labelDeviceId");
            this.lblDevice.BackColor = System.Drawing.Color.Transparent;
            this.lblDevice.Name = "labelDeviceId";
            // 
            // btnRefreshPorts
            // 
            this.btnRefreshPorts.BackColor = System.Drawing.Color.Transparent;
            this.btnRefreshPorts.BaseColor = System.Drawing.Color.FromArgb(232, 233, 243);
            this.btnRefreshPorts.BorderColor = System.Drawing.Color.FromArgb(38, 45, 84);
            this.btnRefreshPorts.ControlState = CCWin.SkinClass.ControlState.Normal;
            this.btnRefreshPorts.DownBack = null;
            this.btnRefreshPorts.DownBaseColor = System.Drawing.Color.FromArgb(38, 45, 84);
            this.btnRefreshPorts.GlowColor = System.Drawing.SystemColors.Highlight;
            this.btnRefreshPorts.InnerBorderColor = System.Drawing.Color.FromArgb(232, 233, 243);
            resources.ApplyResources(this.btnRefreshPorts, "Btn41Pwd");
            this.btnRefreshPorts.MouseBack = null;
            this.btnRefreshPorts.MouseBaseColor = System.Drawing.Color.FromArgb(38, 45, 84);
            this.btnRefreshPorts.Name = "Btn41Pwd";
            this.btnRefreshPorts.NormlBack = null;
            this.btnRefreshPorts.Radius = 10;
            this.btnRefreshPorts.RoundStyle = CCWin.SkinClass.RoundStyle.All;
            this.btnRefreshPorts.UseVisualStyleBackColor = true;
            this.btnRefreshPorts.Click += new System.EventHandler(this.btnRefreshPorts_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.BackColor = System.Drawing.Color.Transparent;
            this.btnConnect.BaseColor = System.Drawing.Color.FromArgb(232, 233, 243);
            this.btnConnect.BorderColor = System.Drawing.Color.FromArgb(38, 45, 84);
            this.btnConnect.ControlState = CCWin.SkinClass.ControlState.Normal;
            this.btnConnect.DownBack = null;
            this.btnConnect.DownBaseColor = System.Drawing.Color.FromArgb(38, 45, 84);
            this.btnConnect.GlowColor = System.Drawing.SystemColors.Highlight;
            this.btnConnect.InnerBorderColor = System.Drawing.Color.FromArgb(232, 233, 243);
            resources.ApplyResources(this.btnConnect, "btnEraser");
            this.btnConnect.MouseBack = null;
            this.btnConnect.MouseBaseColor = System.Drawing.Color.FromArgb(38, 45, 84);
            this.btnConnect.Name = "btnEraser";
            this.btnConnect.NormlBack = null;
            this.btnConnect.Radius = 10;
            this.btnConnect.RoundStyle = CCWin.SkinClass.RoundStyle.All;
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.TextChanged += new System.EventHandler(this.btnConnect_TextChanged);
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // textBoxFilePath
            // 
            resources.ApplyResources(this.textBoxFilePath, "textBoxFilePath");
            this.textBoxFilePath.Name = "textBoxFilePath";
            this.textBoxFilePath.MouseHover += new System.EventHandler(this.textBoxFilePath_MouseHover);
            // 
            // btnFilePath
            // 
            this.btnFilePath.BackColor = System.Drawing.Color.Transparent;
            this.btnFilePath.BaseColor = System.Drawing.Color.FromArgb(232, 233, 243);
            this.btnFilePath.BorderColor = System.Drawing.Color.FromArgb(38, 45, 84);
            this.btnFilePath.ControlState = CCWin.SkinClass.ControlState.Normal;
            this.btnFilePath.DownBack = null;
            this.btnFilePath.DownBaseColor = System.Drawing.Color.FromArgb(38, 45, 84);
            this.btnFilePath.GlowColor = System.Drawing.SystemColors.Highlight;
            this.btnFilePath.InnerBorderColor = System.Drawing.Color.FromArgb(232, 233, 243);
            resources.ApplyResources(this.btnFilePath, "btnFilePath");
            this.btnFilePath.MouseBack = null;
            this.btnFilePath.MouseBaseColor = System.Drawing.Color.FromArgb(38, 45, 84);
            this.btnFilePath.Name = "btnFilePath";
            this.btnFilePath.NormlBack = null;
            this.btnFilePath.Radius = 10;
            this.btnFilePath.RoundStyle = CCWin.SkinClass.RoundStyle.All;
            this.btnFilePath.UseVisualStyleBackColor = true;
            this.btnFilePath.Click += new System.EventHandler(this.btnFilePath_Click);
            // 
            // btnFlash
            // 
            this.btnFlash.BackColor = System.Drawing.Color.Transparent;
            this.btnFlash.BaseColor = System.Drawing.Color.FromArgb(232, 233, 243);
            this.btnFlash.BorderColor = System.Drawing.Color.FromArgb(38, 45, 84);
            this.btnFlash.ControlState = CCWin.SkinClass.ControlState.Normal;
            this.btnFlash.DownBack = null;
            this.btnFlash.DownBaseColor = System.Drawing.Color.FromArgb(38, 45, 84);
            this.btnFlash.GlowColor = System.Drawing.SystemColors.Highlight;
            this.btnFlash.InnerBorderColor = System.Drawing.Color.FromArgb(232, 233, 243);
            resources.ApplyResources(this.btnFlash, "btnRefresh");
            this.btnFlash.MouseBack = null;
            this.btnFlash.MouseBaseColor = System.Drawing.Color.FromArgb(38, 45, 84);
            this.btnFlash.Name = "btnRefresh";
            this.btnFlash.NormlBack = null;
            this.btnFlash.Radius = 10;
            this.btnFlash.RoundStyle = CCWin.SkinClass.RoundStyle.All;
            this.btnFlash.UseVisualStyleBackColor = false;
            this.btnFlash.Click += new System.EventHandler(this.btnFlash_Click);
            // 
            // serialPort1
            // 
            this.serialPort1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.serialPort1_DataReceived);
            // 
            // txtBoxInfo
            // 
            this.txtBoxInfo.BackAlpha = 80;
            this.txtBoxInfo.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtBoxInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtBoxInfo.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.txtBoxInfo, "txtBoxInfo");
            this.txtBoxInfo.Name = "txtBoxInfo";
            this.txtBoxInfo.ReadOnly = true;
            this.txtBoxInfo.TabStop = false;
            this.txtBoxInfo.WaterColor = System.Drawing.Color.FromArgb(127, 127, 127);
            this.txtBoxInfo.WaterFont = new System.Drawing.Font("宋体", 8.5F);
            this.txtBoxInfo.WaterText = "";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiStop});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // tmiStop
            // 
            resources.ApplyResources(this.tmiStop, "toolStripMenuItemClean");
            this.tmiStop.Name = "toolStripMenuItemClean";
            this.tmiStop.Click += new System.EventHandler(this.tmiStop_Click);
            // 
            // openFileDialog1
            // 
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // progressBar
            // 
            this.progressBar.Back = null;
            this.progressBar.BackColor = System.Drawing.Color.Transparent;
            this.progressBar.BarBack = null;
            this.progressBar.BarRadius = 8;
            this.progressBar.BarRadiusStyle = CCWin.SkinClass.RoundStyle.All;
            this.progressBar.Border = System.Drawing.Color.Silver;
            this.progressBar.ForeColor = System.Drawing.Color.Black;
            this.progressBar.FormatString = "正在刷新...{0}%";
            this.progressBar.InnerBorder = System.Drawing.Color.FromArgb(232, 233, 243);
            resources.ApplyResources(this.progressBar, "riProgress");
            this.progressBar.Name = "riProgress";
            this.progressBar.Radius = 8;
            this.progressBar.RadiusStyle = CCWin.SkinClass.RoundStyle.All;
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TrackBack = System.Drawing.Color.FromArgb(232, 233, 243);
            this.progressBar.TrackFore = System.Drawing.Color.FromArgb(0, 159, 253);
            // 
            // lblLaunchTime
            // 
            resources.ApplyResources(this.lblLaunchTime, "lblLocalTime");
            this.lblLaunchTime.BackColor = System.Drawing.Color.Transparent;
            this.lblLaunchTime.Name = "lblLocalTime";
            // 
            // lblCurentTime
            // 
            resources.ApplyResources(this.lblCurentTime, "lblUsedTime");
            this.lblCurentTime.BackColor = System.Drawing.Color.Transparent;
            this.lblCurentTime.Name = "lblUsedTime";
            // 
            // lblSecond
            // 
            resources.ApplyResources(this.lblSecond, "lblSecond");
            this.lblSecond.BackColor = System.Drawing.Color.Transparent;
            this.lblSecond.Name = "lblSecond";
            // 
            // lblStatusText
            // 
            resources.ApplyResources(this.lblStatusText, "lblStatusText");
            this.lblStatusText.BackColor = System.Drawing.Color.Transparent;
            this.lblStatusText.Name = "lblStatusText";
            // 
            // MenuST
            // 
            this.MenuST.Arrow = System.Drawing.Color.Black;
            this.MenuST.Back = System.Drawing.Color.White;
            this.MenuST.BackColor = System.Drawing.Color.Transparent;
            this.MenuST.BackRadius = 4;
            this.MenuST.BackRectangle = new System.Drawing.Rectangle(10, 10, 10, 10);
            this.MenuST.Base = System.Drawing.Color.Transparent;
            this.MenuST.BaseFore = System.Drawing.Color.Black;
            this.MenuST.BaseForeAnamorphosis = false;
            this.MenuST.BaseForeAnamorphosisBorder = 4;
            this.MenuST.BaseForeAnamorphosisColor = System.Drawing.Color.White;
            this.MenuST.BaseHoverFore = System.Drawing.Color.White;
            this.MenuST.BaseItemAnamorphosis = true;
            this.MenuST.BaseItemBorder = System.Drawing.Color.FromArgb(60, 148, 212);
            this.MenuST.BaseItemBorderShow = true;
            this.MenuST.BaseItemDown = ((System.Drawing.Image)(resources.GetObject("skinMainMenu.BaseItemDown")));
            this.MenuST.BaseItemHover = System.Drawing.Color.FromArgb(60, 148, 212);
            this.MenuST.BaseItemMouse = ((System.Drawing.Image)(resources.GetObject("skinMainMenu.BaseItemMouse")));
            this.MenuST.BaseItemPressed = System.Drawing.Color.FromArgb(60, 148, 212);
            this.MenuST.BaseItemRadius = 4;
            this.MenuST.BaseItemRadiusStyle = CCWin.SkinClass.RoundStyle.All;
            this.MenuST.BaseItemSplitter = System.Drawing.Color.FromArgb(60, 148, 212);
            this.MenuST.DropDownImageSeparator = System.Drawing.Color.FromArgb(197, 197, 197);
            this.MenuST.Fore = System.Drawing.Color.Black;
            this.MenuST.HoverFore = System.Drawing.Color.White;
            this.MenuST.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.MenuST.ItemAnamorphosis = true;
            this.MenuST.ItemBorder = System.Drawing.Color.FromArgb(60, 148, 212);
            this.MenuST.ItemBorderShow = true;
            this.MenuST.ItemHover = System.Drawing.Color.FromArgb(60, 148, 212);
            this.MenuST.ItemPressed = System.Drawing.Color.FromArgb(60, 148, 212);
            this.MenuST.ItemRadius = 4;
            this.MenuST.ItemRadiusStyle = CCWin.SkinClass.RoundStyle.All;
            this.MenuST.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.菜单ToolStripMenuItem});
            resources.ApplyResources(this.MenuST, "skinMainMenu");
            this.MenuST.Name = "skinMainMenu";
            this.MenuST.RadiusStyle = CCWin.SkinClass.RoundStyle.All;
            this.MenuST.SkinAllColor = true;
            this.MenuST.TitleAnamorphosis = true;
            this.MenuST.TitleColor = System.Drawing.Color.FromArgb(209, 228, 236);
            this.MenuST.TitleRadius = 4;
            this.MenuST.TitleRadiusStyle = CCWin.SkinClass.RoundStyle.All;
            // 
            // 菜单ToolStripMenuItem
            // 
            this.菜单ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.English1,
            this.simple1});
            this.菜单ToolStripMenuItem.Name = "菜单ToolStripMenuItem";
            resources.ApplyResources(this.菜单ToolStripMenuItem, "菜单ToolStripMenuItem");
            // 
            // English1
            // 
            resources.ApplyResources(this.English1, "English1");
            this.English1.Name = "English1";
            this.English1.Click += new System.EventHandler(this.English1_Click);
            // 
            // simple1
            // 
            resources.ApplyResources(this.simple1, "simple1");
            this.simple1.Name = "simple1";
            this.simple1.Click += new System.EventHandler(this.simple1_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Name = "label2";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.MenuST);
            this.Controls.Add(this.lblCurentTime);
            this.Controls.Add(this.lblSecond);
            this.Controls.Add(this.lblLaunchTime);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnFlash);
            this.Controls.Add(this.btnFilePath);
            this.Controls.Add(this.textBoxFilePath);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.btnRefreshPorts);
            this.Controls.Add(this.lblStatusText);
            this.Controls.Add(this.lblDevice);
            this.Controls.Add(this.textBoxDeviceId);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.lblDuration);
            this.Controls.Add(this.comboBoxBaudRate);
            this.Controls.Add(this.DevicesType);
            this.Controls.Add(this.comboBoxPort);
            this.Controls.Add(this.txtBoxInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.MenuST;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Radius = 10;
            this.SkinOpacity = 0.97D;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_Closing);
            this.Shown += new System.EventHandler(this.Form1_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.MenuST.ResumeLayout(false);
            this.MenuST.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        // Fields
        private IContainer components;
        private ComboBox comboBoxPort;
        private Label lblDuration;
        private ComboBox comboBoxBaudRate;
        private Label label1;
        private Label lblPort;
        private ComboBox DevicesType;
        private TextBox textBoxDeviceId;
        private Label lblDevice;
        private TextBox textBoxFilePath;
        private SerialPort serialPort1;
        private OpenFileDialog openFileDialog1;
        private Timer timer1;
        private Label lblLaunchTime;
        private Label lblCurentTime;
        private Label lblSecond;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem tmiStop;
        private SkinButton btnConnect;
        private SkinButton btnRefreshPorts;
        private SkinButton btnFilePath;
        private SkinButton btnFlash;
        private SkinProgressBar progressBar;
        private Label lblStatusText;
        private SkinAlphaWaterTextBox txtBoxInfo;
        private SkinMenuStrip MenuST;
        private ToolStripMenuItem 菜单ToolStripMenuItem;
        private ToolStripMenuItem English1;
        private ToolStripMenuItem simple1;
        private Label label2;
        private ToolTip toolTip1;
    }
}
