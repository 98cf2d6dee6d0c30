/*
 * Drives MainForm through the preset, Save config, Last settings, Hardcopy, Load Cal File and
 * System offset keys, then calls the preset, settings and calibration readers directly. Each UI
 * test opens a FormHost with a plugged serial and presses buttons by caption. It then checks
 * private form fields read by reflection, or the command the device last received, which
 * Last_Command fetches from the native library. The program's folder paths use backslashes, and
 * Unix turns them into forward slashes before File or Directory sees them. Tests share static
 * marker, limit-line and band state, and some restore files on disk for the tests after them.
 */
using System;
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
        /// <summary>
        /// Fills buf with the last command of the named kind for the given serial and returns its
        /// byte count; Last_Command reads a negative count as no command.
        /// </summary>
        [DllImport("libwinstub.so")]
        static extern int stub_last_command(string serial, string what, byte[] buf, int len);

        /// <summary>
        /// Returns the last command of the given kind sent to the VSA2017 serial, as ASCII text. A
        /// negative count becomes null, so comparing two reads can tell no command apart from an
        /// empty one.
        /// </summary>
        static string Last_Command(string what)
        {
            var buf = new byte[8192];
            int n = stub_last_command(FormHost.VSA2017Serial, what, buf, buf.Length);
            return n < 0 ? null : Encoding.ASCII.GetString(buf, 0, n);
        }

        static string Unix(string path)
        {
            // The program builds folder paths with backslashes, but on this platform only forward
            // slashes separate directories, so paths used with File and Directory here go through
            // this first.
            return path.Replace('\\', '/');
        }

        static string PresetFolder(int index)
        {
            // Joins the settings and preset roots, the first ten characters of VSA2017Serial
            // (CN63800001) and the indexed preset subfolder. Index 1 holds the Preset2_ files, as
            // the first test checks. The result still has backslashes, so wrap it in Unix before
            // touching files.
            return Folders.SettingsFolderPath + Folders.PresetFolderPath + "\\CN63800001" + Folders.PresetSubFolderPath[index];
        }

        /// <summary>
        /// The VSA2017 stand-in's calibration file, kept beside it in stubs/.
        /// </summary>
        static string Shipped_Calibration_File()
        {
            // Starts in the test assembly's folder and climbs one parent per pass until it finds a
            // folder with a stubs subfolder, so the shipped file is found at any build output
            // depth.
            string folder = Path.GetDirectoryName(typeof(FilesTests).Assembly.Location);
            while (!Directory.Exists(folder + "/stubs"))
            {
                folder = Path.GetDirectoryName(folder);
            }
            return folder + "/stubs/native/devices/Calibration/CN63800001/TA25_CN63800001_Cal.txt";
        }

        static void Edit(string file, string from, string to)
        {
            string text = File.ReadAllText(file);
            // Failing when the text is absent stops a mistyped pattern from leaving the file
            // unchanged while the test passes for the wrong reason.
            Assert.Contains(from, text);
            File.WriteAllText(file, text.Replace(from, to));
        }

        static FormHost Connected_VSA2017()
        {
            var host = new FormHost(FormHost.VSA2017Serial);
            // WaitUntil pumps messages for up to ten seconds until the first status label reads
            // Connected; a false result fails the test before any key is pressed.
            Assert.True(host.WaitUntil(() => host.Field<Label[]>("lblDeviceStatus")[0].Text == "Connected"));
            return host;
        }

        /// <summary>
        /// Opens a system panel and presses the soft key whose caption starts with the text.
        /// </summary>
        static void Press(FormHost host, string system, string softKey)
        {
            // First throws when nothing matches, so a missing caption fails at once. Of the soft
            // keys, only visible ones count, and the first whose caption starts with the text is
            // clicked.
            host.Field<Button[]>("btnSystem").First(b => b.Text == system).PerformClick();
            host.Field<Button[]>("btnSecondFunction").First(b => b.Visible && b.Text.StartsWith(softKey)).PerformClick();
            // The short pump lets the click's messages and follow-on UI updates run before the
            // caller reads any state.
            FormHost.Pump(100);
        }

        /// <summary>
        /// Types a value into the input box a soft key opened and presses the Enter key with that caption start.
        /// </summary>
        static void Enter(FormHost host, string value, string enterKey)
        {
            host.Field<TextBox>("txtInput").Text = value;
            // The unit key's caption picks the scale, so 1500 entered on MHz becomes 1500000000
            // Hz.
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
                // This 1500 MHz center is the 1500000000 Hz value checked after Preset2 loads.
                Enter(host, "1500", "MHz");
                dongle.VSA2017Para.AmplitudeOffset = 3.5;
                MarkFunction.MarkerOfSpectrumAnalyzer[1].Enable = true;
                MarkFunction.MarkerOfSpectrumAnalyzer[1].SeriesIndex = 2;
                MarkFunction.DeltaMarkerOfSpectrumAnalyzer[0].EndMarkerIndex = 1;
                // Keeps the configuration command that holds the 1.5 GHz center, so the Preset2
                // load can be shown to send the same one again.
                string config = Last_Command("config");

                // Pressing ALL under Save must switch on all four save options checked next.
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
                // The parameter file for preset index 1 is named Preset2_Para.txt.
                Assert.True(File.Exists(Unix(PresetFolder(1)) + "/Preset2_Para.txt"));

                // Default must put the center back to 1 GHz, the amplitude offset to 0 and marker
                // 2 off. The Preset2 checks below can then pass only if the load restores each
                // value.
                Press(host, "Preset", "Default");
                Assert.Equal(1000000000UL, dongle.VSA2017Para.CenterFrequency);
                Assert.Equal(0, dongle.VSA2017Para.AmplitudeOffset);
                Assert.False(MarkFunction.MarkerOfSpectrumAnalyzer[1].Enable);

                // Loading Preset2 must restore every value changed above and resend the exact
                // configuration command captured earlier.
                Press(host, "Preset", "Preset2");
                Assert.Equal(1500000000UL, dongle.VSA2017Para.CenterFrequency);
                Assert.Equal(3.5, dongle.VSA2017Para.AmplitudeOffset);
                Assert.True(MarkFunction.MarkerOfSpectrumAnalyzer[1].Enable);
                Assert.Equal(2, MarkFunction.MarkerOfSpectrumAnalyzer[1].SeriesIndex);
                Assert.Equal(1, MarkFunction.DeltaMarkerOfSpectrumAnalyzer[0].EndMarkerIndex);
                Assert.Equal(config, Last_Command("config"));
                // Removes the Preset2 folder so a later run does not start with it.
                Folders.Delete_All_Folders_And_Files(PresetFolder(1));
            }
        }

        [Fact]
        public void Last_settings_switch_writes_settings_dat_and_the_settings_come_back_on_the_next_start()
        {
            // settings.dat sits in the preset root, under the first ten characters of the serial.
            // The folder is created and the file forced to False, so the key press has a known
            // state to toggle from.
            string settings = Unix(Folders.SettingsFolderPath + Folders.PresetFolderPath) + "/CN63800001/settings.dat";
            Directory.CreateDirectory(Path.GetDirectoryName(settings));
            File.WriteAllText(settings, "LastSettings,False");
            using (var host = Connected_VSA2017())
            {
                Press(host, "Preset", "Last settings");
                // The toggle is written at once, so True is on disk before the form closes.
                Assert.Equal("LastSettings,True", File.ReadAllText(settings).Trim());
                Press(host, "System", "Amp Offset");
                Enter(host, "7", "Enter");
            }
            using (var host = Connected_VSA2017())
            {
                // A fresh MainForm must start with the offset of 7 and the switch on. Pressing
                // Last settings again turns it off and writes False.
                Assert.Equal(7, host.Field<DORMEVANDongleInfo>("curDORMEVANDongle").VSA2017Para.AmplitudeOffset);
                Assert.True(host.Field<bool>("bLastSetting"));
                Press(host, "Preset", "Last settings");
                Assert.Equal("LastSettings,False", File.ReadAllText(settings).Trim());
            }

            // The DORMEVAN2012 comes back running at its last amplitude, on a start whose band list is still empty.
            settings = settings.Replace("CN63800001", "CN41800001");
            // The same file for the DORMEVAN2012 serial, whose first ten characters are
            // CN41800001, set to True so that its next start restores its last state.
            Directory.CreateDirectory(Path.GetDirectoryName(settings));
            File.WriteAllText(settings, "LastSettings,True");
            using (var host = SettingsTests.Connected(FormHost.DORMEVAN2012Serial))
            {
                // Amplitude index 4 is the value the following start must bring back.
                host.Field<DORMEVANDongleInfo>("curDORMEVANDongle").DORMEVAN2012Para.Amplitude = 4;
            }
            DORMEVAN2012.FrequencyBand.Clear();
            // This host is built without waiting for Connected. A filling trace and a last system
            // key that reads Run show the dongle started up running.
            using (var host = new FormHost(FormHost.DORMEVAN2012Serial))
            {
                var trace = host.Field<AxTeeChart.AxTChart>("tchSpectralAnalysis").Series(2);
                Assert.True(host.WaitUntil(() => trace.Count > 0));
                Assert.StartsWith("Run", host.Field<Button[]>("btnSystem").Last().Text);
                // The restored amplitude index must map to -20 in AmplitudeArray.
                Assert.Equal(-20, DORMEVAN2012.AmplitudeArray[host.Field<DORMEVANDongleInfo>("curDORMEVANDongle").DORMEVAN2012Para.Amplitude]);
            }
            // Switches restoring off again, so other tests with this serial do not start from the
            // saved state.
            File.WriteAllText(settings, "LastSettings,False");
        }

        [Fact]
        public void Hardcopy_writes_a_JPEG_of_the_main_display()
        {
            // No serial is plugged, so the capture needs no device; images go to the default
            // subfolder of the hardcopy root.
            string folder = Unix(Folders.HardcopyFolderPath + Folders.DefaultFolderPath);
            using (var host = new FormHost())
            {
                // Listing the JPEGs first lets Except pick out the new file; Single fails if the
                // click wrote none, or more than one.
                string[] before = Directory.GetFiles(folder, "*.jpg");
                host.Field<Button[]>("btnSystem").First(b => b.Text == "Hardcopy").PerformClick();
                Assert.Equal("Saved successfully!", host.Field<Label>("lblMessage").Text);
                string file = Directory.GetFiles(folder, "*.jpg").Except(before).Single();
                Panel panel = host.Field<Panel>("pnlMainDisplay");
                using (var image = new Bitmap(file))
                {
                    // The image must be exactly the main display panel's size in pixels.
                    Assert.Equal(panel.Size, image.Size);
                    // Samples every third pixel each way and masks each ARGB value with 0xF0F0F0.
                    // The mask drops alpha and the low four bits of each channel, so 0x12345678
                    // becomes 0x305070 and slight shading does not count as a new colour. More
                    // than 30 distinct values shows a drawn display, not a blank one.
                    int colours = Enumerable.Range(0, image.Width / 3).SelectMany(x => Enumerable.Range(0, image.Height / 3)
                        .Select(y => image.GetPixel(3 * x, 3 * y).ToArgb() & 0xF0F0F0)).Distinct().Count();
                    Assert.True(colours > 30, colours + " colours");
                }
                // Deleting the file keeps the next run's before-and-after check down to a single
                // new file.
                File.Delete(file);
            }
        }

        [Fact]
        public void Load_Cal_File_sends_the_table_to_the_VSA2017_and_a_malformed_file_is_refused()
        {
            string shipped = Shipped_Calibration_File();
            string file = Unix(Folders.CalibrationFolderPath) + "/CN63800001/TA25_CN63800001_Cal.txt";
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Overwrites any earlier copy, so every run loads the shipped table.
            File.Copy(shipped, file, true);
            using (var host = Connected_VSA2017())
            {
                Press(host, "System", "Load Cal File");
                // Builds the expected payload: split the file on commas and line breaks with empty
                // parts dropped, parse each value as a ushort, write its two bytes in BitConverter
                // order as hex, and join them all.
                string table = string.Concat(File.ReadAllText(file).Split(new[] { ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => BitConverter.ToString(BitConverter.GetBytes(ushort.Parse(v))).Replace("-", "")));
                // 2056 hex characters at four per value means the file holds 514 values.
                Assert.Equal(2 * 1028, table.Length);
                // The third argument ignores case, so the hex letter case on either side does not
                // matter.
                Assert.Equal(table, Last_Command("caltable"), true);
                Assert.Equal("Command succeed!", host.Field<Label>("lblMessage").Text);

                // Turns a 2048 at a line end into 4096, out of range as the reader test below
                // shows, so this load must report an error.
                File.WriteAllText(file, File.ReadAllText(shipped).Replace("2048\r", "4096\r"));
                Press(host, "System", "Load Cal File");
                Assert.Equal("file error happened!!!", host.Field<Label>("lblMessage").Text);
                // Puts the valid file back so later loads start from it.
                File.Copy(shipped, file, true);

                // an ack that comes short, or not at all: the wait for it ends, and it reads as an error
                DongleTests.Switch_To(host, "Stop");
                // Calls a private instance method of MainForm on this form by name and returns its
                // boxed result; GetMethod throws if that name has overloads.
                Func<string, object[], object> call = (name, args) => typeof(MainForm).GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(host.Form, args);
                var dongle = host.Field<DORMEVANDongleInfo>("curDORMEVANDongle");
                foreach (string length in new[] { "6", "0" })
                {
                    // Sets how many ack bytes the native side gives back: 6 for a short ack, 0 for
                    // none.
                    Environment.SetEnvironmentVariable("DORMEVAN_STUB_ACK_BYTES", length);
                    call("Stop_DORMEVAN2015_Dongle", new object[] { dongle });
                    object ack = null;
                    // Reads the ack on a background thread, so a read that never returns cannot
                    // keep the test process alive.
                    var reader = new System.Threading.Thread(() => ack = call("Analyse_Ack_Packet", new object[] { dongle.USBDongleInfo.DeviceHandle, (byte)0x10, host.Field<byte[]>("rxBuffer") })) { IsBackground = true };
                    reader.Start();
                    // The variable is process-wide, so it is cleared here and not left for later
                    // tests.
                    Environment.SetEnvironmentVariable("DORMEVAN_STUB_ACK_BYTES", null);
                    // Join must return within five seconds, which shows the wait ends. Both
                    // lengths must give the error result 0xFFFF, as a ushort.
                    Assert.True(reader.Join(5000));
                    Assert.Equal((ushort)0xFFFF, ack);
                }
            }
        }

        [Fact]
        public void Freq_Offset_is_added_to_the_start_sent_and_Amp_Offset_to_the_levels_shown()
        {
            using (var host = Connected_VSA2017())
            {
                var para = host.Field<DORMEVANDongleInfo>("curDORMEVANDongle").VSA2017Para;
                Press(host, "System", "Freq Offset");
                Enter(host, "2500", "Hz");
                // The frequency offset is added to ptlFrequency in the start field of the
                // configuration command: 2500 Hz gives ptlFrequency + 2500.
                Assert.Contains(";start=" + (para.ptlFrequency + 2500) + ";", Last_Command("config"));
                Press(host, "System", "Freq Offset");
                // A second entry of 3 KHz replaces the first offset and does not add to it, so
                // start is ptlFrequency + 3000, not + 5500.
                Enter(host, "3", "KHz");
                Assert.Contains(";start=" + (para.ptlFrequency + 3000) + ";", Last_Command("config"));

                Press(host, "System", "Amp Offset");
                // A 10 dB amplitude offset should move the -30 dBm tone to about -20 dBm. The wait
                // for a level above -30 skips traces drawn before the offset, and the range allows
                // 3 dB either way.
                Enter(host, "10", "Enter");
                DongleTests.Switch_To(host, "Run");
                var trace = host.Field<AxTeeChart.AxTChart>("tchSpectralAnalysis").Series(2);
                Assert.True(host.WaitUntil(() => trace.Count > 0 && trace.get_PointValue(DongleTests.Peak_Index(host)) > -30));
                Assert.InRange(trace.get_PointValue(DongleTests.Peak_Index(host)), -23, -17);
                DongleTests.Switch_To(host, "Stop");
            }
        }

        [Fact]
        public void Preset_readers_refuse_what_they_cannot_read_and_fall_back_to_defaults()
        {
            // The folder is named R, so the files come out as R_Para.txt, R_Markers.txt,
            // R_DeltaMarkers.txt and R_LimitLine.txt, as the edits below expect.
            string folder = Path.Combine(Path.GetTempPath(), "dormevan-presets", "R");
            Directory.CreateDirectory(folder);
            MarkFunction.Marker_Initialize();
            var dongle = new DORMEVANDongleInfo();
            // Fills VSA2017 defaults with a zero device handle, so no device is needed and only
            // the file code runs.
            VSA2017.Set_Default_Value(ref dongle, new DeviceManagement.USBDongleInfo(IntPtr.Zero, FormHost.VSA2017Serial, 0x0483, 0x5740));
            var option = new PresetFilesOption { DORMEVANDongle = dongle, Marker = MarkFunction.MarkerOfSpectrumAnalyzer, DeltaMarker = MarkFunction.DeltaMarkerOfSpectrumAnalyzer, LimitLine = new LimitLineInfo() };
            SavePresetFiles.General.Save_Preset_Files(option, folder);
            // With all four parts saved, a clean read returns 4.
            Assert.Equal(4, LoadPresetFiles.General.Read_Preset_File(folder, ref option));

            // Each edit spoils one file: a boolean written as 1, a marker name the reader does not
            // take, changed delta-marker fields, and a limit-line field of 3.
            Edit(folder + "/R_Para.txt", "AutoRBWOfPLL,True", "AutoRBWOfPLL,1");
            Edit(folder + "/R_Markers.txt", "Marker2,", "MarkerX,");
            Edit(folder + "/R_DeltaMarkers.txt", ",0,0,0", ",1,5,0");
            Edit(folder + "/R_LimitLine.txt", ",0\n", ",3\n");
            // These values change after the save, so the read can be seen to replace them and not
            // leave them as they were.
            dongle.VSA2017Para.CenterFrequency = 5;
            MarkFunction.MarkerOfSpectrumAnalyzer[0].Enable = true;
            LimitLineInfo limitLine = option.LimitLine;
            // No part is accepted, so the result is 0. The center falls back to the 1 GHz default
            // and the markers are reinitialised, names included. Every delta marker is off, and
            // the limit line is a new object, not the one held before.
            Assert.Equal(0, LoadPresetFiles.General.Read_Preset_File(folder, ref option));
            Assert.Equal(1000000000UL, dongle.VSA2017Para.CenterFrequency);
            Assert.False(MarkFunction.MarkerOfSpectrumAnalyzer[0].Enable);
            Assert.Equal("Marker2", MarkFunction.MarkerOfSpectrumAnalyzer[1].Name);
            Assert.All(MarkFunction.DeltaMarkerOfSpectrumAnalyzer, d => Assert.False(d.Enable));
            Assert.NotSame(limitLine, option.LimitLine);

            // Missing files switch the functions off.
            Folders.Delete_All_Folders_And_Files(folder);
            // Both flags are set, so a read of the empty folder can be seen to clear them.
            MarkFunction.MarkerOfSpectrumAnalyzer[0].Enable = LimitLineFunction.LimitLines.Enable = true;
            Assert.Equal(0, LoadPresetFiles.General.Read_Preset_File(folder, ref option));
            Assert.False(MarkFunction.MarkerOfSpectrumAnalyzer[0].Enable || LimitLineFunction.LimitLines.Enable);

            // The DORMEVAN2012 file takes unsigned whole numbers, the antenna factor any number.
            var dormevan = new DORMEVANDongleInfo();
            DORMEVAN2012.Set_Default_Value(ref dormevan, new DeviceManagement.USBDongleInfo(IntPtr.Zero, FormHost.DORMEVAN2012Serial, 0x0483, 0x5750));
            dormevan.DORMEVAN2012Para.AntennaFactor = -1.5;
            DORMEVAN2012.FrequencyBand = DORMEVAN2012.Frequency_Band_Initialize(FormHost.DORMEVAN2012Serial);
            // Only the dongle is given, so only the parameter file is written and a good read
            // returns 1.
            option = new PresetFilesOption { DORMEVANDongle = dormevan };
            SavePresetFiles.General.Save_Preset_Files(option, folder);
            // Zeroing the antenna factor shows that the -1.5 comes back from the file; negative
            // values are accepted for this field.
            dormevan.DORMEVAN2012Para.AntennaFactor = 0;
            Assert.Equal(1, LoadPresetFiles.General.Read_Preset_File(folder, ref option));
            Assert.Equal(-1.5, dormevan.DORMEVAN2012Para.AntennaFactor);
            // A minus sign makes Points negative and the file is refused. The antenna factor then
            // ends at 0, not -1.5, so neither the file's value nor the earlier one is kept.
            Edit(folder + "/R_Para.txt", "Points,", "Points,-");
            Assert.Equal(0, LoadPresetFiles.General.Read_Preset_File(folder, ref option));
            Assert.Equal(0, dormevan.DORMEVAN2012Para.AntennaFactor);
            Edit(folder + "/R_Para.txt", "Points,-", "Points,99999999999");   // too large for its field
            Assert.Equal(0, LoadPresetFiles.General.Read_Preset_File(folder, ref option));

            // settings.dat: anything but "LastSettings,<bool>" reads as off and is written anew.
            File.WriteAllText(folder + "/settings.dat", "LastSettings,yes\n");
            // Starts true, so a false result can only come from the reader.
            bool last = true;
            GlobalSettingsFile.Function.Read_Global_Settings_File(folder, ref last);
            Assert.False(last);
            // The bad line is written back in its False form.
            Assert.Equal("LastSettings,False", File.ReadAllText(folder + "/settings.dat").Trim());
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Calibration_file_reader_takes_4_parameters_then_rows_of_85_values_up_to_4095()
        {
            string shipped = File.ReadAllText(Shipped_Calibration_File());
            string file = Path.Combine(Path.GetTempPath(), "dormevan-cal.txt");
            var buffer = new byte[2000];
            File.WriteAllText(file, shipped);
            Assert.True(CalibrationFile.VSA2017.Read_Calibration_File(file, ref buffer));
            // Bytes 12 to 15 hold a 0 and then 0x00,0x08, which is 2048 when read low byte first.
            Assert.Equal(new byte[] { 0, 0, 0x00, 0x08 }, buffer.Skip(6 + 6).Take(4));
            // Four ways to break the file, each refused: a parameter line of three values, a row
            // one value short, a 4096 above the 4095 limit, and a value that is not a number.
            foreach (string malformed in new[] { shipped.Replace("0,0,0,0", "0,0,0"), shipped.Replace("2048,2048\r", "2048\r"),
                                                 shipped.Replace("2048\r", "4096\r"), shipped.Replace("2048\r", "x\r") })
            {
                File.WriteAllText(file, malformed);
                Assert.False(CalibrationFile.VSA2017.Read_Calibration_File(file, ref buffer));
            }
            File.Delete(file);
            // A missing file is refused as well.
            Assert.False(CalibrationFile.VSA2017.Read_Calibration_File(file, ref buffer));

            // The DORMEVAN2012 files in the master folder: the serial line and eight lines of values.
            FormHost.CalibrationFilesInstalled(true);
            string amp = Unix(Folders.MasterFolderPath) + "/amp_ofst.dat";
            var data = new System.Collections.Generic.List<byte>();
            Assert.True(CalibrationFile.DORMEVAN2012.Read_Calibration_File(ref data));
            Assert.Equal(2078, data.Count);
            // Keeping only the first three lines of amp_ofst.dat leaves too few value lines, so
            // the read fails and empties the list.
            File.WriteAllLines(amp, File.ReadAllLines(amp).Take(3));
            Assert.False(CalibrationFile.DORMEVAN2012.Read_Calibration_File(ref data));
            Assert.Empty(data);
            // Puts the full files back for later tests.
            FormHost.CalibrationFilesInstalled(true);
        }
    }
}
