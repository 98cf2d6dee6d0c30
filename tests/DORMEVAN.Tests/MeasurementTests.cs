/*
 * Checks the analyser's measurements first end to end on a running trace, through MainForm's soft
 * keys and the chart's readout boxes. It then checks the calculations for markers, limit lines,
 * occupied bandwidth and channel power, called directly on small arrays. Running opens a
 * connected, running form and waits for a full trace with the tone above -40 dBm. Press and Choose
 * drive soft keys by ID, and Box and Value read numbers from the chart's text shapes. Series 2 is
 * read as the live trace and DongleTests.Peak_Index gives the tone's point. Some measurements keep
 * static state, so tests switch them off again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AxTeeChart;
using CustomizeButtons;
using SpectrumAnalyzer.ChannelPower;
using SpectrumAnalyzer.LimitLine;
using SpectrumAnalyzer.Marker;
using SpectrumAnalyzer.OccupiedBandwidth;
using TeeChart;
using Xunit;
using Keys = CustomizeButtons.SecondFunctionButtonsDefine;

namespace DORMEVAN.Tests
{
    /// <summary>
    /// Jobs 11-17: measurements on the running trace of a stand-in dongle (tone at 1000.2 MHz,
    /// -30 dBm) through MainForm's buttons, then the rules of src/SpectrumAnalyzer they rest on.
    /// </summary>
    public class MeasurementTests
    {
        static FormHost Running(string serial)
        {
            // The calibration files are put in place before the form connects.
            FormHost.CalibrationFilesInstalled(true);
            var host = new FormHost(serial);
            Assert.True(host.WaitUntil(() => host.Field<Label[]>("lblDeviceStatus")[0].Text == "Connected"));
            DongleTests.Switch_To(host, "Run");
            // Waits until the live trace has a point for every frequency and the tone reads above
            // -40 dBm, so each measurement starts from a complete sweep.
            Assert.True(host.WaitUntil(() => Trace(host, 2).Count >= host.Field<List<ulong>>("FrequencyArray").Count && Level(host, 2) > -40));
            return host;
        }

        static ISeries Trace(FormHost host, int series) { return host.Field<AxTChart>("tchSpectralAnalysis").Series(series); }

        /// <summary>
        /// The level of any series at the tone's point.
        /// </summary>
        static double Level(FormHost host, int series) { return Trace(host, series).get_PointValue(DongleTests.Peak_Index(host)); }

        static void Press(FormHost host, SecondFunctionButtonInfo key)
        {
            // Keys are matched by the ID in their Tag, not by caption; Visible is tested first, so
            // only visible keys are cast.
            host.Field<Button[]>("btnSecondFunction").First(b => b.Visible && ((SecondFunctionButtonInfo)b.Tag).ID == key.ID).PerformClick();
        }

        /// <summary>Opens a combo soft key and picks an entry as a user's click does.</summary>
        static void Choose(FormHost host, SecondFunctionButtonInfo key, int index)
        {
            Press(host, key);
            ComboBox input = host.Field<ComboBox>("cboInput");
            // OnClick is protected, so it is called by reflection to fire the combo box's Click
            // handlers; setting the index then raises the selection change, as a user's pick
            // would.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(input, new object[] { EventArgs.Empty });
            input.SelectedIndex = index;
        }

        /// <summary>The lines of the chart's readout box whose first line starts with the title.</summary>
        static TeeStrings Box(FormHost host, string title)
        {
            AxTChart chart = host.Field<AxTChart>("tchSpectralAnalysis");
            for (int i = 0; i < chart.SeriesCount; i++)
            {
                // Only shape series carry readout text. The first whose first line starts with the
                // title is returned, and null means no such box yet, which callers poll for.
                if (chart.Series(i).SeriesType == ESeriesClass.scShape && chart.Series(i).asShape.Text[0].StartsWith(title))
                {
                    return chart.Series(i).asShape.Text;
                }
            }
            return null;
        }

        /// <summary>
        /// Parses everything after the first space as a double in the current culture, so the line
        /// must end in a bare number.
        /// </summary>
        static double Value(string line) { return double.Parse(line.Substring(line.IndexOf(' ') + 1)); }

        [Fact]
        public void Peak_puts_marker_1_on_the_tone_of_the_DORMEVAN2012_and_a_click_on_the_chart_moves_it()
        {
            using (var host = Running(FormHost.DORMEVAN2012Serial))
            {
                // Marker, marker keys 1 and 5, then peak key 1 put marker 1 on the highest point,
                // whose index must equal the tone's point.
                host.Button("Marker").PerformClick();
                Press(host, Keys.MarkerSecondFunctionButtons[1]);
                Press(host, Keys.MarkerSecondFunctionButtons[5]);
                Press(host, Keys.PeakSecondFunctionButtons[1]);
                Assert.Equal(DongleTests.Peak_Index(host), MarkFunction.MarkerOfSpectrumAnalyzer[0].ValueIndex);
                Assert.True(host.WaitUntil(() => Box(host, "Marker1") != null));
                // The third line of the Marker1 box holds its level, within 3 dB of the -30 dBm
                // tone.
                Assert.InRange(Value(Box(host, "Marker1")[2]), -33, -27);

                AxTChart chart = host.Field<AxTChart>("tchSpectralAnalysis");
                // OnMouseDown is protected, so a left press is raised by reflection one pixel left
                // of point 100's x position; the marker must still land on point 100.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(MouseEventArgs) }, null)
                    .Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.Left, 1, chart.Series(2).CalcXPos(100) - 1, 100, 0) });
                Assert.Equal(100, MarkFunction.MarkerOfSpectrumAnalyzer[0].ValueIndex);
            }
        }

        [Fact]
        public void A_delta_marker_reads_the_offset_from_the_tone_to_the_start_of_the_VSA2017_span()
        {
            using (var host = Running(FormHost.VSA2017Serial))
            {
                host.Button("Marker").PerformClick();
                Press(host, Keys.MarkerSecondFunctionButtons[1]);
                Press(host, Keys.MarkerSecondFunctionButtons[5]);
                Press(host, Keys.PeakSecondFunctionButtons[1]);
                Press(host, Keys.PeakSecondFunctionButtons[5]);
                // Picks marker 2 in the combo, and the next key switches it on.
                Choose(host, Keys.MarkerSecondFunctionButtons[0], 1);
                Press(host, Keys.MarkerSecondFunctionButtons[1]);

                host.Button("△Marker").PerformClick();
                Press(host, Keys.DeltaMarkerSecondFunctionButtons[0]);
                Choose(host, Keys.DeltaMarkerSecondFunctionButtons[2], 1);
                TeeStrings delta = null;
                Assert.True(host.WaitUntil(() => (delta = Box(host, "Marker2 - Marker1")) != null));
                // The tone at 1000.2 MHz less 700 kHz is 999.5 MHz, the start of the span. A level
                // below -30 dBm there shows marker 2 is off the tone.
                Assert.Equal("X: -700KHz", delta[1]);
                Assert.True(Value(delta[2]) < -30);
            }
        }

        [Fact]
        public void Copy_shows_the_DORMEVAN2012_trace_as_the_reference_line()
        {
            using (var host = Running(FormHost.DORMEVAN2012Serial))
            {
                host.Button("Reference").PerformClick();
                Press(host, Keys.ReferenceLineSecondFunctionButtons[0]);
                Press(host, Keys.ReferenceLineSecondFunctionButtons[2]);
                // Copy makes series 7 a reference trace with as many points as the live one and
                // the tone's level.
                Assert.Equal(Trace(host, 2).Count, Trace(host, 7).Count);
                Assert.InRange(Level(host, 7), -33, -27);
            }
        }

        [Fact]
        public void An_upper_limit_below_the_tone_puts_the_fail_text_in_the_header_and_Reset_clears_it()
        {
            using (var host = Running(FormHost.VSA2017Serial))
            {
                host.Button("Limit Line").PerformClick();
                Press(host, Keys.LimitLineSecondFunctionButtons[0]);
                Press(host, Keys.LimitLineSecondFunctionButtons[1]);
                // What Load File does once its dialog returns a file of LimitLine\<SN10>.
                var dongle = host.Field<DongleParameter.DORMEVANDongleInfo>("curDORMEVANDongle");
                // The limit-line folder for this dongle, plus up.txt, with slashes for the file
                // system.
                string file = (SystemFolder.FoldersOperation.LimitLineFolderPath + SystemFolder.FoldersOperation.Get_SubDirectory_Path(string.Empty, dongle)).Replace('\\', '/') + "/up.txt";
                // One value spread over the trace's point count gives a flat upper limit at -40
                // dBm, 10 dB under the tone.
                File.WriteAllText(file, "-40,\n");
                Assert.True(LimitLineFunction.Make_LimitLine_Array_From_File(file, ref LimitLineFunction.LimitLines.LimitLineUpperLimitSourceArray, ref LimitLineFunction.LimitLines.LimitLineUpperLimitDestinationArray, DongleParameter.VSA2017.Get_Points(dongle)));
                LimitLineFunction.Redraw_LimitLine(Trace(host, 5), LimitLineFunction.LimitLines, LimitLineFunction.LimitLineType.UpperLimit);
                Press(host, Keys.LimitLineSecondFunctionButtons[5]);   // pass define: "< up limit"
                Press(host, Keys.LimitLineSecondFunctionButtons[7]);

                AxTChart chart = host.Field<AxTChart>("tchSpectralAnalysis");
                // The header must start with the fail text and the tone's frequency; the wait
                // covers the time until the next sweep is judged.
                Assert.True(host.WaitUntil(() => chart.Header.Text[0].StartsWith("Limit Line: Fail!!! 1.000")));
                Assert.Equal(-40, Level(host, 5));
                Assert.False(host.Field<bool>("bAlarmSoundRunning"));   // no alarm.wav beside the program

                // Key 6, Reset, must empty the header.
                Press(host, Keys.LimitLineSecondFunctionButtons[6]);
                Assert.Equal(string.Empty, chart.Header.Text[0]);
            }
        }

        [Theory]
        [InlineData(FormHost.VSA2017Serial)]
        [InlineData(FormHost.DORMEVAN2012Serial)]
        public void The_occupied_bandwidth_of_the_tone_is_narrow_and_centred_on_it(string serial)
        {
            using (var host = Running(serial))
            {
                host.Button("Occupied Bandwidth").PerformClick();
                Press(host, Keys.OccupiedBandwidthSecondFunctionButtons[0]);
                // The array is captured once, so the waits below see only changes written into
                // this same array.
                int[] edges = OccupiedBandwidthFunction.OccupiedBandwidth.Coordinate;
                try
                {
                    // A tone is narrow, so its band spans fewer than 10 points and takes in the
                    // tone's point.
                    Assert.True(host.WaitUntil(() => edges[1] - edges[0] < 10));
                    Assert.InRange(DongleTests.Peak_Index(host), edges[0], edges[1]);
                    AxTChart chart = host.Field<AxTChart>("tchSpectralAnalysis");
                    // The last series is the shape marking the band; its left edge must match the
                    // computed start before the readout is read.
                    Assert.True(host.WaitUntil(() => chart.Series(chart.SeriesCount - 1).asShape.X0 == edges[0] && Box(host, "OBW: ") != null));
                    Assert.EndsWith("KHz", Box(host, "OBW: ")[0]);
                }
                finally
                {
                    // Pressing again switches the measurement off, since its state is static and
                    // would carry into other tests.
                    Press(host, Keys.OccupiedBandwidthSecondFunctionButtons[0]);
                }
            }
        }

        [Theory]
        [InlineData(FormHost.VSA2017Serial)]
        [InlineData(FormHost.DORMEVAN2012Serial)]
        public void Channel_power_sets_the_span_and_the_tone_channel_reads_highest(string serial)
        {
            using (var host = Running(serial))
            {
                host.Button("Channel Power").PerformClick();
                Press(host, Keys.ChannelPowerSecondFunctionButtons[0]);
                // Channel power sets the span to 3 MHz, shown in the fifth signal label.
                Assert.Equal("3MHz", host.Field<Label[]>("lblSignalContent")[4].Text);
                Assert.True(host.WaitUntil(() => Box(host, "Channel0") != null && Box(host, "Channel1") != null && Value(Box(host, "Channel0")[1]) > -35));
                double centre = Value(Box(host, "Channel0")[1]);
                Assert.InRange(centre, -31, -29);   // the -30 dBm tone, in PLL Scan at this span on both dongles
                // Each neighbouring channel must read more than 20 dB below the tone's channel.
                Assert.True(centre > Value(Box(host, "Channel-1")[1]) + 20);
                Assert.True(centre > Value(Box(host, "Channel1")[1]) + 20);

                Press(host, Keys.ChannelPowerSecondFunctionButtons[2]);   // 3 channels of 1.5 GHz do not fit around 1 GHz
                host.Field<TextBox>("txtInput").Text = "1500";
                host.Field<Button[]>("btnEnter").First(b => b.Text.StartsWith("MHz")).PerformClick();
                Assert.Equal("Channel power parameter error happened!", host.Field<Label>("lblMessage").Text);
                // The refused value leaves the span at 3 MHz.
                Assert.Equal("3MHz", host.Field<Label[]>("lblSignalContent")[4].Text);
            }
        }

        [Fact]
        public void Max_hold_keeps_the_tone_level_after_the_tone_drops_and_Average_follows_slowly()
        {
            // Made before the dongle runs: changing it later is safe beside the stand-in's reads.
            Environment.SetEnvironmentVariable("DORMEVAN_STUB_TONE", "1000.2e6,-30");
            try
            {
                using (var host = Running(FormHost.VSA2017Serial))
                {
                    Button[] traces = host.Field<Button[]>("btnAuxiliaryFuction");
                    traces.First(b => b.Text == "Max").PerformClick();
                    traces.First(b => b.Text == "Average").PerformClick();
                    Assert.True(host.WaitUntil(() => Trace(host, 4).Count > 0 && Level(host, 4) > -33 && Level(host, 3) > -33));
                    FormHost.Pump(1000);   // the 16-deep average fills
                    // The tone drops 20 dB. The live trace follows within the wait, max hold
                    // (series 4) keeps about -30 dBm, and the average (series 3) still lags more
                    // than 3 dB above the live level.
                    Environment.SetEnvironmentVariable("DORMEVAN_STUB_TONE", "1000.2e6,-50");
                    Assert.True(host.WaitUntil(() => Level(host, 2) < -45));
                    Assert.InRange(Level(host, 4), -33, -27);
                    Assert.True(Level(host, 3) > Level(host, 2) + 3);

                    traces.First(b => b.Text == "Density").PerformClick();
                    // Density turns on series 1, which must become active and fill.
                    Assert.True(host.WaitUntil(() => Trace(host, 1).Active && Trace(host, 1).Count > 0));
                }
            }
            finally
            {
                // Cleared even on failure, so later tests do not inherit the tone setting.
                Environment.SetEnvironmentVariable("DORMEVAN_STUB_TONE", null);
            }
        }

        [Fact]
        public void A_limit_file_is_interpolated_onto_the_trace_and_a_malformed_one_changes_nothing()
        {
            string file = Path.GetTempFileName();
            double[] source = null, destination = null;
            File.WriteAllText(file, "-40,\n-20,\n-30,\n");
            // Three values stretched onto five points are interpolated in a straight line. Points
            // 0 to 4 sit at source positions 0, 0.5, 1, 1.5 and 2, which gives -40, -30, -20, -25
            // and -30.
            Assert.True(LimitLineFunction.Make_LimitLine_Array_From_File(file, ref source, ref destination, 5));
            Assert.Equal(new double[] { -40, -20, -30 }, source);
            Assert.Equal(new double[] { -40, -30, -20, -25, -30 }, destination);

            File.WriteAllText(file, "-40,5,\n");   // a decimal comma is read as the decimal mark
            Assert.True(LimitLineFunction.Make_LimitLine_Array_From_File(file, ref source, ref destination, 3));
            // A single value fills every point.
            Assert.Equal(new[] { -40.5, -40.5, -40.5 }, destination);

            double[] keptSource = source, keptDestination = destination;
            // Refused files: a value with no trailing comma, a blank line between values, and a
            // value that is not a number. Each returns false and leaves both arrays as the same
            // objects.
            foreach (string bad in new[] { "-40\n", "-40,\n\n-30,\n", "low,\n" })
            {
                File.WriteAllText(file, bad);
                Assert.False(LimitLineFunction.Make_LimitLine_Array_From_File(file, ref source, ref destination, 3));
                Assert.Same(keptSource, source);
                Assert.Same(keptDestination, destination);
            }
            File.Delete(file);

            var limits = new LimitLineInfo { Enable = true, DetectorMode = (int)LimitLineInfo.DetectMode.Upper_and_Lower, LimitLineUpperLimitEnable = true, LimitLineUpperLimitDestinationArray = destination };
            // In upper-and-lower mode an enabled upper limit alone is not enough; the lower limit
            // must also be enabled and given its array.
            Assert.False(LimitLineFunction.IsLimitLineValid(limits));
            limits.LimitLineLowerLimitEnable = true;
            limits.LimitLineLowerLimitDestinationArray = destination;
            Assert.True(LimitLineFunction.IsLimitLineValid(limits));
        }

        [Fact]
        public void The_occupied_bandwidth_grows_from_the_power_centre_to_the_ratio_within_the_trace()
        {
            var obw = new OccupiedBandwidthInfo { Points = 11, Ratio = 20 };
            double[] flat = Enumerable.Repeat(-50.0, 12).ToArray();
            // Twelve values but Points of 11. Each flat point holds 1/11 of the power, so 20%
            // needs three points: 2/11 is about 18%, 3/11 about 27%. That gives the three-point
            // band 3 to 5.
            OccupiedBandwidthFunction.Calculate_OccupiedBandwidth(obw, flat);
            Assert.Equal(new[] { 3, 5 }, obw.Coordinate);
            obw.Ratio = 99;
            // 99% needs all eleven points, since ten hold only about 91%, so the band is 0 to 10.
            OccupiedBandwidthFunction.Calculate_OccupiedBandwidth(obw, flat);
            Assert.Equal(new[] { 0, 10 }, obw.Coordinate);

            // A tone at point 7 (the search starts one point below the power centre); the sample
            // past the trace's last point is not part of the trace.
            double[] tone = flat.ToArray();
            tone[7] = -10;
            tone[11] = 0;
            obw.Ratio = 70;
            // The -10 dBm tone is 0.1 mW against 1e-5 mW for each -50 dBm point, about 99.9% of
            // the power, so 70% is reached once point 7 is inside. The 0 dBm sample at index 11
            // lies past point 10 and would dominate if it were counted.
            OccupiedBandwidthFunction.Calculate_OccupiedBandwidth(obw, tone);
            Assert.Equal(new[] { 5, 7 }, obw.Coordinate);
        }

        [Fact]
        public void Channel_power_sums_each_channel_in_linear_power_and_needs_the_exact_span()
        {
            var power = new ChannelPowerInfo { rbwFactor = 0 };
            power.Coordinate.AddRange(new[] { 0, 9, 10, 10 });
            double[] data = Enumerable.Repeat(-30.0, 10).Concat(new[] { -7.0 }).ToArray();
            // Channels are start and end pairs, 0 to 9 and 10 to 10. Ten points at -30 dBm sum to
            // 0.01 mW, which is -20 dBm; the lone -7 dBm point stays -7.
            ChannelPowerFunction.Calculate_ChannelPower(power, data);
            Assert.Equal(-20, power.Value[0], 6);
            Assert.Equal(-7, power.Value[1], 6);

            // The factor from 30000 and 10000 lowers the result by 10·log10(3), about 4.77 dB, so
            // channel 0 reads about -24.77 dBm.
            power.rbwFactor = ChannelPowerFunction.Return_RBW_Factor(30000, 10000);
            ChannelPowerFunction.Calculate_ChannelPower(power, data);
            Assert.Equal(-20 - 10 * Math.Log10(3), power.Value[0], 6);

            power.Enable = true;
            // Only an exact 3000000 Hz span is accepted for these settings, and a signal spacing
            // equal to the channel bandwidth is refused.
            Assert.True(ChannelPowerFunction.IsChannelPowerValid(3000000, power));
            Assert.False(ChannelPowerFunction.IsChannelPowerValid(3000001, power));
            power.SignalSpace = power.ChannelBandWidth;
            Assert.False(ChannelPowerFunction.IsChannelPowerValid(3000000, power));
        }

        [Fact]
        public void Peaks_are_listed_highest_first_without_the_weak_ones_and_the_next_peak_is_the_nearest_on_its_side()
        {
            double[] data = { 0, 5, 0, 9, 0, 1, 0, 7, 0, 6 };
            // Only the first 9 points are searched, so the 6 at index 9 is outside. The peaks 9, 7
            // and 5 come out highest first, and the peak of 1 at index 5 is dropped as weak.
            List<Tuple<int, double>> peaks = MarkFunction.Make_Peak_List(data, 9, 0.3);
            Assert.Equal(new[] { 3, 7, 1 }, peaks.Select(p => p.Item1));
            // By list position: position 1 is point 7, and position 5, past the end of the
            // three-entry list, gives the last entry, point 1.
            Assert.Equal(7, MarkFunction.Get_Peak_Item1(peaks, 1));
            Assert.Equal(1, MarkFunction.Get_Peak_Item1(peaks, 5));
            // With a direction, true gives the nearest listed peak below the point (3 from 7) and
            // false the nearest above (7 from 3). With none below point 1, the answer stays 1.
            Assert.Equal(3, MarkFunction.Get_Peak_Item1(peaks, true, 7));
            Assert.Equal(7, MarkFunction.Get_Peak_Item1(peaks, false, 3));
            Assert.Equal(1, MarkFunction.Get_Peak_Item1(peaks, true, 1));

            // A lone peak stays listed; a trace without a strict peak (flat, or not swept yet as on
            // a DORMEVAN2012 before Run) gives its first highest point.
            Assert.Equal(new[] { 1 }, MarkFunction.Make_Peak_List(new double[] { 0, 5, 0, 0 }, 4, 0.3).Select(p => p.Item1));
            // A plateau gives its first point, 1; a flat trace gives point 0, even when the count
            // is 0.
            Assert.Equal(new[] { 1 }, MarkFunction.Make_Peak_List(new double[] { 0, 5, 5, 0 }, 4, 0.3).Select(p => p.Item1));
            Assert.Equal(new[] { 0 }, MarkFunction.Make_Peak_List(new double[] { -50, -50, -50 }, 3, 0.3).Select(p => p.Item1));
            Assert.Equal(new[] { 0 }, MarkFunction.Make_Peak_List(new double[] { -50, -50, -50 }, 0, 0.3).Select(p => p.Item1));
        }
    }
}
