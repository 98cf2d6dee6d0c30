using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DongleParameter;
using PresetFiles;
using SpectrumAnalyzer.LimitLine;
using SpectrumAnalyzer.Marker;
using Xunit;
using Folders = SystemFolder.FoldersOperation;

namespace DORMEVAN.Tests
{
    /// <summary>
    /// Jobs 19-22: presets, Save config, Hardcopy and the VSA2017's System keys.
    /// </summary>
    public class FilesTests
    {
        [DllImport("libwinstub.so")]
        static extern int stub_last_command(string serial, string what, byte[] buf, int len);

        static string Last_Command(string what)
        {
            var buf = new byte[8192];
            int n = stub_last_command(FormHost.VSA2017Serial, what, buf, buf.Length);
            return n < 0 ? null : Encoding.ASCII.GetString(buf, 0, n);
        }

        static string Unix(string path)
        {
            return path.Replace('\\', '/');
        }

        static string PresetFolder(int index)
        {
            return Folders.SettingsFolderPath + Folders.PresetFolderPath + "\\CN63800001" + Folders.PresetSubFolderPath[index];
        }

        static FormHost Connected_VSA2017()
        {
            var host = new FormHost(FormHost.VSA2017Serial);
            Assert.True(host.WaitUntil(() => host.Field<Label[]>("lblDeviceStatus")[0].Text == "Connected"));
            return host;
        }

        /// <summary>
        /// Opens a system panel and presses the soft key whose caption starts with the text.
        /// </summary>
        static void Press(FormHost host, string system, string softKey)
        {
            host.Field<Button[]>("btnSystem").First(b => b.Text == system).PerformClick();
            host.Field<Button[]>("btnSecondFunction").First(b => b.Visible && b.Text.StartsWith(softKey)).PerformClick();
            FormHost.Pump(100);
        }

        /// <summary>
        /// Types a value into the input box a soft key opened and presses the Enter key with that caption start.
        /// </summary>
        static void Enter(FormHost host, string value, string enterKey)
        {
            host.Field<TextBox>("txtInput").Text = value;
            host.Field<Button[]>("btnEnter").First(b => b.Text.StartsWith(enterKey)).PerformClick();
            FormHost.Pump(100);
        }

        [Fact]
        public void Save_config_then_Preset_loads_back_the_parameters_and_markers()
        {
            using (var host = Connected_VSA2017())
            {
                var dongle = host.Field<DORMEVANDongleInfo>("curDORMEVANDongle");
                host.Field<Button[]>("btnFunction").First(b => b.Text == "Frequency").PerformClick();
                host.Field<Button[]>("btnSecondFunction").First(b => b.Visible && b.Text.StartsWith("Center Freq")).PerformClick();
                Enter(host, "1500", "MHz");
                dongle.VSA2017Para.AmplitudeOffset = 3.5;
                MarkFunction.MarkerOfSpectrumAnalyzer[1].Enable = true;
                MarkFunction.MarkerOfSpectrumAnalyzer[1].SeriesIndex = 2;
                MarkFunction.DeltaMarkerOfSpectrumAnalyzer[0].EndMarkerIndex = 1;
                string config = Last_Command("config");

                Press(host, "Save", "ALL");
                var option = host.Field<SaveConfigInfo>("SaveOption");
                Assert.True(option.ParameterOption && option.MarksOption && option.DeltaMarksOption && option.LimitLineOption);
                // What Save Config hands Save_Preset_Files with ALL on: Preset2 picked, named as the folder picker names it.
                SavePresetFiles.General.Save_Preset_Files(new PresetFilesOption
                {
                    DORMEVANDongle = dongle,
                    Marker = MarkFunction.MarkerOfSpectrumAnalyzer,
                    DeltaMarker = MarkFunction.DeltaMarkerOfSpectrumAnalyzer,
                    LimitLine = LimitLineFunction.LimitLines
                }, Unix(PresetFolder(1)));
                Assert.True(File.Exists(Unix(PresetFolder(1)) + "/Preset2_Para.txt"));

                Press(host, "Preset", "Default");
                Assert.Equal(1000000000UL, dongle.VSA2017Para.CenterFrequency);
                Assert.Equal(0, dongle.VSA2017Para.AmplitudeOffset);
                Assert.False(MarkFunction.MarkerOfSpectrumAnalyzer[1].Enable);

                Press(host, "Preset", "Preset2");
                Assert.Equal(1500000000UL, dongle.VSA2017Para.CenterFrequency);
                Assert.Equal(3.5, dongle.VSA2017Para.AmplitudeOffset);
                Assert.True(MarkFunction.MarkerOfSpectrumAnalyzer[1].Enable);
                Assert.Equal(2, MarkFunction.MarkerOfSpectrumAnalyzer[1].SeriesIndex);
                Assert.Equal(1, MarkFunction.DeltaMarkerOfSpectrumAnalyzer[0].EndMarkerIndex);
                Assert.Equal(config, Last_Command("config"));
                Folders.Delete_All_Folders_And_Files(PresetFolder(1));
            }
        }
    }
}
