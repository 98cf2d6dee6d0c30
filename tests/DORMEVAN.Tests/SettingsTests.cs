/*
 * Drives the running form through a test host and checks the results. Each test selects a dongle
 * by serial, waits for it to connect, then presses on-screen keys, the knob, soft keys and lists.
 * It then reads the last command the stub library recorded for that serial, the soft-key captions
 * and the chart axes. The helpers share one pattern: act on a control, then pump the message loop
 * so the form handles the event before the next step. The last two tests call the frequency and
 * mode calculations directly, without a form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using AxTeeChart;
using DongleParameter;
using Xunit;

namespace DORMEVAN.Tests
{
    /// <summary>
    /// Jobs 5-10: values entered with the keypad, Enter keys, arrows and knob; the settings of both
    /// dongles reach the stand-ins, the soft keys and the axes.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// Sent compares a serial with D12 to choose which recorded command to read by default.
        /// </summary>
        const string D12 = FormHost.DORMEVAN2012Serial, VSA = FormHost.VSA2017Serial;

        /// <summary>
        /// Native stub call that copies the last recorded command of the given name into buf. Sent
        /// treats a negative result as nothing recorded and clips any larger count to the buffer
        /// length.
        /// </summary>
        [DllImport("libwinstub.so")]
        static extern int stub_last_command(string serial, string what, byte[] buf, int len);

        /// <summary>What a stand-in dongle last received: a field of its last start/config, or all of "what".</summary>
        static string Sent(string serial, string name, string what = null)
        {
            // With no command name, the DORMEVAN2012 is read from its "start" command and any
            // other serial from "config". The result is split on ';' and the text after "name=" is
            // returned from the first matching field, or null if there is none. For example,
            // "centre=2400.000000;step=3" with name "step" gives "3". When a command name is
            // passed, the whole text is returned and name is ignored.
            var buf = new byte[4096];
            int n = stub_last_command(serial, what ?? (serial == D12 ? "start" : "config"), buf, buf.Length);
            string text = n < 0 ? "" : Encoding.ASCII.GetString(buf, 0, Math.Min(n, buf.Length));
            return what != null ? text : text.Split(';').Where(f => f.StartsWith(name + "=")).Select(f => f.Substring(name.Length + 1)).FirstOrDefault();
        }

        static void Got(FormHost host, string serial, string name, string value)
        {
            // Polls until the field has the expected value, so a command sent asynchronously after
            // the click is still seen. The failure message shows the value read after the wait.
            Assert.True(host.WaitUntil(() => Sent(serial, name) == value), name + "=" + Sent(serial, name));
        }

        /// <summary>Starts the program with one stand-in dongle, selected (and running: the DORMEVAN2012).</summary>
        internal static FormHost Connected(string serial)
        {
            // The calibration flag is set before the host is built, so the form finds the files on
            // start-up. The first device status label must read "Connected" before any test acts.
            // The DORMEVAN2012 is also switched to Run, because its settings are read from the
            // "start" command.
            FormHost.CalibrationFilesInstalled(true);
            var host = new FormHost(serial);
            Assert.True(host.WaitUntil(() => host.Field<Label[]>("lblDeviceStatus")[0].Text == "Connected"));
            if (serial == D12)
            {
                DongleTests.Switch_To(host, "Run");
            }
            return host;
        }

        /// <summary>Presses on-screen keys: digits, '.', '-', B(ackspace), E(sc) and the arrows L, R, U, D.</summary>
        static void Keys(FormHost host, string keys)
        {
            foreach (char c in keys)
            {
                // A letter found in "BELRUD" selects the caption at the same index, so 'U' (index
                // 4) becomes "↑" and 'B' becomes "Back\r\nSpace". Any other character is its own
                // caption, so '1' presses the key labelled "1". First throws if no key has that
                // exact caption.
                string caption = "BELRUD".IndexOf(c) < 0 ? c.ToString() : new[] { "Back\r\nSpace", "Esc", "←", "→", "↑", "↓" }["BELRUD".IndexOf(c)];
                host.Field<Button[]>("btnKey").First(k => k.Text == caption).PerformClick();
                // The 80 ms pump lets the form handle each click before the next key, so the
                // cursor and text move in order.
                FormHost.Pump(80);
            }
        }

        static void Enter(FormHost host, string unit)
        {
            // Enter-button captions can span lines. Each line is trimmed to drop the '\r' left by
            // splitting on '\n', and the unit must equal one whole line.
            host.Field<Button[]>("btnEnter").First(b => b.Text.Split('\n').Select(l => l.Trim()).Contains(unit)).PerformClick();
            FormHost.Pump(100);
        }

        static Button Find(FormHost host, string field, string caption)
        {
            // Only visible buttons count, matched by their trimmed first caption line. Hidden
            // buttons can share a caption with the current page.
            return host.Field<Button[]>(field).First(b => b.Visible && b.Text.Split('\n')[0].Trim() == caption);
        }

        static void Function(FormHost host, string name) { Find(host, "btnFunction", name).PerformClick(); FormHost.Pump(100); }

        static void Soft(FormHost host, string caption) { Find(host, "btnSecondFunction", caption).PerformClick(); FormHost.Pump(100); }

        /// <summary>
        /// Reads the second caption line, where the soft key shows its current setting. A
        /// single-line caption throws.
        /// </summary>
        static string Value(FormHost host, string caption) { return Find(host, "btnSecondFunction", caption).Text.Split('\n')[1]; }

        /// <summary>Opens the list of a soft key and picks an entry, as a click on the list does.</summary>
        static void Pick(FormHost host, string caption, int index)
        {
            Soft(host, caption);
            ComboBox list = host.Field<ComboBox>("cboInput");
            // OnClick is protected, so it is raised by reflection. Raising it before setting
            // SelectedIndex repeats the order of a real click on the list.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
            list.SelectedIndex = index;
            FormHost.Pump(100);
        }

        /// <summary>Drags the knob clockwise by the given angle, as the mouse does.</summary>
        static void Turn(FormHost host, double degrees)
        {
            Control knob = host.Field<Control>("knbControl");
            // Presses the mouse at angle 0, moves to the given angle and releases there. The
            // points lie on a circle around the knob centre.
            foreach (var step in new[] { Tuple.Create("OnMouseDown", 0.0), Tuple.Create("OnMouseMove", degrees), Tuple.Create("OnMouseUp", degrees) })
            {
                // Width / 3 is integer division. With a width of 90, r is 30, so 18 degrees places
                // the move about 28 pixels right of centre and 9 pixels below it. Because screen y
                // grows downward, a positive angle turns clockwise.
                double a = step.Item2 * Math.PI / 180, r = knob.Width / 3;
                typeof(Control).GetMethod(step.Item1, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(knob,
                    new object[] { new MouseEventArgs(MouseButtons.Left, 1, knob.Width / 2 + (int)(r * Math.Cos(a)), knob.Height / 2 + (int)(r * Math.Sin(a)), 0) });
            }
            FormHost.Pump(100);
        }

        /// <summary>The bottom-axis labels of the spectrum chart.</summary>
        static string[] Labels(FormHost host)
        {
            var series = host.Field<AxTChart>("tchSpectralAnalysis").Series(0);
            // The series points are held in a non-public field "Points", so they and each point's
            // "Label" field are read by reflection.
            var points = (System.Collections.IEnumerable)series.GetType().GetField("Points", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(series);
            return points.Cast<object>().Select(p => (string)p.GetType().GetField("Label").GetValue(p)).ToArray();
        }

        [Fact]
        public void Job5_keypad_arrow_and_knob_enter_the_value_with_its_unit_and_an_empty_box_changes_nothing()
        {
            using (var host = Connected(D12))
            {
                TextBox box = host.Field<TextBox>("txtInput");
                Function(host, "Span");
                Soft(host, "Span");
                // The starting span of 10 MHz is split between the box ("10") and the unit label
                // ("MHz").
                Assert.Equal("10MHz", box.Text + host.Field<Label>("lblInputUnit").Text);

                // Two backspaces clear "10" before 1500 is typed.
                Keys(host, "BB1500");
                Assert.Equal("1500", box.Text);
                Keys(host, "R");      // → at the end of an integer opens the tenths, the value stays
                Assert.Equal("1500.0", box.Text);
                // Removes the ".0" added by → so that 1500 Hz is entered.
                Keys(host, "BB");
                Enter(host, "Hz");
                Got(host, D12, "step", "3");

                Keys(host, "LLLU");   // the cursor behind the 1: ↑ steps the thousands and applies at once
                Assert.Equal("2500", box.Text);
                Got(host, D12, "step", "5");
                Turn(host, 18);       // one knob step clockwise on the same digit
                Assert.Equal("3500", box.Text);
                Got(host, D12, "step", "7");
                Assert.Equal("3.5KHz", Value(host, "Span"));

                // Takes the whole last "stop" command. An empty or sign-only entry must not send a
                // new one, so the text must be unchanged afterwards.
                string stops = Sent(D12, null, "stop");
                // Three → keys move the cursor to the end, so four backspaces clear "3500".
                Keys(host, "RRRBBBB");
                Assert.Equal("", box.Text);
                Enter(host, "MHz");
                Assert.Equal(stops, Sent(D12, null, "stop"));
                Assert.Equal("3.5KHz", Value(host, "Span"));
                Keys(host, "-");      // a sign alone is no number either
                Assert.Equal("-", box.Text);
                Enter(host, "MHz");
                Assert.Equal("3.5KHz", Value(host, "Span"));
                Keys(host, "E");
                Assert.True(host.WaitUntil(() => !box.Visible));   // the key goes through the X server
            }
        }

        [Fact]
        public void Job6_a_centre_frequency_reaches_Start_Dongle_the_soft_keys_the_bottom_labels_and_the_trace()
        {
            // The variable sets up the stub with a tone. The finally block clears it so later
            // hosts in the same process start without it.
            Environment.SetEnvironmentVariable("DORMEVAN_STUB_TONE", "2400.2e6,-30");
            try
            {
                using (var host = Connected(D12))
                {
                    Function(host, "Frequency");
                    Soft(host, "Center Freq");
                    Keys(host, "BBBB2400");
                    Enter(host, "MHz");
                    Got(host, D12, "centre", "2400.000000");
                    // The span stays at its starting 10 MHz, so start and stop sit 5 MHz either
                    // side of 2400 MHz.
                    Assert.Equal(new[] { "2.4GHz", "2.395GHz", "2.405GHz" }, new[] { "Center Freq", "Start Freq", "Stop Freq" }.Select(c => Value(host, c)));
                    string[] labels = Labels(host);
                    // Labels 0, 5 and 10 are the left edge, the middle and the right edge of the
                    // axis.
                    Assert.Equal(new[] { "2.395", "2.4", "2.405" }, new[] { labels[0], labels[5], labels[10] });
                    // Labels 1 to 3 of the signal panel show start, stop and centre in that order.
                    Assert.Equal(new[] { "2.395GHz", "2.405GHz", "2.4GHz" }, host.Field<Label[]>("lblSignalContent").Skip(1).Take(3).Select(l => l.Text));

                    var trace = host.Field<AxTChart>("tchSpectralAnalysis").Series(2);
                    Assert.True(host.WaitUntil(() => trace.Count > 0 && trace.get_PointValue(DongleTests.Peak_Index(host)) > -40));
                    // FrequencyArray entries are divided by 10 to compare with hertz, so they hold
                    // tenths of a hertz.
                    Assert.InRange(host.Field<List<ulong>>("FrequencyArray")[DongleTests.Peak_Index(host)] / 10.0, 2400.18e6, 2400.22e6);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("DORMEVAN_STUB_TONE", null);
            }
        }

        [Fact]
        public void Job7_span_typed_with_the_keypad_reaches_the_VSA2017_and_Span_With_and_Full_Span_follow()
        {
            using (var host = Connected(VSA))
            {
                Function(host, "Span");
                Soft(host, "Span");
                Keys(host, "BBBB1.5");
                Enter(host, "MHz");
                // 1.5 MHz over 501 points gives 500 steps of 3000 Hz. The start is 1 GHz minus 750
                // kHz, which is 999250000.
                Got(host, VSA, "step", "3000");
                Assert.Equal(new[] { "999250000", "501" }, new[] { Sent(VSA, "start"), Sent(VSA, "points") });
                Assert.Equal("1.5MHz", Value(host, "Span"));
                string[] labels = Labels(host);
                // The edge labels are in MHz: 999.25 and 1000.75.
                Assert.Equal(new[] { "999.25", "1000.75" }, new[] { labels[0], labels[10] });
                Assert.Equal("1.5MHz", host.Field<Label[]>("lblSignalContent")[4].Text);

                // With Span With set to StartFreq, a wider span keeps the start frequency and
                // moves the centre. At 3 MHz the step doubles to 6000 Hz.
                Soft(host, "Span With");
                Assert.Equal("StartFreq", Value(host, "Span With"));
                Soft(host, "Span");
                Keys(host, "BBBBBB3");
                Enter(host, "MHz");
                Got(host, VSA, "step", "6000");
                Assert.Equal("999250000", Sent(VSA, "start"));

                // Full span starts at 12 MHz with 1548 points of 4 MHz. 1547 steps × 4 MHz is 6188
                // MHz, which is the span shown.
                Soft(host, "Full Span");
                Got(host, VSA, "start", "12000000");
                Assert.Equal(new[] { "4000000", "1548" }, new[] { Sent(VSA, "step"), Sent(VSA, "points") });
                Assert.Equal("6.188GHz", Value(host, "Span"));
            }
        }

        [Fact]
        public void Job8_amplitude_settings_reach_both_dongles_and_the_left_axis()
        {
            using (var host = Connected(D12))
            {
                AxTChart chart = host.Field<AxTChart>("tchSpectralAnalysis");
                Function(host, "Amplitude");
                // List entry 3 is sent as amp 3, and the caption and the left-axis top both become
                // -30.
                Pick(host, "Amplitude", 3);
                Got(host, D12, "amp", "3");
                Assert.Equal("-30", Value(host, "Amplitude"));
                Assert.Equal(-30, chart.Axis.Left.Maximum);
                // Switching on the external attenuator raises the reference by 30 dB, from -30 to
                // 0, on both the caption and the axis.
                Soft(host, "30dB Ext ATT");
                Got(host, D12, "extatt", "1");
                Assert.Equal(new[] { "0", "ON" }, new[] { Value(host, "Amplitude"), Value(host, "30dB Ext ATT") });
                Assert.Equal(0, chart.Axis.Left.Maximum);
            }
            using (var host = Connected(VSA))
            {
                AxTChart chart = host.Field<AxTChart>("tchSpectralAnalysis");
                // The attenuation is recorded before the change, so the wait below notices any new
                // value.
                string attenuation = Sent(VSA, "attn");
                Function(host, "Amplitude");
                Soft(host, "Amplitude");
                Keys(host, "BBBB-20.3");
                Enter(host, "Enter");
                Assert.True(host.WaitUntil(() => Sent(VSA, "attn") != attenuation));
                Assert.Equal("-20.25", Value(host, "Amplitude"));   // 0.25 dB steps
                Soft(host, "Div");
                Keys(host, "BB5");
                Enter(host, "Enter");
                // With a Div of 5, the axis spans 40 dB below the reference: -20.25 - 40 = -60.25.
                Assert.Equal(new[] { -60.25, -20.25 }, new[] { chart.Axis.Left.Minimum, chart.Axis.Left.Maximum });
                DongleTests.Run_And_Find_Tone(host, 0.1, 1e6 / 460);   // the -30 dBm tone keeps its level
                Pick(host, "Unit", 2);
                // Unit entry 2 shows the reference in dBuV: -20.25 dBm plus 107 is 86.75.
                Assert.Equal("86.75", Value(host, "Amplitude"));
                Assert.Equal(86.75, chart.Axis.Left.Maximum);
                Assert.EndsWith("[dBuV]", chart.SubHeader.Text[0]);

                host.Field<Button[]>("btnAuxiliaryFuction").First(b => b.Text == "WaterFall").PerformClick();
                var level = host.Field<AxTChart>("tchWaterfallSpectralAnalysis").Axis.Left.Labels[8];   // the last of 0..80, whatever Div is
                // The axis label's value is held in a non-public field, so it is read by
                // reflection.
                Assert.Equal(80.0, level.GetType().GetField("Value", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level));
            }
        }

        [Fact]
        public void Job9_sweep_bandwidths_and_detector_reach_both_dongles()
        {
            using (var host = Connected(D12))
            {
                Function(host, "Sweep Time");
                // SweepMode entry 2 is sent as sweep 2 and shown as "x2".
                Pick(host, "SweepMode", 2);
                Got(host, D12, "sweep", "2");
                Soft(host, "FastScan");
                // FastScan sends 250 points of 40000 Hz, which together cover the 10 MHz starting
                // span.
                Got(host, D12, "points", "250");
                Assert.Equal(new[] { "40000", "x2", "ON" }, new[] { Sent(D12, "step"), Value(host, "SweepMode"), Value(host, "FastScan") });
                Function(host, "RBW");
                Pick(host, "RBW", 4);
                Got(host, D12, "rbw", "4");
                Assert.Equal("500 kHz", Value(host, "RBW"));
            }
            using (var host = Connected(VSA))
            {
                Function(host, "Sweep Time");
                Soft(host, "SweepTime");
                Keys(host, "BBBBB50");
                Enter(host, "ms");
                // The period is counted in cycles: 0.05 s × 90 MHz is 4500000.
                Got(host, VSA, "mainPeriod", "4500000");   // 50 ms at 90 MHz
                Assert.Equal("50ms", Value(host, "SweepTime"));
                Function(host, "Span");
                Soft(host, "Span");
                // The span is set to 20 MHz before the RBW list is used.
                Keys(host, "BBBB20");
                Enter(host, "MHz");
                Function(host, "RBW");
                Soft(host, "RBW Auto");
                Pick(host, "RBW", 2);
                // List entry 2 is sent as rbwIndex 3 and shown as "30KHz".
                Got(host, VSA, "rbwIndex", "3");
                Assert.Equal("30KHz", Value(host, "RBW"));
                Function(host, "Detection Mode");
                Soft(host, "Max");
                // The mode field is hexadecimal. After Max is chosen, its 0x7000 bits must read
                // exactly 0x3000.
                Assert.True(host.WaitUntil(() => (Convert.ToInt32(Sent(VSA, "mode"), 16) & 0x7000) == 0x3000));
                Assert.Equal(new[] { "ON", "OFF" }, new[] { Value(host, "Max"), Value(host, "Average") });
            }
        }

        [Fact]
        public void Job10_trigger_IQ_and_clock_selection_reach_the_VSA2017()
        {
            using (var host = Connected(VSA))
            {
                // Re-reads and parses the hexadecimal mode field on every call, so each wait sees
                // the latest config.
                Func<int> mode = () => Convert.ToInt32(Sent(VSA, "mode"), 16);
                Function(host, "Trigger");
                Soft(host, "Trigger");
                Assert.True(host.WaitUntil(() => (mode() & 0x0600) != 0));
                Assert.Equal("ON", Value(host, "Trigger"));
                Function(host, "I&Q Sel");
                Pick(host, "I&Q", 1);
                Assert.True(host.WaitUntil(() => (mode() & 0x0800) != 0));
                Pick(host, "Bandwidth", 3);
                // Bandwidth entry 3 is sent as lowpass 15 and shown as "4870kHz".
                Got(host, VSA, "lowpass", "15");
                Assert.Equal(new[] { "External IQ", "4870kHz" }, new[] { Value(host, "I&Q"), Value(host, "Bandwidth") });
                Function(host, "Clock Sel");
                Pick(host, "Clock Freq", 5);
                // Clock entry 5 is sent as xtal 161 and shown as "3.33MHz".
                Got(host, VSA, "xtal", "161");
                Assert.Equal("3.33MHz", Value(host, "Clock Freq"));
            }
        }

        [Fact]
        public void DORMEVAN2012_frequencies_snap_into_the_band_of_the_model()
        {
            // Runs the band calculation with a 20000 Hz step over 501 points, which is 10 MHz, and
            // returns start, centre and stop. The model is chosen by the serial string.
            Func<string, ulong, ulong, ulong[]> window = (serial, center, span) =>
            {
                ulong start = 0, stop = 0, step = 20000;
                uint points = 501;
                DORMEVAN2012.Calculate_Frequency(ref start, ref stop, ref center, ref span, ref step, ref points, DORMEVAN2012.Frequency_Band_Initialize(serial));
                return new[] { start, center, stop };
            };
            // straddling the top of a 4 GHz model: the stop is pinned to the edge
            Assert.Equal(new ulong[] { 4140000000, 4145000000, 4150000000 }, window("CN418", 4149000000, 10000000));
            // below the first band of a 12 GHz model: moved up to it
            Assert.Equal(new ulong[] { 4900000000, 4905000000, 4910000000 }, window("CN218", 1000000000, 10000000));
            // across an inner edge of an 8 GHz model: to the side holding more of it, a tie goes up
            Assert.Equal(new ulong[] { 4990000000, 4995000000, 5000000000 }, window("CN818", 4998000000, 10000000));
            // A centre of 5000 MHz puts 5 MHz of the window on each side of the edge, and the tie
            // moves it up to 5000–5010 MHz. A centre of 4998 MHz puts 7 MHz below the edge, so
            // that window moves down to end at it.
            Assert.Equal(new ulong[] { 5000000000, 5005000000, 5010000000 }, window("CN818", 5000000000, 10000000));
        }

        [Fact]
        public void VSA2017_mode_follows_centre_and_span()
        {
            // Builds a default dongle, sets centre and span, then recalculates the span before the
            // parameters. The result lists the working mode, the low nine bits of ptlMode in hex,
            // the start, the step and the points. Cases checked with StartsWith leave the step and
            // points unchecked.
            Func<ulong, ulong, string> set = (center, span) =>
            {
                var dongle = new DORMEVANDongleInfo();
                VSA2017.Set_Default_Value(ref dongle, null);
                dongle.VSA2017Para.CenterFrequency = center;
                dongle.VSA2017Para.SpanFrequency = span;
                VSA2017.Update_Span(ref dongle);
                VSA2017.Set_Parameter_from_Frequency(ref dongle, VSA2017.UpdatedFrequencyType.CenterFreq);
                var p = dongle.VSA2017Para;
                return string.Format("{0} 0x{1:X3} {2} {3} {4}", VSA2017.Get_Dongle_Working_Mode(dongle), p.ptlMode & 0x1FF, p.StartFrequency, p.ptlStepFrequency, p.ptlPoints);
            };
            // 999325000 is 1 GHz minus half of 1.35 MHz.
            Assert.StartsWith("FFT 0x088 999325000 ", set(1000000000, 1350000));              // up to 1.35 MHz: FFT
            Assert.Equal("PLL 0x162 999250000 3000 501", set(1000000000, 1500000));          // wider: PLL, 501 points
            Assert.Equal("PLL 0x182 12000000 4000000 1548", set(1000000000, 6188000000));    // full span: 4 MHz steps from 12 MHz
            Assert.StartsWith("FFT 0x088 6199000000 ", set(6200000000, 1000000));             // held below the top
            // 0x0E4 and 0x0EC differ only in bit 0x008. For a 1 MHz span, it is clear with a 1 MHz
            // centre and set with centres of 400 kHz and 300 Hz.
            Assert.StartsWith("LowBand 0x0E4 0 ", set(1000000, 1000000));                     // centre of 1 MHz or less: low band, from 0
            Assert.StartsWith("LowBand 0x0EC 0 ", set(400000, 1000000));
            Assert.StartsWith("LowBand 0x0EC 0 ", set(300, 1000000));                          // the least low-band span, 1 kHz
        }
    }
}
