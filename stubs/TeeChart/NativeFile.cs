// Stand-in for the TeeChart ActiveX control (commercial, not available here), written from the
// program's call sites. Export.asNative.SaveToFile / Import.LoadFromFile use this plain text
// format (UTF-8, one record per line, fields separated by TAB, strings escaped \\ \t \n \r):
//   TeeChartStandIn  1  <includeData>
//   Title  <Header|SubHeader|Footer|SubFooter>  <visible>  <line>...
//   Axis   <Left|Bottom>  <minimum>  <maximum>  <increment>  <automaticMinimum>  <automaticMaximum>
//   Series <ESeriesClass>  <active>  <colour>  <marksVisible>  <name>
//   Shape  <EShapeStyle>  <X0>  <X1>  <Y0>  <Y1>  <line>...           (after a scShape Series)
//   Palette <paletteMin>  <paletteStep>  <colour>...                  (after a scColorGrid Series)
//   P  <x>  <y>  <endX>  <endY>  <isNull>  <colour or ->  <label>      (points, when includeData)
//   G  <x>  <y>  <z>                                                  (grid cells, when includeData)
// Numbers use the invariant culture ("R" round-trip); colours are OLE colours as decimal uint.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using AxTeeChart;

namespace TeeChart
{
    internal static class NativeFile
    {
        const string Magic = "TeeChartStandIn";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static string D(double v) { return v.ToString("R", Inv); }
        static double PD(string s) { return double.Parse(s, NumberStyles.Float, Inv); }
        static string Esc(string s) { return (s ?? string.Empty).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unesc(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 == s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }

        static IEnumerable<KeyValuePair<string, TeeTitle>> Titles(AxTChart c)
        {
            yield return new KeyValuePair<string, TeeTitle>("Header", c.Header);
            yield return new KeyValuePair<string, TeeTitle>("SubHeader", c.SubHeader);
            yield return new KeyValuePair<string, TeeTitle>("Footer", c.Footer);
            yield return new KeyValuePair<string, TeeTitle>("SubFooter", c.SubFooter);
        }

        /// <summary>
        /// Writes a plain text file, unlike the real control, whose native files are binary, so
        /// files saved here and files saved by TeeChart cannot be read by each other.
        /// </summary>
        internal static void Save(AxTChart chart, string path, bool includeData)
        {
            var sb = new StringBuilder();
            Action<IEnumerable<string>> line = f => sb.Append(string.Join("\t", f)).Append('\n');
            lock (chart.Sync)
            {
                line(new[] { Magic, "1", includeData.ToString() });
                foreach (var t in Titles(chart))
                    line(new[] { "Title", t.Key, t.Value.Visible.ToString() }.Concat(t.Value.Text.Lines.Select(Esc)));
                foreach (var a in new[] { Tuple.Create("Left", chart.Axis.Left), Tuple.Create("Bottom", chart.Axis.Bottom) })
                    line(new[] { "Axis", a.Item1, D(a.Item2.Minimum), D(a.Item2.Maximum), D(a.Item2.Increment), a.Item2.AutomaticMinimum.ToString(), a.Item2.AutomaticMaximum.ToString() });
                foreach (var s in chart.SeriesList)
                {
                    line(new[] { "Series", s.SeriesType.ToString(), s.Active.ToString(), s.Color.ToString(Inv), s.Marks.Visible.ToString(), Esc(s.Name) });
                    if (s.SeriesType == ESeriesClass.scShape)
                    {
                        var sh = s.asShape;
                        line(new[] { "Shape", sh.Style.ToString(), D(sh.X0), D(sh.X1), D(sh.Y0), D(sh.Y1) }.Concat(sh.Text.Lines.Select(Esc)));
                    }
                    if (s.SeriesType == ESeriesClass.scColorGrid)
                    {
                        var cg = s.asColorGrid;
                        line(new[] { "Palette", D(cg.PaletteMin), D(cg.PaletteStep) }.Concat(cg.Palette.Select(c => c.ToString(Inv))));
                    }
                    if (!includeData) continue;
                    foreach (var p in s.Points)
                        line(new[] { "P", D(p.X), D(p.Y), D(p.EndX), D(p.EndY), p.IsNull.ToString(), p.HasColor ? p.Color.ToString(Inv) : "-", Esc(p.Label) });
                    int n = Math.Min(s.GridX.Length, Math.Min(s.GridY.Length, s.GridZ.Length));
                    for (int i = 0; i < n; i++) line(new[] { "G", D(s.GridX[i]), D(s.GridY[i]), D(s.GridZ[i]) });
                }
            }
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        sealed class SavedSeries
        {
            public ESeriesClass Type;
            public bool Active, MarksVisible;
            public uint Color;
            public string Name;
            public string[] Shape;
            public string[] Palette;
            public List<TeePoint> Points = new List<TeePoint>();
            public List<double> GX = new List<double>(), GY = new List<double>(), GZ = new List<double>();
        }

        // Restores titles, axis limits and the series: a saved series reuses the chart's series at
        // the same index when its class matches (keeping its styling), else a new one is made.
        internal static void Load(AxTChart chart, string path)
        {
            var lines = File.ReadAllLines(path, Encoding.UTF8);
            if (lines.Length == 0 || !lines[0].StartsWith(Magic + "\t", StringComparison.Ordinal))
                throw new InvalidDataException("Not a chart file of the TeeChart stand-in: " + path);
            var titles = new Dictionary<string, string[]>();
            var axes = new Dictionary<string, string[]>();
            var saved = new List<SavedSeries>();
            try
            {
                foreach (var raw in lines.Skip(1))
                {
                    if (raw.Length == 0) continue;
                    var f = raw.Split('\t');
                    SavedSeries cur = saved.Count > 0 ? saved[saved.Count - 1] : null;
                    switch (f[0])
                    {
                        case "Title": titles[f[1]] = f; break;
                        case "Axis": axes[f[1]] = f; break;
                        case "Series":
                            saved.Add(new SavedSeries
                            {
                                Type = (ESeriesClass)Enum.Parse(typeof(ESeriesClass), f[1]),
                                Active = bool.Parse(f[2]),
                                Color = uint.Parse(f[3], Inv),
                                MarksVisible = bool.Parse(f[4]),
                                Name = Unesc(f[5])
                            });
                            break;
                        case "Shape": cur.Shape = f; break;
                        case "Palette": cur.Palette = f; break;
                        case "P":
                            cur.Points.Add(new TeePoint
                            {
                                X = PD(f[1]), Y = PD(f[2]), EndX = PD(f[3]), EndY = PD(f[4]), IsNull = bool.Parse(f[5]),
                                HasColor = f[6] != "-", Color = f[6] != "-" ? uint.Parse(f[6], Inv) : 0, Label = Unesc(f[7])
                            });
                            break;
                        case "G": cur.GX.Add(PD(f[1])); cur.GY.Add(PD(f[2])); cur.GZ.Add(PD(f[3])); break;
                    }
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is NullReferenceException || ex is ArgumentException || ex is OverflowException)
            {
                throw new InvalidDataException("Damaged chart file: " + path, ex);
            }

            lock (chart.Sync)
            {
                foreach (var t in Titles(chart))
                {
                    string[] f;
                    if (!titles.TryGetValue(t.Key, out f)) continue;
                    t.Value.Visible = bool.Parse(f[2]);
                    t.Value.Text.Set(f.Skip(3).Select(Unesc));
                }
                foreach (var a in new[] { Tuple.Create("Left", chart.Axis.Left), Tuple.Create("Bottom", chart.Axis.Bottom) })
                {
                    string[] f;
                    if (!axes.TryGetValue(a.Item1, out f)) continue;
                    a.Item2.SetMinMax(PD(f[2]), PD(f[3]));
                    a.Item2.Increment = PD(f[4]);
                    a.Item2.AutomaticMinimum = bool.Parse(f[5]);
                    a.Item2.AutomaticMaximum = bool.Parse(f[6]);
                }
                var list = chart.SeriesList;
                while (list.Count > saved.Count) list.RemoveAt(list.Count - 1);
                for (int i = 0; i < saved.Count; i++)
                {
                    var sv = saved[i];
                    if (i == list.Count) list.Add(new TeeSeries(chart, sv.Type, i));
                    else if (list[i].SeriesType != sv.Type) list[i] = new TeeSeries(chart, sv.Type, i);
                    var s = list[i];
                    s.Name = sv.Name;
                    s.Active = sv.Active;
                    s.Color = sv.Color;
                    s.Marks.Visible = sv.MarksVisible;
                    s.Points = sv.Points;
                    s.GridX = sv.GX.ToArray(); s.GridY = sv.GY.ToArray(); s.GridZ = sv.GZ.ToArray();
                    s.GridVersion++;
                    if (sv.Shape != null)
                    {
                        s.asShape.Style = (EShapeStyle)Enum.Parse(typeof(EShapeStyle), sv.Shape[1]);
                        s.asShape.X0 = PD(sv.Shape[2]); s.asShape.X1 = PD(sv.Shape[3]);
                        s.asShape.Y0 = PD(sv.Shape[4]); s.asShape.Y1 = PD(sv.Shape[5]);
                        s.asShape.Text.Set(sv.Shape.Skip(6).Select(Unesc));
                    }
                    if (sv.Palette != null)
                    {
                        s.asColorGrid.PaletteMin = PD(sv.Palette[1]);
                        s.asColorGrid.PaletteStep = PD(sv.Palette[2]);
                        s.asColorGrid.Palette = sv.Palette.Skip(3).Select(c => uint.Parse(c, Inv)).ToArray();
                    }
                }
            }
            chart.RequestRedraw();
        }
    }
}
