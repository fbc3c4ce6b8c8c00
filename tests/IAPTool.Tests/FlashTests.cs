/*
 * Runs the window end to end against a device process started through StartDevice: connect, pick a
 * firmware, press Flash, then check the log, progress bar and device. The first test lets the run
 * complete and compares the image the device writes at reset with the sample's blocks. The second
 * holds the device after one program packet and checks that the log menu's Stop ends the run and
 * gives the inputs back. Each test presses Connect again before killing the device.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static IAPTool.Tests.TestProgram;

namespace IAPTool.Tests {
    public class FlashTests {
        [Fact]
        public void FlashingWritesTheFileIntoTheDevice() {
            string image = Path.Combine(Folder, "device-image.txt");
            // Deleted first so the final comparison reads only what this run's device wrote.
            File.Delete(image);
            WithWindow("zh-CN", form => {
                using (var device = StartDevice("image=" + image)) {
                    Get<Button>(form, "btnConnect").PerformClick();
                    // The session's thread speaks the window's language, also after a switch.
                    Get<ToolStripMenuItem>(form, "English1").PerformClick();
                    Flash(form);
                    // The run is over once timer1 stops; Flash must then be usable again.
                    Pump(() => !Get<Timer>(form, "timer1").Enabled);
                    Assert.True(Get<Button>(form, "btnFlash").Enabled);
                    Get<Button>(form, "btnConnect").PerformClick();
                    device.Kill();
                }
                string log = Get<TextBox>(form, "txtBoxInfo").Text;
                string[] stages = { "Device information", "Erasing", "Writing", "Verifying", "Restarting", "Done" };
                // Sorting the stage names by where they first appear and keeping only the present
                // ones must give the full list. This requires every stage to appear, and in this
                // order; a missing "Verifying" leaves five names and fails.
                Assert.Equal(stages, stages.OrderBy(stage => log.IndexOf(stage)).Where(stage => log.Contains(stage)));
                // The progress bar ends full.
                Assert.Equal(100, Get<ProgressBar>(form, "progressBar").Value);
            });
            // At reset the device writes one line per block, with the address as eight hex digits,
            // a space and the data in hex. These lines must equal the blocks read from the sample.
            Assert.Equal(Blocks(HexFileLoaderTests.Sample).Select(block => block.Key.ToString("X8") + " " + string.Concat(block.Value.Select(b => b.ToString("X2")))),
                File.ReadAllLines(image));
        }

        [Fact]
        public void TheLogMenuStopsARunAndEnablesTheInputs() {
            // Without the sample's record at 3E8080, packet 1 starts with a gap: its byte 20 is FF,
            // so its progress marker reads "10", the digits that start the header's "1024".
            string firmware = Path.ChangeExtension(Path.GetTempFileName(), ".tui");
            File.WriteAllText(firmware, File.ReadAllText(HexFileLoaderTests.Sample).Replace(":108080007F5C7C2999FDAFE593253CD654AF4DFA32\r\n", ""));
            WithWindow("zh-CN", form => {
                // stall=1 makes the device answer only the first program packet, so the run is
                // still writing when Stop is pressed; image=/dev/null discards the reset image.
                using (var device = StartDevice("stall=1", "image=/dev/null")) {
                    Get<Button>(form, "btnConnect").PerformClick();
                    Flash(form, firmware);
                    TextBox log = Get<TextBox>(form, "txtBoxInfo");
                    Pump(() => log.Text.EndsWith("写入中..." + Environment.NewLine + "10"));
                    Get<ToolStripMenuItem>(form, "tmiStop").PerformClick();
                    // Stop halts the timer, re-enables the file, device-type and Flash inputs,
                    // disables itself and logs the stop.
                    Assert.False(Get<Timer>(form, "timer1").Enabled);
                    Assert.True(Get<Button>(form, "btnFlash").Enabled && Get<TextBox>(form, "textBoxFilePath").Enabled && Get<ComboBox>(form, "DevicesType").Enabled);
                    Assert.False(Get<ToolStripMenuItem>(form, "tmiStop").Enabled);
                    Assert.EndsWith("写入中..." + Environment.NewLine + "已停止升级", log.Text.TrimEnd());
                    // The header printed before the packets stays in the log.
                    Assert.Contains(" 1024*4  Sending Rule 1", log.Text);
                    Get<Button>(form, "btnConnect").PerformClick();
                    device.Kill();
                }
            });
        }

        /// <summary>Picks the firmware, the sample unless another is given, and presses Flash, as the user does once connected.</summary>
        private static void Flash(Form1 form, string firmware = null) {
            Get<TextBox>(form, "textBoxFilePath").Text = firmware ?? HexFileLoaderTests.Sample;
            Get<Button>(form, "btnFlash").PerformClick();
            // Flash is disabled at once, showing that the run started.
            Assert.False(Get<Button>(form, "btnFlash").Enabled);
        }
    }
}
