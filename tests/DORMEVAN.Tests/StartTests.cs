/*
 * Checks the main form's state right after it opens: the title, the sizes of its button arrays,
 * the spectrum chart's left-axis range, the disabled panels, the empty serial-number list and a
 * settings file on disk. It then shrinks the form and runs the form's font-sizing methods through
 * reflection.
 */
using System.Linq;
using System.Windows.Forms;
using AxTeeChart;
using Xunit;

namespace DORMEVAN.Tests
{
    public class StartTests
    {
        [Fact]
        public void Opens_with_every_control_and_no_dongle_leaves_the_panels_disabled()
        {
            // The using block disposes the host even when an assertion fails.
            using (var host = new FormHost())
            {
                Assert.Equal("DORMEVAN - Zenverix Technologies CORP", host.Form.Text);
                // Field looks members up by a name string, so renaming a form field breaks these
                // lookups at run time, not at compile time.
                Assert.Equal(20, host.Field<Button[]>("btnFunction").Length);
                Assert.Equal(9, host.Field<Button[]>("btnSystem").Length);
                Assert.Equal(18, host.Field<Button[]>("btnKey").Length);
                Assert.Equal(5, host.Field<Button[]>("btnEnter").Length);
                Assert.True(host.Button("Frequency").Visible);

                AxTChart chart = host.Field<AxTChart>("tchSpectralAnalysis");
                Assert.True(chart.Visible);
                Assert.Equal(0, chart.Axis.Left.Maximum);
                Assert.Equal(-80, chart.Axis.Left.Minimum);

                Assert.False(host.Field<Panel>("pnlFunctionButtons").Enabled);
                Assert.False(host.Field<Panel>("pnlKeyButtons").Enabled);
                // Only the first box in the serial-number array is checked for an empty list.
                Assert.Empty(host.Field<ComboBox[]>("cboDeviceSerialNumber")[0].Items);
                Assert.Equal("DORMEVAN USB Spectrum Analyzer", host.Field<Label>("lblSummary").Text);
                Assert.Equal("Stop", host.Field<Button[]>("btnSystem").Last().Text);
                // Backslashes are turned into forward slashes before the file name is appended.
                Assert.True(System.IO.File.Exists(SystemFolder.FoldersOperation.AdapterFolderPath.Replace('\\', '/') + "/settings.dat"));

                host.Form.ClientSize = new System.Drawing.Size(400, 300);   // narrow beside the screen: the font search ends at its least size
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // Invoking with null arguments fits a method that takes no parameters, and the
                // size it returns is passed on unchanged.
                object size = typeof(MainForm).GetMethod("Return_Best_FontSize", flags).Invoke(host.Form, null);
                // No assertion follows, so this step passes as long as neither method throws; an
                // exception thrown inside them surfaces wrapped in TargetInvocationException.
                typeof(MainForm).GetMethod("Set_Controls_Font", flags).Invoke(host.Form, new[] { size });
            }
        }
    }
}
