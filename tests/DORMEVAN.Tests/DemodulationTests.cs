/*
 * Drives MainForm through its soft keys with a VSA2017 dongle whose tone is modulated as
 * DORMEVAN_STUB_MODULATION says, checks the demodulated charts, and then calls the static
 * demodulation routines of DSP.VSA2017 directly with hand-built I/Q samples. Each chart test goes
 * Open (connect, stop the stream, pick function, mode and Demod setup), then Type or Choose_Chart,
 * then Run. Frame waits for a series to fill before Values reads it back point by point. The
 * modulation variable is process-wide, so Dispose clears it after each test for later tests.
 */
using System;
using System.Linq;
using System.Numerics;
using System.Windows.Forms;
using AxTeeChart;
using Xunit;
using Mode = DongleParameter.VSA2017.DemodulationMode;

namespace DORMEVAN.Tests
{
    /// <summary>
    /// Job 18: demodulation on the VSA2017 through MainForm's keys, with the stand-in's tone
    /// (1000.2 MHz) modulated as DORMEVAN_STUB_MODULATION says; then the rules of src/DSP/VSA2017.cs.
    /// </summary>
    public class DemodulationTests : IDisposable
    {
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("DORMEVAN_STUB_MODULATION", null);
        }

        static Button Soft(FormHost host, string caption)
        {
            // A key is matched on the first line of its caption only, so a key whose text carries
            // a second line still matches; First throws when no visible key has that caption,
            // which fails the test.
            return host.Field<Button[]>("btnSecondFunction").First(b => b.Visible && b.Text.Split('\r', '\n')[0] == caption);
        }

        /// <summary>Types text into the box a soft key opens and applies it with Enter key `unit`.</summary>
        static void Type(FormHost host, string key, string text, int unit)
        {
            // The soft key opens the input box, so the text is set only after the click and
            // applied last; the btnEnter index picks the Enter key, 1 for the frequency here and 3
            // for plain numbers such as degrees or symbol length.
            Soft(host, key).PerformClick();
            host.Field<TextBox>("txtInput").Text = text;
            host.Field<Button[]>("btnEnter")[unit].PerformClick();
        }

        /// <summary>Opens MainForm with the VSA2017 plugged, its tone modulated, and picks a demodulation (stopped).</summary>
        static FormHost Open(string modulation, string function, string mode)
        {
            // Set before FormHost builds the form and connects the dongle.
            Environment.SetEnvironmentVariable("DORMEVAN_STUB_MODULATION", modulation);
            var host = new FormHost(FormHost.VSA2017Serial);
            Assert.True(host.WaitUntil(() => host.Field<Label[]>("lblDeviceStatus")[0].Text == "Connected"));
            DongleTests.Switch_To(host, "Stop");        // the VSA2017 streams once connected
            host.Button(function).PerformClick();
            Soft(host, mode).PerformClick();
            host.Button("Demod setup").PerformClick();
            return host;
        }

        static void Choose_Chart(FormHost host, int chart)
        {
            Soft(host, "Chart Name").PerformClick();
            var combo = host.Field<ComboBox>("cboInput");
            // OnClick is protected, so it is invoked by reflection to raise the combo's Click
            // handlers as a user click would before the index is set; the index picks the chart, 1
            // for the analog trace and 4 for the constellation in these tests.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
            combo.SelectedIndex = chart;
        }

        /// <summary>Picks a demodulation, tunes to the tone (1000.2 MHz), shows a chart and runs.</summary>
        static FormHost Demodulate(string modulation, string function, string mode, string frequencyKey, int chart)
        {
            var host = Open(modulation, function, mode);
            // The key that takes the frequency differs by function, CenterFreq for analog and
            // StartFreq for phase demodulation.
            Type(host, frequencyKey, "1000.2", 1);
            Choose_Chart(host, chart);
            DongleTests.Switch_To(host, "Run");
            return host;
        }

        /// <summary>A series' values, or its points' x positions in pixels.</summary>
        static double[] Values(AxTChart chart, int series, bool xPixels = false)
        {
            var s = chart.Series(series);
            return Enumerable.Range(0, s.Count).Select(i => xPixels ? s.CalcXPos(i) : s.get_PointValue(i)).ToArray();
        }

        /// <summary>Samples per period: the mean distance between upward crossings of the mean.</summary>
        static double Period(double[] y)
        {
            double mean = y.Average();
            // Indices where the signal goes from below the mean to at or above it; crossings at
            // 10, 110 and 210 give (210 - 10) / 2 = 100 samples per period. A single crossing
            // gives 0 / 0, NaN, and none makes Last throw, so either fails the test.
            var up = Enumerable.Range(1, y.Length - 1).Where(i => y[i - 1] < mean && y[i] >= mean).ToArray();
            return (up.Last() - up.First()) / (double)(up.Length - 1);
        }

        /// <summary>Wait for a new frame on a series with at least `min` points.</summary>
        static AxTChart Frame(FormHost host, string chart, int series, int min)
        {
            var c = host.Field<AxTChart>(chart);
            // Once the series holds at least min points, the message loop is pumped another 300
            // before the chart is read.
            Assert.True(host.WaitUntil(() => c.Series(series).Count >= min));
            FormHost.Pump(300);
            return c;
        }

        [Fact]
        public void Analog_AM_shows_the_1_kHz_period_and_its_key_again_returns_to_the_spectrum()
        {
            using (var host = Demodulate("AM", "Analog Demod", "AM", "CenterFreq", 1))
            {
                // 100 kHz sampling (1 ms/Div): the 1 kHz modulating tone repeats every 100 samples
                var demod = Frame(host, "tchAnalogDemodulationData", 0, 900);
                Assert.InRange(Period(Values(demod, 0)), 98, 102);
                DongleTests.Switch_To(host, "Stop");

                // Pressing the active mode's key again must set the demodulation mode back to 0
                // and bring the spectrum chart's container to the front of its parent (child index
                // 0).
                host.Button("Analog Demod").PerformClick();
                Soft(host, "AM").PerformClick();
                Assert.Equal(0, host.Field<DongleParameter.DORMEVANDongleInfo>("curDORMEVANDongle").VSA2017Para.DemodulationMode);
                AxTChart spectrum = host.Field<AxTChart>("tchSpectralAnalysis");
                Assert.Equal(0, spectrum.Parent.Parent.Controls.GetChildIndex(spectrum.Parent));
            }
        }

        [Fact]
        public void Phase_QPSK_constellation_has_four_clusters_that_IQ_Phase_turns()
        {
            using (var host = Demodulate("QPSK", "Phase Demod", "QPSK", "StartFreq", 4))
            {
                var chart = Frame(host, "tchConstellation", 0, 1024);
                double[] x = Values(chart, 0, true), q = Values(chart, 0);
                double midX = (x.Min() + x.Max()) / 2;
                foreach (int sx in new[] { -1, 1 })
                {
                    foreach (int sq in new[] { -1, 1 })
                    {
                        // Points are grouped by quadrant; with at least 1024 points an even split
                        // gives about 256 each, and a lost or merged cluster takes a quadrant
                        // outside 100 to 500.
                        var cluster = Enumerable.Range(0, q.Length).Where(i => Math.Sign(x[i] - midX) == sx && Math.Sign(q[i]) == sq).ToArray();
                        Assert.InRange(cluster.Length, 100, 500);
                        // tight: every point is nearer its cluster's middle than half the way to the axes
                        double mq = cluster.Average(i => q[i]), mx = cluster.Average(i => x[i]);
                        Assert.All(cluster, i => Assert.True(Math.Abs(q[i] - mq) < Math.Abs(mq) / 2 && Math.Abs(x[i] - mx) < Math.Abs(mx - midX) / 2));
                    }
                }

                // turned by 45 degrees the symbols sit on the axes: Q is 0 or the full 7079
                Type(host, "IQ Phase", "45", 3);
                // The new phase may take several frames to reach the chart, so the check is polled
                // with the longer limit of 5000 until every Q value lies within 1000 of 0 or of
                // 7079 in magnitude.
                Assert.True(host.WaitUntil(() => Values(chart, 0).All(v => Math.Abs(v) < 1000 || Math.Abs(Math.Abs(v) - 7079) < 1000), 5000));
                DongleTests.Switch_To(host, "Stop");
            }
        }

        [Fact]
        public void Demod_setup_keys_set_the_eye_length_the_shown_chart_and_its_axis()
        {
            using (var host = Open("none", "Phase Demod", "QPSK"))
            {
                AxTChart eye = host.Field<AxTChart>("tchEye"), constellation = host.Field<AxTChart>("tchConstellation");
                // The eye chart's bottom axis follows the symbol length: 40 as opened, 20 after
                // SymbolLength is typed.
                Assert.Equal(40, eye.Axis.Bottom.Maximum);
                Type(host, "SymbolLength", "20", 3);
                Assert.Equal(20, eye.Axis.Bottom.Maximum);

                Choose_Chart(host, 4);
                // Chart index 4 must put the constellation first among its parent's controls.
                Assert.Equal(0, constellation.Parent.Controls.GetChildIndex(constellation));
                Soft(host, "Set Axis").PerformClick();
                Type(host, "LX Max Value", "10000", 3);
                Soft(host, "Set Axis").PerformClick();
                // The left axis maximum of the constellation is checked after Set Axis is pressed
                // the second time.
                Assert.Equal(10000, constellation.Axis.Left.Maximum);
                Soft(host, "Return").PerformClick();
                // Soft throws unless SymbolRate is a visible key again, so this proves Return went
                // back to the setup keys.
                Assert.NotNull(Soft(host, "SymbolRate"));
            }
        }

        static short[] Short(double[] v)
        {
            // Rounds before narrowing, so 7999.6 becomes 8000 instead of being cut to 7999;
            // Math.Round sends halves to the even neighbour.
            return v.Select(d => (short)Math.Round(d)).ToArray();
        }

        [Fact]
        public void Analog_demodulation_gives_AM_magnitude_PM_degrees_and_FM_phase_steps()
        {
            // Sample 0 is (3, 4) and sample 1 is (0, 1), giving AM magnitudes 5 and 1; samples 2
            // and 3 sit on radius 10 at 0.1 and 0.2 rad for the FM step.
            double[] i = { 3, 0, 10 * Math.Cos(0.1), 10 * Math.Cos(0.2) }, q = { 4, 1, 10 * Math.Sin(0.1), 10 * Math.Sin(0.2) };
            Assert.Equal(new[] { 5.0, 1 }, DSP.VSA2017.Excute_Analog_Demodulation(Mode.AM, i, q, 4).Take(2));
            // Sample 1 lies at 90 degrees, so PM is expected as 90 times 1.29 to 9 decimal places.
            Assert.Equal(90 * 1.29, DSP.VSA2017.Excute_Analog_Demodulation(Mode.PM, i, q, 4)[1], 9);
            // A digital mode gives null from the analog routine.
            Assert.Null(DSP.VSA2017.Excute_Analog_Demodulation(Mode.QPSK, i, q, 4));

            double coefficient = DSP.VSA2017.CoefficientOfFMDemodulation;
            // The FM coefficient is static and shared by the whole process, so the old value is
            // restored in finally even when an assertion fails.
            try
            {
                DSP.VSA2017.CoefficientOfFMDemodulation = 1000;
                double[] fm = DSP.VSA2017.Excute_Analog_Demodulation(Mode.FM, i, q, 4);
                // FM works on differences between neighbouring samples, so 4 samples give 3
                // values; fm[2] is (0.2 - 0.1) times 1000 = 100.
                Assert.Equal(3, fm.Length);
                Assert.Equal(100, fm[2], 6);                  // a phase step of 0.1 rad
            }
            finally
            {
                DSP.VSA2017.CoefficientOfFMDemodulation = coefficient;
            }
        }

        [Fact]
        public void FIR_keeps_slow_signals_and_removes_fast_ones()
        {
            double[] taps = DSP.VSA2017.AnalogDemodulationFIRCoefficient;
            Func<double, double[]> filtered = f => DSP.VSA2017.Excute_FIR_Module(taps, taps.Length,
                Enumerable.Range(0, 1024).Select(n => Math.Cos(2 * Math.PI * f * n)).ToArray(), 1024);

            // Only outputs where all taps overlap the input are kept: 1024 - 51 + 1 = 974, which
            // also requires the tap table to hold 51 entries.
            Assert.Equal(1024 - 51 + 1, filtered(0).Length);
            Assert.All(filtered(0), y => Assert.Equal(taps.Sum(), y, 9));       // DC passes with the taps' sum
            Assert.InRange(filtered(0.01).Max(), 0.78, 0.80);                     // 1 kHz at 100 kHz sampling
            // At 0.2 cycles per sample, every output must stay under 0.001 in magnitude.
            Assert.InRange(filtered(0.2).Max(y => Math.Abs(y)), 0, 1e-3);
        }

        /// <summary>Symbols at the given angles, each a pulse over 8 samples from 0 out to 8000 and back.</summary>
        static void Symbols(double[] degrees, double rotate, out short[] i, out short[] q)
        {
            // Sample n belongs to symbol n / 8; its amplitude 8000 * (1 - |n % 8 - 4| / 4) is 0 at
            // n % 8 = 0, 8000 at 4 and 2000 at 7, and its angle is the symbol's degrees plus
            // rotate.
            var z = Enumerable.Range(0, 8 * degrees.Length).Select(n =>
                Complex.FromPolarCoordinates(8000 * (1 - Math.Abs(n % 8 - 4) / 4.0), (degrees[n / 8] + rotate) * Math.PI / 180)).ToArray();
            i = Short(z.Select(c => c.Real).ToArray());
            q = Short(z.Select(c => c.Imaginary).ToArray());
        }

        [Fact]
        public void Auto_phase_finds_the_rotation_onto_the_grid_and_dephasing_applies_it()
        {
            var random = new Random(7);
            Func<int, double, double, double> found = (m, step, rotate) =>
            {
                short[] i, q;
                // 64 symbols at 45 degrees (0 for mode value 6) plus step times a draw from 0 to
                // 7, all turned by rotate; seed 7 makes the draw repeatable.
                Symbols(Enumerable.Range(0, 64).Select(k => (m == 6 ? 0 : 45) + step * random.Next(8)).ToArray(), rotate, out i, out q);
                return DSP.VSA2017.Get_Phase_Of_Digital_Demodulation((Mode)m, i, q, i.Length, 8);
            };
            Assert.Equal(70, found((int)Mode.QPSK, 90, 20));     // 65 + 70 = 135 degrees, a QPSK point
            Assert.Equal(150, found((int)Mode.BPSK, 180, 30));   // searched over 0..179
            Assert.Equal(35, found((int)Mode._8PSK, 45, 10));    // searched over 0..44

            double[] ri = new double[1], rq = new double[1];
            // Turning the single sample (1000, 0) by 90 degrees moves it to (0, 1000) in the
            // arrays passed by ref.
            DSP.VSA2017.Make_IQ_Dephasing(new short[] { 1000 }, new short[] { 0 }, 1, 90, ref ri, ref rq);
            Assert.Equal(0, ri[0], 9);
            Assert.Equal(1000, rq[0], 9);
        }

        [Fact]
        public void EVM_is_the_distance_to_the_nearest_grid_point_with_its_minima_marked()
        {
            double r = 1000 / Math.Sqrt(2);
            double[] i = { r, r + 100, r, -r - 50 }, q = { r, r, r, -r };
            var evm = new double[4];
            var minimum = new bool[4];
            var reference = new double[4];
            DSP.VSA2017.Calculate_EVM(Mode.QPSK, i, q, 4, ref evm, ref minimum, ref reference);
            double mean = Enumerable.Range(0, 4).Average(k => Math.Sqrt(i[k] * i[k] + q[k] * q[k]));
            Assert.All(reference, a => Assert.Equal(mean, a, 9));          // the mean magnitude
            // Sample 0 lies on the diagonal, so its nearest grid point is (mean / sqrt(2), mean /
            // sqrt(2)) and its EVM is sqrt(2) times |r - mean / sqrt(2)|.
            Assert.Equal(Math.Sqrt(2 * Math.Pow(r - mean / Math.Sqrt(2), 2)), evm[0], 6);
            Assert.Equal(new[] { false, false, true, false }, minimum);       // a minimum between two higher ones

            // For GMSK the reference comes from the largest magnitude, sample 1 at (r + 100, r),
            // instead of the mean.
            DSP.VSA2017.Calculate_EVM(Mode.GMSK, i, q, 4, ref evm, ref minimum, ref reference);
            Assert.Equal(0.95 * Math.Sqrt((r + 100) * (r + 100) + r * r), reference[0], 9);   // 95 % of the largest
        }
    }
}
