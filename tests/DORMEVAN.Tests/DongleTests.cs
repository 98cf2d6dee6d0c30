/*
 * Drives MainForm with dongles chosen by serial number and by environment variables: a dongle must
 * be listed, connected and seen to go when unplugged, the HID interface must be enumerated and its
 * capabilities read through the SetupDi and Hid calls, and Run must draw the tone while Stop ends
 * the capture. Peak_Index, Switch_To and Run_And_Find_Tone are shared with the demodulation tests.
 * Run_And_Find_Tone switches to Run, waits for the Current trace (series 2) to show a peak, checks
 * its frequency and level against ToneHz, and switches back to Stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AxTeeChart;
using DeviceManagement;
using Xunit;

namespace DORMEVAN.Tests
{
    /// <summary>
    /// Jobs 2-4: the stand-in dongles are found, selected, run and stopped through MainForm.
    /// </summary>
    public class DongleTests
    {
        /// <summary>
        /// Run_And_Find_Tone expects the peak within one frequency step of this value in Hz.
        /// </summary>
        const double ToneHz = 1000.2e6;

        /// <summary>
        /// The highest point of the Current trace within the shown frequencies.
        /// </summary>
        internal static int Peak_Index(FormHost host)
        {
            var trace = host.Field<AxTChart>("tchSpectralAnalysis").Series(2);
            int peak = 0;
            // Only indices that both the trace and FrequencyArray cover are searched, so the peak
            // always maps to a frequency; with equal values the first index is kept.
            for (int i = 1; i < Math.Min(trace.Count, host.Field<List<ulong>>("FrequencyArray").Count); i++)
            {
                if (trace.get_PointValue(i) > trace.get_PointValue(peak))
                {
                    peak = i;
                }
            }
            return peak;
        }

        /// <summary>
        /// Presses Run/Stop until it reads the wanted state.
        /// </summary>
        internal static void Switch_To(FormHost host, string state)
        {
            Button run = host.Field<Button[]>("btnSystem").Last();
            // At most one press is made: if the caption does not already start with the state, one
            // click has to bring it there or the assertion fails.
            if (!run.Text.StartsWith(state))
            {
                run.PerformClick();
            }
            Assert.StartsWith(state, run.Text);
        }

        internal static void Run_And_Find_Tone(FormHost host, double hzPerFrequencyUnit, double stepHz)
        {
            Switch_To(host, "Run");
            AxTChart chart = host.Field<AxTChart>("tchSpectralAnalysis");
            // The peak has to rise above -40 before the trace counts as drawn, so frames before
            // the tone appears are waited out.
            Assert.True(host.WaitUntil(() => chart.Series(2).Count > 0 && chart.Series(2).get_PointValue(Peak_Index(host)) > -40));
            Assert.Equal("Command succeed!", host.Field<Label>("lblMessage").Text);

            int peak = Peak_Index(host);
            // FrequencyArray entries are scaled to Hz by hzPerFrequencyUnit; with 0.1 an entry of
            // 10002000000 gives 1000200000 Hz, and the tolerance is one frequency step either way.
            double frequency = host.Field<List<ulong>>("FrequencyArray")[peak] * hzPerFrequencyUnit;
            Assert.InRange(frequency, ToneHz - stepHz, ToneHz + stepHz);
            Assert.InRange(chart.Series(2).get_PointValue(peak), -33, -27);

            Switch_To(host, "Stop");
        }

        [Fact]
        public void A_plugged_dongle_is_listed_and_connected_and_its_unplugging_is_seen()
        {
            using (var host = new FormHost(FormHost.VSA2017Serial))
            {
                ComboBox serials = host.Field<ComboBox[]>("cboDeviceSerialNumber")[0];
                Assert.True(host.WaitUntil(() => serials.Items.Count == 1));
                Assert.Equal("CN63800001", serials.Items[0]);
                Assert.Equal(0, serials.SelectedIndex);
                Assert.True(host.WaitUntil(() => host.Field<Label[]>("lblDeviceStatus")[0].Text == "Connected"));
                Assert.Equal("VSA6G2-A", host.Field<Label[]>("lblDeviceName")[0].Text);
                Assert.Equal("VSA6G2A USB Vector Spectrum Analyer", host.Field<Label>("lblSummary").Text);
                Assert.True(host.Field<Panel>("pnlFunctionButtons").Enabled);

                // an empty entry before the selected dongle takes no place in the combo
                var dongles = new List<DongleParameter.DORMEVANDongleInfo> { new DongleParameter.DORMEVANDongleInfo(), host.Field<List<DongleParameter.DORMEVANDongleInfo>>("DORMEVANDongle")[0] };
                // The method is private, so it is called by reflection with an empty entry ahead
                // of the connected dongle; the combo must still select index 0.
                typeof(MainForm).GetMethod("Refresh_DORMEVAN_SerialNumber_ComboBox", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(host.Form, new object[] { dongles });
                Assert.Equal(0, serials.SelectedIndex);

                // An empty list makes the connected dongle disappear; the combo must then empty,
                // the function panel be disabled and the summary fall back to the generic text.
                Environment.SetEnvironmentVariable("DORMEVAN_STUB_DONGLES", "");
                Assert.True(host.WaitUntil(() => serials.Items.Count == 0));
                Assert.False(host.Field<Panel>("pnlFunctionButtons").Enabled);
                Assert.Equal("DORMEVAN USB Spectrum Analyzer", host.Field<Label>("lblSummary").Text);
            }
        }

        [Fact]
        public void The_HID_dongle_is_enumerated_and_its_capabilities_read_with_the_sizes_of_this_process()
        {
            Environment.SetEnvironmentVariable("DORMEVAN_STUB_DONGLES", FormHost.DORMEVAN2012Serial);
            Guid hid = HIDDevice.Interface_Guid();
            // Exactly one path must match the HID interface GUID and the two IDs passed.
            string path = Assert.Single(USBDongle.Enumerate_Device_Paths(hid, 0x0483, 0x5750));
            IntPtr set = USBAPI.SetupDiGetClassDevs(ref hid, null, IntPtr.Zero, USBAPI.DIGCF.DIGCF_PRESENT | USBAPI.DIGCF.DIGCF_DEVICEINTERFACE);
            var data = new USBAPI.SP_DEVICE_INTERFACE_DATA { cbSize = Marshal.SizeOf(typeof(USBAPI.SP_DEVICE_INTERFACE_DATA)) };
            int size = 0;
            Assert.True(USBAPI.SetupDiEnumDeviceInterfaces(set, IntPtr.Zero, ref hid, 0, ref data));
            // Called without a buffer only to learn the required size, which must be 4 plus the
            // path's length plus 1, so a 40-character path gives 45.
            USBAPI.SetupDiGetDeviceInterfaceDetail(set, ref data, IntPtr.Zero, 0, ref size, new USBAPI.SP_DEVINFO_DATA());
            Assert.Equal(4 + path.Length + 1, size);
            USBAPI.SetupDiDestroyDeviceInfoList(set);

            IntPtr handle = Win32.Kernel.CreateFile(path, Win32.Kernel.GENERIC_READ, Win32.Kernel.FILE_SHARE_READ | Win32.Kernel.FILE_SHARE_WRITE, IntPtr.Zero, Win32.Kernel.OPEN_EXISTING, 0, IntPtr.Zero);
            IntPtr preparsed = IntPtr.Zero;
            var caps = new USBAPI.HIDP_CAPS();
            Assert.True(USBAPI.HidD_GetPreparsedData(handle, ref preparsed));
            // HidP_GetCaps returns a status code, checked against the expected value before the
            // report length is read.
            Assert.Equal(0x00110000, USBAPI.HidP_GetCaps(preparsed, ref caps));
            Assert.Equal(65, caps.InputReportByteLength);
            Assert.True(USBAPI.HidD_FreePreparsedData(preparsed));
            Win32.Kernel.CloseHandle(handle);
        }

        [Fact]
        public void Run_on_the_DORMEVAN2012_draws_the_tone_and_Stop_stops_it()
        {
            // Makes the calibration files present before the form is built; the refused-Run test
            // passes false instead.
            FormHost.CalibrationFilesInstalled(true);
            using (var host = new FormHost(FormHost.DORMEVAN2012Serial))
            {
                Assert.True(host.WaitUntil(() => host.Field<Label[]>("lblDeviceStatus")[0].Text == "Connected"));
                var para = host.Field<DongleParameter.DORMEVANDongleInfo>("curDORMEVANDongle").DORMEVAN2012Para;
                // The 2012 dongle's frequency step is the tolerance around the tone.
                Run_And_Find_Tone(host, 0.1, para.Step);
                // After Stop the receiving thread must have ended.
                Assert.False(host.Field<System.Threading.Thread>("DORMEVAN2012ReceivingDataThread").IsAlive);
            }
        }

        [Fact]
        public void Run_on_the_DORMEVAN2012_without_its_calibration_file_is_refused()
        {
            FormHost.CalibrationFilesInstalled(false);
            using (var host = new FormHost(FormHost.DORMEVAN2012Serial))
            {
                Assert.True(host.WaitUntil(() => host.Field<Label[]>("lblDeviceStatus")[0].Text == "Connected"));
                Switch_To(host, "Run");
                Assert.Equal("Can not find calibration file!", host.Field<Label>("lblMessage").Text);
            }
        }

        [Fact]
        public void Run_on_the_VSA2017_draws_the_tone_and_Stop_ends_the_stream()
        {
            using (var host = new FormHost(FormHost.VSA2017Serial))
            {
                Assert.True(host.WaitUntil(() => host.Field<Label[]>("lblDeviceStatus")[0].Text == "Connected"));
                var para = host.Field<DongleParameter.DORMEVANDongleInfo>("curDORMEVANDongle").VSA2017Para;
                // The tolerance is the span divided by 460; after Stop bit 0x8000 of ptlMode must
                // be clear.
                Run_And_Find_Tone(host, 0.1, para.SpanFrequency / 460.0);
                Assert.Equal(0, para.ptlMode & 0x8000);

                // the receive buffer stays pinned while the capture thread reads into it, until Stop
                Switch_To(host, "Run");
                Assert.True(host.WaitUntil(() => host.Field<System.Runtime.InteropServices.GCHandle>("hRxDataBufferObject").IsAllocated));
                Switch_To(host, "Stop");
                Assert.False(host.Field<System.Runtime.InteropServices.GCHandle>("hRxDataBufferObject").IsAllocated);
            }
        }

        [Fact]
        public void Single_on_the_VSA2017_takes_one_frame_per_press_of_Run()
        {
            // The tone is set as a frequency in Hz and a level; finally clears it so later tests
            // get the default tone.
            Environment.SetEnvironmentVariable("DORMEVAN_STUB_TONE", "1000200000,-30");
            try
            {
                using (var host = new FormHost(FormHost.VSA2017Serial))
                {
                    Assert.True(host.WaitUntil(() => host.Field<Label[]>("lblDeviceStatus")[0].Text == "Connected"));
                    Switch_To(host, "Run");
                    var trace = host.Field<AxTChart>("tchSpectralAnalysis").Series(2);
                    Assert.True(host.WaitUntil(() => trace.Count > 0 && trace.get_PointValue(Peak_Index(host)) > -35));
                    Button[] system = host.Field<Button[]>("btnSystem");
                    // Button 7 switches to Single, which its caption must then show.
                    system[7].PerformClick();
                    Assert.StartsWith("Single", system[7].Text);
                    FormHost.Pump(1000);

                    // The tone drops to -50, yet after 1500 of pumping the trace must still show
                    // the old peak above -35, as no new frame has been taken.
                    Environment.SetEnvironmentVariable("DORMEVAN_STUB_TONE", "1000200000,-50");
                    FormHost.Pump(1500);
                    Assert.True(trace.get_PointValue(Peak_Index(host)) > -35);
                    // Pressing button 8 takes one more frame, which must show the lowered tone
                    // below -45.
                    system[8].PerformClick();
                    Assert.True(host.WaitUntil(() => trace.get_PointValue(Peak_Index(host)) < -45));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("DORMEVAN_STUB_TONE", null);
            }
        }
    }
}
