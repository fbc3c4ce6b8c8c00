/*
 * The form runs a firmware-programming tool over a serial port. When the form is first shown it
 * fills the port, baud and device-type lists and reads two INI files: config.ini gives the file
 * dialog's start folder, and ProtocolConfig.ini becomes CipherTableRegistry.SpecsByName, with one
 * spec per section. Connect opens serialPort1. Flash loads the hex file against the chosen spec,
 * creates a ProgrammingSession, disables the inputs and starts two timers. timer1 (50 ms, UI
 * thread) draws progress and detects finish or failure. timeoutTimer (1500 ms, off the UI thread)
 * calls session.OnTimeout. Each received packet goes to session.ProcessResponse, and the public
 * static delegates let outside code write to the log or ask the user from any thread.
 */
namespace IAPTool {
    using CCWin;
    using CipherModels;
    using CipherTables;
    using Configuration;
    using HexFirmware;
    using Localization;
    using Programming;
    using SerialPorts;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Ports;
    using System.Threading;
    using System.Timers;
    using System.Windows.Forms;


    public partial class Form1
        : CCSkinMain {

        #region Fields
        /// <summary>
        /// Set to this form in Form1_Load, so it stays null until the form has been shown.
        /// </summary>
        public static Form MainForm;

        /// <summary>
        /// Bound to AppendInfoText in Form1_Load; null before the form is shown.
        /// </summary>
        public static Action<string> SetInfoText;

        /// <summary>
        /// Bound to AskUser in Form1_Load; null before the form is shown.
        /// </summary>
        public static Func<DialogResult> ShowAsk;

        /// <summary>
        /// Used by timeoutTimer_Elapsed, which runs off the UI thread and must marshal control
        /// changes.
        /// </summary>
        private Action enableControlsAction;

        private Action stopTimersAction;

        /// <summary>
        /// The packet index seen on the previous UpdateProgress tick; a marker is appended only
        /// when the index has advanced past it.
        /// </summary>
        private int lastPacketIndex;

        /// <summary>
        /// Holds exactly the characters appended to txtBoxInfo as progress markers, so
        /// RemoveProgressText can find and cut them.
        /// </summary>
        private string progressText;

        /// <summary>
        /// Counts 50 ms ticks of timer1; every 20th tick adds one second to elapsedTime.
        /// </summary>
        private int tickCount;

        /// <summary>
        /// Run duration kept as a DateTime counted up from midnight; only its minute and second
        /// parts are displayed.
        /// </summary>
        private DateTime elapsedTime;

        private HexFileLoader hexFile;

        private ProgrammingSession session;

        /// <summary>
        /// Copied from the inputs in btnFlash_Click and exposed through the static Get properties;
        /// serialPort1_DataReceived uses it to pick the spec.
        /// </summary>
        private static string deviceType;

        private static string portName;

        private static int deviceId;

        private static int baudRate;

        /// <summary>
        /// True while serialPort1 was opened through btnConnect; btnConnect_TextChanged uses it to
        /// restore the caption.
        /// </summary>
        private bool portOpened;

        /// <summary>
        /// Counts consecutive timeout ticks that saw no received data.
        /// </summary>
        private int heartbeatCount;

        private SerialPortHelper serialHelper = new SerialPortHelper();

        /// <summary>
        /// Elapsed is attached in Form1_Load; every received packet stops and restarts it, so it
        /// fires only after 1.5 s without a packet.
        /// </summary>
        private System.Timers.Timer timeoutTimer = new System.Timers.Timer(1500d);

        #endregion
        #region Constructors
        /// <summary>
        /// 构造函数
        /// </summary>
        public Form1() {
            // The language is chosen before InitializeComponent applies the form's resources.
            if (IsChineseSimple()) {
                LocalizationHelper.SetLanguage(EnmLanguage.zh_CN);
            }
            else {
                LocalizationHelper.SetLanguage(EnmLanguage.En);
            }
            InitializeComponent();
        }
        #endregion

        //--------------------------------------------------
        // 主窗体加载事件
        private void Form1_Load(object sender, EventArgs e) {
            MainForm = this;//全局类指向窗口自己
            progressText = "";
            tickCount = 0;
            // Resets the run clock to zero minutes and seconds.
            elapsedTime = DateTime.Parse("00:00");
            comboBoxBaudRate.SelectedIndex = 0;
            comboBoxPort.Items.Clear();
            comboBoxPort.Items.AddRange(serialHelper.GetAvailablePorts());
            comboBoxPort.SelectedIndex = 0;
            LoadConfig(Application.StartupPath + @"\config.ini");
            // Protocol specs are loaded before DevicesType is filled, so the list shows the
            // sections just read.
            LoadProtocolConfig(Application.StartupPath + @"\ProtocolConfig.ini");

            // Binding the delegates here rather than in the constructor means they are null until
            // the Shown event.
            SetInfoText = new Action<string>(AppendInfoText);
            ShowAsk = new Func<DialogResult>(AskUser);
            enableControlsAction = new Action(InvokeEnableControls);
            stopTimersAction = new Action(InvokeStopTimers);
            foreach (string text in CipherTableRegistry.SpecsByName.Keys) {
                DevicesType.Items.Add(text);
            }

            DevicesType.SelectedIndex = 0;
            // StopTimers below also turns off timer1, which the designer leaves enabled, so no
            // progress tick runs before a session exists.
            timeoutTimer.Elapsed += new ElapsedEventHandler(timeoutTimer_Elapsed);
            StopTimers();
        }

        // 读配置文件
        private void LoadConfig(string fileName) {
            #region 代码块：LoadConfigData
            IniFile iniFile = new IniFile(fileName);
            if (iniFile.FileExists()) {
                // Factory holds the last firmware path saved by btnFilePath_Click; the dialog
                // opens in that file's folder, or in the startup folder when the INI file or the
                // folder is missing.
                string path = Path.GetDirectoryName(
                    iniFile.ReadValue(@"配置", @"Factory"));
                if (Directory.Exists(path)) {
                    openFileDialog1.InitialDirectory = path;
                }
                else {
                    openFileDialog1.InitialDirectory = Application.StartupPath;
                    return;
                }
            }
            else {
                openFileDialog1.InitialDirectory = Application.StartupPath;
                return;
            }
            #endregion
        }

        /// <summary>
        /// Each INI section becomes one CipherSpec keyed by the section name. Some keys are parsed
        /// as hex (e.g. SectorNum "1F" gives 31) and others as decimal (WaitTime, SendSpeedMs,
        /// SendPackageNum, if1024SendType). Key names differ from the fields they fill: SectorSize
        /// goes to LastAddress, SendSpeedMs to BytesPerAddress and OneSectorWaitTime to Mask.
        /// </summary>
        private void LoadProtocolConfig(string fileName) {
            IniFile iniFile = new IniFile(fileName);
            CipherSpec spec = default(CipherSpec);
            Dictionary<string, CipherSpec> dictionary = new Dictionary<string, CipherSpec>();
            if (iniFile.FileExists()) {
                ArrayList arrayList = iniFile.GetSectionNames();//读取配置文件中的所有段
                if (arrayList.Count > 0) {
                    try {
                        foreach (string text in arrayList) {
                            spec.SectorCount = Convert.ToInt32(iniFile.ReadValue(text, @"SectorNum"), 16);
                            spec.WaitTime = int.Parse(iniFile.ReadValue(text, @"WaitTime"));
                            spec.FirstAddress = Convert.ToInt32(iniFile.ReadValue(text, @"AddressStage1"), 16);
                            spec.LastAddress = Convert.ToInt32(iniFile.ReadValue(text, @"SectorSize"), 16);
                            spec.FeatureAddress = Convert.ToInt32(iniFile.ReadValue(text, @"AddressStage2"), 16);
                            spec.FeatureCode = iniFile.ReadValue(text, @"ClickOn");
                            spec.BytesPerAddress = int.Parse(iniFile.ReadValue(text, @"SendSpeedMs"));
                            spec.SendClickOn = Convert.ToByte(iniFile.ReadValue(text, @"SendClickOn"), 16);
                            spec.Stage2Timeout = Convert.ToUInt16(iniFile.ReadValue(text, @"Stage2Timeout"), 16);
                            spec.SendPackageNum = byte.Parse(iniFile.ReadValue(text, @"SendPackageNum"));
                            spec.If1024SendType = byte.Parse(iniFile.ReadValue(text, @"if1024SendType"));
                            spec.Mask = Convert.ToUInt16(iniFile.ReadValue(text, @"OneSectorWaitTime"), 16);
                            dictionary.Add(text, spec);
                        }
                        // The registry is swapped as a whole only after every section has parsed.
                        CipherTableRegistry.SpecsByName = dictionary;
                    }
                    catch { }
                }
            }
        }
        #region 代码块：定时记录相关
        // 超时定时器事件
        private void timeoutTimer_Elapsed(object sender, ElapsedEventArgs e) {
            // This runs on a thread-pool thread, so it changes controls only through the
            // Invoke-based actions.
            session.OnTimeout();
            if (session.GetStage() == Command.enm_Finish || session.GetStage() == Command.enm_Fail) {
                enableControlsAction.Invoke();
                stopTimersAction.Invoke();
            }

            // DataReceived is cleared at the end of every tick. The 11th tick in a row without
            // data, about 16.5 s at 1.5 s each, clears the serial buffer and restarts the count.
            if (!session.DataReceived) {
                if (++heartbeatCount > 10) {
                    serialHelper.ClearBuffer();
                    heartbeatCount = 0;
                }
            }
            else {
                heartbeatCount = 0;
            }
            session.DataReceived = false;
        }
        #endregion
        #region 代码块：输入框相关
        // HEX输入框，数据有效性过滤。输入：0~9和删除键，不接受其他值
        private void textBoxDeviceId_KeyPress(object sender, KeyPressEventArgs e) {
            // Only digits and Backspace reach the box, so the ID can never be negative.
            if (e.KeyChar < '0' || e.KeyChar > '9') {
                if (e.KeyChar != (char)Keys.Back) {
                    e.Handled = true;
                }
            }
        }

        private void textBoxDeviceId_Leave(object sender, EventArgs e) {
            // For example "7" becomes "007"; text already three or more characters long is
            // unchanged, and int.Parse later reads "007" as 7.
            textBoxDeviceId.Text = textBoxDeviceId.Text.PadLeft(3, '0');
        }
        #endregion


        #region 代码块：按钮事件
        // 刷新串口列表
        private void btnRefreshPorts_Click(object sender, EventArgs e) {
            comboBoxPort.Items.Clear();
            comboBoxPort.Items.AddRange(serialHelper.GetAvailablePorts());
            comboBoxPort.SelectedIndex = 0;
        }

        // 按下连接/断开连接按钮
        private void btnConnect_Click(object sender, EventArgs e) {
            // The button's caption is the connection state: the connect caption means the port is
            // closed.
            if (btnConnect.Text == LocalizationHelper.Translate("OnConnect", null)) {
                // Port and baud come from the combo boxes, and the baud text is parsed as a
                // decimal integer.
                serialHelper.ConfigurePort(serialPort1, comboBoxPort.Text, int.Parse(comboBoxBaudRate.Text));
                if (serialHelper.OpenPort(serialPort1)) {
                    portOpened = true;
                    btnFlash.Enabled = true;
                    btnConnect.Text = LocalizationHelper.Translate("DisOnConnect", null);
                    comboBoxPort.Enabled = false;
                    comboBoxBaudRate.Enabled = false;
                }
            }
            else {
                if (serialHelper.ClosePort(serialPort1)) {
                    portOpened = false;
                    btnFlash.Enabled = false;
                    btnConnect.Text = LocalizationHelper.Translate("OnConnect", null);
                    comboBoxPort.Enabled = true;
                    comboBoxBaudRate.Enabled = true;
                }
            }
        }
        #endregion
        #region 代码块：文件选择相关
        // 按下选取按钮
        private void btnFilePath_Click(object sender, EventArgs e) {
            if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                IniFile iniFile = new IniFile(Application.StartupPath + @"\config.ini");
                textBoxFilePath.Text = openFileDialog1.FileName;
                // The dialog reopens in the chosen file's folder.
                openFileDialog1.InitialDirectory = Path.GetDirectoryName(openFileDialog1.FileName);
                // Saves the full path, which LoadConfig reads on the next start.
                iniFile.WriteValue(@"配置", @"Factory", textBoxFilePath.Text);
            }
        }
        #endregion

        #region 代码块：刷新命令
        private void btnFlash_Click(object sender, EventArgs e) {
            // These static copies stay fixed for the run, because the inputs are disabled until it
            // ends.
            deviceType = DevicesType.Text;
            portName = comboBoxPort.Text;
            deviceId = int.Parse(textBoxDeviceId.Text);
            baudRate = int.Parse(comboBoxBaudRate.Text);
            txtBoxInfo.Clear();
            progressText = "";
            // The ID is one byte of every frame, so only 0 to 255 can reach a device.
            if (deviceId > byte.MaxValue) {
                txtBoxInfo.Text += LocalizationHelper.Translate("设备ID错误", null) + Environment.NewLine;
                return;
            }
            hexFile = new HexFileLoader();
            // When LoadFile returns false, no session is created and the controls stay enabled.
            if (hexFile.LoadFile(textBoxFilePath.Text, CipherTableRegistry.SpecsByName[DevicesType.Text])) {
                elapsedTime = DateTime.Parse("00:00");
                txtBoxInfo.Text += LocalizationHelper.Translate("ParseCurrPgmSuccess", null) + "    Firmware length:";
                // The number printed after "Firmware length:" is the spec's WaitTime field; the
                // total sector count is printed in hex.
                txtBoxInfo.Text += LocalizationHelper.Translate("", null) + CipherTableRegistry.SpecsByName[DevicesType.Text].WaitTime.ToString();
                txtBoxInfo.Text += LocalizationHelper.Translate("", null) + "  Total sector:"; //总扇区数
                txtBoxInfo.Text += CipherTableRegistry.SpecsByName[DevicesType.Text].SectorCount.ToString("X");
                txtBoxInfo.Text += Environment.NewLine;

                // An If1024SendType of 1 selects the first message; any other value selects the
                // second.
                if (CipherTableRegistry.SpecsByName[DevicesType.Text].If1024SendType == 1) {
                    txtBoxInfo.Text += LocalizationHelper.Translate("ConfigFileUsing_1024", null) + " 1024*4  Sending Rule ";
                }
                else {
                    txtBoxInfo.Text += LocalizationHelper.Translate("ConfigFileUsing_8", null) + "  1024*4  Sending Rule ";
                }
                txtBoxInfo.Text += LocalizationHelper.Translate("", null) + CipherTableRegistry.SpecsByName[DevicesType.Text].SendPackageNum.ToString();
                txtBoxInfo.Text += Environment.NewLine;
                txtBoxInfo.Text += Environment.NewLine;
                // byte.Parse succeeds here because the ID was already checked to be at most 255.
                session = new ProgrammingSession(byte.Parse(textBoxDeviceId.Text), serialPort1, hexFile, CipherTableRegistry.SpecsByName[DevicesType.Text]);
                // Inputs are disabled before the timers start, so the settings cannot change while
                // a tick or packet is being handled.
                DisableControls();//按钮不可用
                StartTimers();
            }
        }

        private void DisableControls() {
            btnFlash.Enabled = false;
            btnConnect.Enabled = false;
            textBoxFilePath.Enabled = false;
            textBoxDeviceId.Enabled = false;
            comboBoxPort.Enabled = false;
            comboBoxBaudRate.Enabled = false;
            DevicesType.Enabled = false;
            btnRefreshPorts.Enabled = false;
            btnFilePath.Enabled = false;
            // The context-menu item (tmiStop) is usable only during a run, where it stops the run
            // and re-enables the inputs.
            contextMenuStrip1.Items[0].Enabled = true;
            MenuST.Enabled = false;
        }

        /// <summary>
        /// Mirrors DisableControls and is called when the session finishes or fails, or when the
        /// run is stopped from the menu.
        /// </summary>
        private void EnableControls() {
            btnFlash.Enabled = true;
            btnConnect.Enabled = true;
            textBoxFilePath.Enabled = true;
            textBoxDeviceId.Enabled = true;
            comboBoxPort.Enabled = true;
            comboBoxBaudRate.Enabled = true;
            DevicesType.Enabled = true;
            btnRefreshPorts.Enabled = true;
            btnFilePath.Enabled = true;
            contextMenuStrip1.Items[0].Enabled = false;
            MenuST.Enabled = true;
        }

        /// <summary>
        /// timer1 ticks on the UI thread; timeoutTimer raises Elapsed on a thread-pool thread.
        /// </summary>
        private void StartTimers() {
            timer1.Enabled = true;
            timeoutTimer.Start();
        }

        private void StopTimers() {
            timer1.Enabled = false;
            timeoutTimer.Stop();
        }

        /// <summary>
        /// Runs every 50 ms on the UI thread, so it can re-enable controls directly.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e) {
            UpdateProgress();
            if (session.GetStage() == Command.enm_Finish ||
                session.GetStage() == Command.enm_Fail) {
                EnableControls();
                StopTimers();
            }
        }
        #endregion

        #region 代码块：串口数据处理
        /// <summary>
        /// Runs on the serial port's worker thread. Packets count only while timer1 is on, that is,
        /// during a run.
        /// </summary>
        private void serialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e) {//接收到数据

            byte[] array = serialHelper.ReadPacket(serialPort1);
            if (array != null && timer1.Enabled) {
                // Stopping and restarting the timer resets the 1.5 s silence countdown for each
                // packet.
                timeoutTimer.Stop();
                session.ProcessResponse(array, CipherTableRegistry.SpecsByName[GetDeviceType]);
                timeoutTimer.Start();
            }
        }
        #endregion

        #region 代码块：其他
        // 耗时统计
        private void UpdateProgress() {
            // 20 ticks of 50 ms each make one second of displayed time.
            if (++tickCount >= 20) {
                tickCount = 0;
                elapsedTime = elapsedTime.AddSeconds(1.0);
                lblSecond.Text = elapsedTime.Minute.ToString("00") + ":" + elapsedTime.Second.ToString("00");
            }
            // Integer percentage: for example packet 37 of 148 gives 3700 / 148 = 25.
            progressBar.Value = session.GetCurrentPacketIndex() * 100 / hexFile.packets.Count;
            if (session.GetStage() == Command.enm_Program) {
                if (lastPacketIndex < session.GetCurrentPacketIndex() && session.GetCurrentPacketIndex() < hexFile.packets.Count) {
                    // Up to 53 two-character markers (106 characters) are appended; on the next
                    // advance they are all removed and appending starts again.
                    if (progressText.Length < 106) {
                        // Bit 1 of byte 20 of the current packet gives 0 or 2; in base 2 that is
                        // "0" or "10", and after padding each marker is "00" or "10".
                        string text = Convert.ToString((hexFile.packets[session.GetCurrentPacketIndex()][20] & 2), 2).PadLeft(2, '0');
                        progressText += text;
                        txtBoxInfo.AppendText(text);
                    }
                    else {
                        RemoveProgressText();
                    }
                }
            }
            else {
                // Outside the Program stage, any markers are taken out of the log.
                if (progressText != "") {
                    RemoveProgressText();
                }
            }
            lastPacketIndex = session.GetCurrentPacketIndex();
        }

        /// <summary>
        /// Both timers stop; because timer1 is then off, serialPort1_DataReceived ignores later
        /// packets.
        /// </summary>
        private void tmiStop_Click(object sender, EventArgs e) {
            StopTimers();
            EnableControls();
            if (progressText != "") {
                RemoveProgressText();
            }
            txtBoxInfo.Text += LocalizationHelper.Translate("UpdateFirm", null) + Environment.NewLine;
        }

        /// <summary>
        /// Takes the appended markers out of the log: progressText must equal exactly what was
        /// appended, and only its last occurrence is removed, so the same digits elsewhere stay.
        /// </summary>
        private void RemoveProgressText() {
            txtBoxInfo.Text = txtBoxInfo.Text.Remove(txtBoxInfo.Text.LastIndexOf(progressText, StringComparison.Ordinal), progressText.Length);
            progressText = "";
        }
        #endregion

        private void Form1_Closing(object sender, FormClosingEventArgs e) {
            // Ends the whole process, including the serial and timer threads.
            Environment.Exit(0);
        }

        private void English1_Click(object sender, EventArgs e) {
            LocalizationHelper.SetLanguage(EnmLanguage.En);
            // Reapplying the resources can reset btnConnect's caption, and btnConnect_TextChanged
            // corrects it while the port is open.
            LocalizationHelper.ApplyResources(this, typeof(Form1));
        }

        private void simple1_Click(object sender, EventArgs e) {
            LocalizationHelper.SetLanguage(EnmLanguage.zh_CN);
            LocalizationHelper.ApplyResources(this, typeof(Form1));
        }

        private void btnConnect_TextChanged(object sender, EventArgs e) {
            // While the port is open, a caption reset to the connect text is turned back into the
            // disconnect text and Flash is re-enabled. MenuST is disabled during a run, so this
            // cannot happen mid-run.
            if (portOpened) {
                if (btnConnect.Text == LocalizationHelper.Translate("OnConnect", null)) {
                    btnConnect.Text = LocalizationHelper.Translate("DisOnConnect", null);
                }
                if (!btnFlash.Enabled) {
                    btnFlash.Enabled = true;
                }
            }
        }

        public static bool IsChineseSimple() {
            // Only the exact culture name "zh-CN" selects Chinese; every other culture gets
            // English.
            return Thread.CurrentThread.CurrentCulture.Name == "zh-CN";
        }

        private void label2_Click(object sender, EventArgs e) {
            // Reloads ProtocolConfig.ini and rebuilds the list while keeping the same selected
            // position; if the reload fails, the previous specs are listed again.
            int selectedIndex = DevicesType.SelectedIndex;
            LoadProtocolConfig(Application.StartupPath + @"\ProtocolConfig.ini");
            DevicesType.Items.Clear();
            foreach (string text in CipherTableRegistry.SpecsByName.Keys) {
                DevicesType.Items.Add(text);
            }
            DevicesType.SelectedIndex = selectedIndex;
        }

        private void textBoxFilePath_MouseHover(object sender, EventArgs e) {
            toolTip1.SetToolTip(textBoxFilePath, textBoxFilePath.Text);
        }

        // 类型
        public static string GetDeviceType {
            // Null until the first Flash click.
            get { return deviceType; }
        }

        // 串口号
        public static string GetPortName {
            get { return portName; }
        }

        // 设备ID
        public static int GetDeviceID {
            get { return deviceId; }
        }

        // 波特率
        public static int GetBaudRate {
            get { return baudRate; }
        }

        //--------------------------------------通用方法---------------------------------------
        private void AppendInfoText(string text) {
            // Called off the UI thread, it re-enters itself on the UI thread through SetInfoText;
            // Invoke blocks the caller until the text is appended.
            if (txtBoxInfo.InvokeRequired) {
                txtBoxInfo.Invoke(SetInfoText, new object[] { text });
                return;
            }
            txtBoxInfo.Text += text;
        }

        private DialogResult AskUser() {
            // From another thread the call runs again on the UI thread, and the DialogResult comes
            // back as Invoke's return value.
            if (base.InvokeRequired) {
                return (DialogResult)base.Invoke(ShowAsk);
            }
            // The dialog is modal, owned by this form and kept on top; it is disposed after its
            // result is read.
            using (Form form = new Form_Ask()) {
                form.TopMost = true;
                form.ShowDialog(this);
                return form.DialogResult;
            }
        }

        private void InvokeEnableControls() {
            // Invoke is synchronous, so the timeout thread waits until the controls have been
            // re-enabled.
            if (base.InvokeRequired) {
                base.Invoke(enableControlsAction);
                return;
            }
            EnableControls();
        }

        private void InvokeStopTimers() {
            // Same marshalling as InvokeEnableControls: the timeout thread waits until both timers
            // have stopped.
            if (base.InvokeRequired) {
                base.Invoke(stopTimersAction);
                return;
            }

            StopTimers();
        }
    }
}
