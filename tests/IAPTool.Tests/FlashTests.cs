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
            File.Delete(image);
            WithWindow("zh-CN", form => {
                using (var device = StartDevice("image=" + image)) {
                    Get<ComboBox>(form, "Com_Bf").SelectedItem = Port;
                    Get<Button>(form, "OnConnect").PerformClick();
                    // The session's thread speaks the window's language, also after a switch.
                    Get<ToolStripMenuItem>(form, "English1").PerformClick();
                    Get<TextBox>(form, "textBoxFilePath").Text = HexFileLoaderTests.Sample;
                    Get<Button>(form, "btnRefresh").PerformClick();
                    Assert.False(Get<Button>(form, "btnRefresh").Enabled);
                    Pump(() => !Get<Timer>(form, "timer1").Enabled);
                    Assert.True(Get<Button>(form, "btnRefresh").Enabled);
                    Get<Button>(form, "OnConnect").PerformClick();
                    device.Kill();
                }
                string log = Get<TextBox>(form, "txtBoxInfo").Text;
                string[] stages = { "Device information", "Erasing", "Writing", "Verifying", "Restarting", "Done" };
                Assert.Equal(stages, stages.OrderBy(stage => log.IndexOf(stage)).Where(stage => log.Contains(stage)));
                Assert.Equal(100, Get<ProgressBar>(form, "SourceCode").Value);
            });
            Assert.Equal(Blocks(HexFileLoaderTests.Sample).Select(block => block.Key.ToString("X8") + " " + string.Concat(block.Value.Select(b => b.ToString("X2")))),
                File.ReadAllLines(image));
        }
    }
}
