/*
 * Drives the main window on a UI thread of its own, reaching its controls through private fields
 * and raising their events through On... methods, and checks captions per culture, the port and
 * device lists, a failed connect, file picking and its stored path, device ID input, the language
 * menu, the settings reload and the process exit. Each test opens a fresh window through
 * WithWindow, so state carries from one window to the next only through files such as config.ini
 * and ProtocolConfig.ini. A dialog that a click opens is handled by WhenDialogOpens, which is
 * armed before that click.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Configuration;
using Xunit;
using static IAPTool.Tests.TestProgram;

namespace IAPTool.Tests {
    public class MainWindowTests {
        [Fact]
        public void OpensInTheUserLanguageWithPortsBaudRateAndDeviceTypes() {
            WithWindow("zh-CN", form => {
                Assert.Equal("连接", Get<Button>(form, "btnConnect").Text);
                // Port is /dev/ttyUSB0, so this check needs that device on the machine running the
                // tests.
                Assert.Contains(Port, Get<ComboBox>(form, "comboBoxPort").Items.Cast<string>());
                Assert.Equal("115200", Get<ComboBox>(form, "comboBoxBaudRate").Text);
                // The names are section headers of ProtocolConfig.ini; the reload test below adds
                // a type by adding a section.
                Assert.Equal(new[] { "Model28066", "Model28069" }, Get<ComboBox>(form, "DevicesType").Items.Cast<string>());
            });
            WithWindow("en-US", form => Assert.Equal("Connect", Get<Button>(form, "btnConnect").Text));
        }

        [Fact]
        public void RefreshRefillsThePortList() {
            WithWindow("zh-CN", form => {
                ComboBox ports = Get<ComboBox>(form, "comboBoxPort");
                // Clearing first proves that the refresh fills the list itself and does not just
                // keep the old items.
                ports.Items.Clear();
                Get<Button>(form, "btnRefreshPorts").PerformClick();
                // Both sides are sorted, so the order the port names come in does not matter.
                Assert.Equal(SerialPort.GetPortNames().OrderBy(name => name), ports.Items.Cast<string>().OrderBy(name => name));
                Assert.Equal(0, ports.SelectedIndex);
            });
        }

        [Fact]
        public void APortThatCannotOpenShowsTheMessageAndLeavesTheButton() {
            WithWindow("zh-CN", form => {
                ComboBox ports = Get<ComboBox>(form, "comboBoxPort");
                // Items.Add returns the new item's index, so this adds a port name that cannot be
                // opened and selects it in one step.
                ports.SelectedIndex = ports.Items.Add("/dev/ttyUSB9");
                string message = null;
                // The handler reads the failure text and closes the dialog, so the click below can
                // return.
                WhenDialogOpens(dialog => {
                    message = Get<Label>(dialog, "label1").Text;
                    dialog.Close();
                });
                Get<Button>(form, "btnConnect").PerformClick();
                Assert.Equal("打开串口失败", message);
                // A failed open leaves the window disconnected: the caption is still the connect
                // one and the port list stays enabled.
                Assert.Equal("连接", Get<Button>(form, "btnConnect").Text);
                Assert.True(ports.Enabled);
            });
        }

        [Fact]
        public void APickedFileIsShownAndStoredAndTheNextStartOpensItsFolder() {
            string file = Path.Combine(Folder, "data", "sample.tui");
            WithWindow("zh-CN", form => {
                WhenDialogOpens(dialog => {
                    // In the file dialog, the file name box is the combo box that starts empty,
                    // and the full path typed there is what Open picks.
                    dialog.Controls.OfType<ComboBox>().First(box => box.Text == "").Text = file;
                    dialog.Controls.OfType<Button>().First(button => button.Text == "Open").PerformClick();
                });
                Get<Button>(form, "btnFilePath").PerformClick();
                TextBox path = Get<TextBox>(form, "textBoxFilePath");
                Assert.Equal(file, path.Text);
                // The tooltip is set when the mouse hovers, so hovering comes before reading it.
                Raise(path, "OnMouseHover", EventArgs.Empty);
                Assert.Equal(file, Get<ToolTip>(form, "toolTip1").GetToolTip(path));
            });
            // This is read after the first window is disposed, so the path was stored under
            // section 配置, key Factory, by then.
            Assert.Equal(file, new IniFile(Path.Combine(Folder, "config.ini")).ReadValue("配置", "Factory"));
            // A second window reads the stored path back and opens the file dialog in the file's
            // folder.
            WithWindow("zh-CN", form => Assert.Equal(Path.GetDirectoryName(file), Get<OpenFileDialog>(form, "openFileDialog1").InitialDirectory));
        }

        [Fact]
        public void TheDeviceIdTakesDigitsOnlyAndIsPaddedToThree() {
            WithWindow("zh-CN", form => {
                TextBox id = Get<TextBox>(form, "textBoxDeviceId");
                // Of a digit, a letter, a minus and a backspace, only the digit and the backspace
                // pass; the others come back Handled, so the box does not take them.
                foreach (char key in "7a-\b") {
                    KeyPressEventArgs press = new KeyPressEventArgs(key);
                    Raise(id, "OnKeyPress", press);
                    Assert.Equal(!char.IsDigit(key) && key != '\b', press.Handled);
                }
                id.Text = "7";
                Raise(id, "OnLeave", EventArgs.Empty);
                // Leaving the box pads the value on the left to three digits: 7 becomes 007.
                Assert.Equal("007", id.Text);
                // Three digits past one byte are refused when Flash is pressed, and no run starts.
                id.Text = "300";
                // Connecting and giving a file first lets Flash get as far as checking the ID.
                Get<Button>(form, "btnConnect").PerformClick();
                Get<TextBox>(form, "textBoxFilePath").Text = HexFileLoaderTests.Sample;
                Get<Button>(form, "btnFlash").PerformClick();
                // Trim drops the line break that may come with the info text.
                Assert.Equal("设备ID错误 (0-255)", Get<TextBox>(form, "txtBoxInfo").Text.Trim());
                Assert.True(Get<Button>(form, "btnFlash").Enabled);
                // Disconnects again, so the window is disposed with the port closed.
                Get<Button>(form, "btnConnect").PerformClick();
            });
        }

        [Fact]
        public void TheLanguageMenuSwitchesEveryCaptionBothWaysAndConnectStillWorks() {
            WithWindow("zh-CN", form => {
                Button connect = Get<Button>(form, "btnConnect");
                // English1 switches to English and simple1 switches back; every caption checked
                // must follow in both directions.
                Get<ToolStripMenuItem>(form, "English1").PerformClick();
                Assert.Equal(new[] { "Language", "Connect", "Device", "Firmware", "Flash" },
                    new[] { Get<ToolStripMenuItem>(form, "菜单ToolStripMenuItem").Text, connect.Text, Get<Label>(form, "label2").Text, Get<Label>(form, "label1").Text, Get<Button>(form, "btnFlash").Text });
                Assert.Equal("IAPTool firmware update", form.Text);
                // A connect after the switch still works, and its caption is in the new language.
                connect.PerformClick();
                Assert.Equal("Disconnect", connect.Text);
                Get<ToolStripMenuItem>(form, "simple1").PerformClick();
                // Switching back while connected shows the Chinese disconnect caption, not
                // connect, so the switch keeps the connected state.
                Assert.Equal(new[] { "语言", "断开", "设备类型", "固件", "烧录" },
                    new[] { Get<ToolStripMenuItem>(form, "菜单ToolStripMenuItem").Text, connect.Text, Get<Label>(form, "label2").Text, Get<Label>(form, "label1").Text, Get<Button>(form, "btnFlash").Text });
                // Flash stays enabled across the switch while the port is connected.
                Assert.True(Get<Button>(form, "btnFlash").Enabled);
                connect.PerformClick();
                Assert.Equal("连接", connect.Text);
            });
        }

        [Fact]
        public void TheDeviceTypeLabelReloadsTheSettingsAndKeepsTheSelection() {
            string settings = Path.Combine(Folder, "ProtocolConfig.ini");
            // The file is shared by every test, so its text is saved here and written back in
            // finally, even when an assertion fails.
            string original = File.ReadAllText(settings);
            try {
                WithWindow("zh-CN", form => {
                    ComboBox types = Get<ComboBox>(form, "DevicesType");
                    types.SelectedIndex = 1;
                    // The copy runs from the first SectorNum= up to the [Model28069] header, which
                    // gives the new section the keys of the section before that header.
                    File.AppendAllText(settings, "\n[Model28069 Boot]\n" + original.Substring(original.IndexOf("SectorNum="), original.IndexOf("[Model28069]") - original.IndexOf("SectorNum=")));
                    // A click on the device type label reloads the file.
                    Raise(Get<Label>(form, "label2"), "OnClick", EventArgs.Empty);
                    Assert.Equal(new[] { "Model28066", "Model28069", "Model28069 Boot" }, types.Items.Cast<string>());
                    // After the reload the type that was picked is still picked, at index 1.
                    Assert.Equal(1, types.SelectedIndex);
                    // A value that does not parse keeps the table as it was.
                    File.WriteAllText(settings, original.Replace("SendSpeedMs=2", "SendSpeedMs=two"));
                    Raise(Get<Label>(form, "label2"), "OnClick", EventArgs.Empty);
                    // Still three items: the table from the previous reload is kept.
                    Assert.Equal(3, types.Items.Count);
                });
            }
            finally {
                File.WriteAllText(settings, original);
            }
        }

        [Fact]
        public void ClosingTheWindowEndsTheProcess() {
            // The window list taken before the start lets the program's new window be told apart
            // from windows that were already open.
            string before = Run("wmctrl", "-l");
            // The real IAPTool.exe runs in its own mono process from the test folder, so its exit
            // can be watched.
            using (Process program = Process.Start(new ProcessStartInfo("mono", "IAPTool.exe") { WorkingDirectory = Folder, UseShellExecute = false })) {
                try {
                    // The window manager asks the program's window to close, as its close button does.
                    string window = null;
                    // The first field of a wmctrl -l line is the window ID, taken on the next
                    // line.
                    Wait(() => (window = Run("wmctrl", "-l").Split('\n').FirstOrDefault(line => line.Contains("IAPTool") && !before.Contains(line))) != null);
                    // -i takes the ID as a number, and -c asks that window to close.
                    Run("wmctrl", "-i -c " + window.Split(' ')[0]);
                    Assert.True(program.WaitForExit(10000));
                    // Closing through the window must end the process with exit code 0 within 10
                    // seconds.
                    Assert.Equal(0, program.ExitCode);
                }
                finally {
                    // A process that is still running is killed, so no program outlives the test.
                    if (!program.HasExited) {
                        program.Kill();
                    }
                }
            }
        }

        /// <summary>Runs action on the first dialog that opens over the main window.</summary>
        private static void WhenDialogOpens(Action<Form> action) {
            // A Windows Forms timer ticks on the thread that started it, and only while that
            // thread is handling messages, as it does while a dialog is open over the window.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, args) => {
                // Any open form that is not Form1 is taken as the dialog.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => !(form is Form1));
                if (dialog != null) {
                    // The timer is disposed before the action runs, so the action runs only once.
                    timer.Dispose();
                    action(dialog);
                }
            };
            timer.Start();
        }

        private static string Run(string command, string arguments) {
            using (Process process = Process.Start(new ProcessStartInfo(command, arguments) { UseShellExecute = false, RedirectStandardOutput = true })) {
                // All output is read before waiting for the exit, so a full pipe cannot stall the
                // child process.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
