// Stand-in for the TeeChart ActiveX control (commercial, not available here), written from the
// program's call sites. The chart's sub-objects: pens, fonts, titles, axes and the chart-level
// settings. Colours are OLE colours (0x00BBGGRR). Values that change what is drawn ask the owning
// chart to repaint.
using System;
using System.Collections.Generic;
using AxTeeChart;

namespace TeeChart
{
    /// <summary>
    /// Holds the chart's sub-objects as plain settings, most of them auto-properties that only
    /// store a value. The types built with an owner chart change their lists while holding
    /// owner.Sync and call owner.RequestRedraw after the change, outside the lock; reads such as
    /// Count, Snapshot and the indexers do not redraw. TeeAxis keeps its own minimum, maximum and
    /// increment. While an automatic flag is on and owner.DataRange reports a range, the matching
    /// getter returns that data limit instead. Setting Minimum or Maximum, or calling SetMinMax,
    /// turns the flag off. TeeAxisLabels.Add copies the list font's name, size and colour into each
    /// new label, so later changes to the list font leave existing labels unchanged.
    /// </summary>
    public class TeePen
    {
        public uint Color { get; set; }
        public EPenEndStyle EndStyle { get; set; }
        public EChartPenStyle Style { get; set; }
        public bool Visible { get; set; } = true;
        public int Width { get; set; } = 1;
    }

    public class TeeShadow
    {
        public uint Color { get; set; }
        public int HorizSize { get; set; }
        public int VertSize { get; set; }
    }

    public class TeeGradient
    {
        public EGradientDirection Direction { get; set; }
        public uint StartColor { get; set; }
        public uint MidColor { get; set; }
        public uint EndColor { get; set; }
        public bool Visible { get; set; }
    }

    public interface ITeeFont
    {
        bool Bold { get; set; }
        bool Italic { get; set; }
        string Name { get; set; }
        int Size { get; set; }
        bool Strikethrough { get; set; }
        bool Underline { get; set; }
        uint Color { get; set; }
        int InterCharSize { get; set; }
        TeeShadow Shadow { get; }
    }

    public class TeeFont : ITeeFont
    {
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public string Name { get; set; } = "Arial";
        public int Size { get; set; } = 8;
        public bool Strikethrough { get; set; }
        public bool Underline { get; set; }
        public uint Color { get; set; }
        public int InterCharSize { get; set; }
        public TeeShadow Shadow { get; } = new TeeShadow();
    }

    // Lines of text (titles, shape texts).
    public class TeeStrings
    {
        readonly AxTChart owner;
        internal readonly List<string> Lines = new List<string>();
        internal TeeStrings(AxTChart owner) { this.owner = owner; }

        public void Add(string s) { lock (owner.Sync) Lines.Add(s ?? string.Empty); owner.RequestRedraw(); }
        public void Clear() { lock (owner.Sync) Lines.Clear(); owner.RequestRedraw(); }

        // A line that does not exist reads as empty; writing past the end appends.
        public string this[int index]
        {
            get { lock (owner.Sync) return index >= 0 && index < Lines.Count ? Lines[index] : string.Empty; }
            set
            {
                lock (owner.Sync)
                {
                    if (index < 0) throw new ArgumentOutOfRangeException(nameof(index));
                    while (Lines.Count <= index) Lines.Add(string.Empty);
                    Lines[index] = value ?? string.Empty;
                }
                owner.RequestRedraw();
            }
        }

        internal string[] Snapshot() { lock (owner.Sync) return Lines.ToArray(); }
        internal void Set(IEnumerable<string> lines) { lock (owner.Sync) { Lines.Clear(); Lines.AddRange(lines); } owner.RequestRedraw(); }
    }

    public class TeeTitle
    {
        public bool Visible { get; set; } = true;
        public ITeeFont Font { get; } = new TeeFont();
        public ETitleAlignment Alignment { get; set; }
        public TeeStrings Text { get; }
        internal TeeTitle(AxTChart owner) { Text = new TeeStrings(owner); }
    }

    public class TeeAspect
    {
        public bool View3D { get; set; }
        public int Chart3DPercent { get; set; }
    }

    public class TeePanel
    {
        // Margins are percentages of the control's width (left/right) and height (top/bottom).
        public int MarginTop { get; set; } = 3;
        public int MarginBottom { get; set; } = 3;
        public int MarginLeft { get; set; } = 3;
        public int MarginRight { get; set; } = 3;
    }

    public class TeeScroll
    {
        public EChartScroll Enable { get; set; } = EChartScroll.pmBoth;
        public EMouseButton MouseButton { get; set; } = EMouseButton.mbRight;
    }

    public class TeeZoom { public bool Enable { get; set; } }

    public class TeeEnvironment { public bool MouseWheelScroll { get; set; } = true; }

    public class TeeBackWall
    {
        public TeeGradient Gradient { get; } = new TeeGradient();
        public int Size { get; set; }
        public bool Transparent { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class TeeWalls
    {
        public bool Visible { get; set; } = true;
        public uint BackColor { get; set; } = 0xFFFFFF;
        public TeeBackWall Back { get; } = new TeeBackWall();
    }

    public class TeeNativeExport
    {
        readonly AxTChart owner;
        internal TeeNativeExport(AxTChart owner) { this.owner = owner; }
        public void SaveToFile(string fileName, bool includeData) { NativeFile.Save(owner, fileName, includeData); }
    }

    public class TeeExport
    {
        public TeeNativeExport asNative { get; }
        internal TeeExport(AxTChart owner) { asNative = new TeeNativeExport(owner); }
    }

    public class TeeImport
    {
        readonly AxTChart owner;
        internal TeeImport(AxTChart owner) { this.owner = owner; }
        public void LoadFromFile(string fileName) { NativeFile.Load(owner, fileName); }
    }

    public class TeeAxisTitle
    {
        public string Caption { get; set; } = string.Empty;
        public bool Visible { get; set; } = true;
        public ITeeFont Font { get; } = new TeeFont();
    }

    public class TeeAxisLabel
    {
        public ITeeFont Font { get; } = new TeeFont();
        internal double Value;
        internal string Text;
    }

    public class TeeAxisLabels
    {
        readonly AxTChart owner;
        internal readonly List<TeeAxisLabel> Items = new List<TeeAxisLabel>();
        internal TeeAxisLabels(AxTChart owner) { this.owner = owner; }

        public EAxisLabelAlign Align { get; set; }
        public int Angle { get; set; }
        public ITeeFont Font { get; } = new TeeFont();
        public bool OnAxis { get; set; } = true;
        public EAxisLabelStyle Style { get; set; }
        public bool Visible { get; set; } = true;

        // Custom labels: when any exist, the axis shows these instead of its own values.
        public void Add(double value, string text)
        {
            var item = new TeeAxisLabel { Value = value, Text = text ?? string.Empty };
            item.Font.Name = Font.Name; item.Font.Size = Font.Size; item.Font.Color = Font.Color;
            lock (owner.Sync) Items.Add(item);
            owner.RequestRedraw();
        }
        public void Clear() { lock (owner.Sync) Items.Clear(); owner.RequestRedraw(); }
        public int Count() { lock (owner.Sync) return Items.Count; }
        public TeeAxisLabel this[int index] { get { lock (owner.Sync) return Items[index]; } }
    }

    public class TeeAxis
    {
        readonly AxTChart owner;
        internal readonly bool Horizontal;
        double maximum, minimum, increment;

        internal TeeAxis(AxTChart owner, bool horizontal)
        {
            this.owner = owner;
            Horizontal = horizontal;
            Labels = new TeeAxisLabels(owner);
        }

        public bool AutomaticMaximum { get; set; } = true;
        public bool AutomaticMinimum { get; set; } = true;
        public bool Automatic
        {
            get { return AutomaticMaximum && AutomaticMinimum; }
            set { AutomaticMaximum = value; AutomaticMinimum = value; owner.RequestRedraw(); }
        }
        public bool Inverted { get; set; }
        public bool Otherside { get; set; }
        public bool TickOnLabelsOnly { get; set; }
        public bool Visible { get; set; } = true;
        public int MinorTickCount { get; set; } = 3;
        public int MinorTickLength { get; set; } = 2;
        public int TickLength { get; set; } = 4;
        public int TitleSize { get; set; }
        public TeePen AxisPen { get; } = new TeePen { Width = 1 };
        public TeePen GridPen { get; } = new TeePen { Color = 0x808080 };
        public TeePen MinorGrid { get; } = new TeePen { Visible = false, Color = 0x606060 };
        public TeePen MinorTicks { get; } = new TeePen();
        public TeePen Ticks { get; } = new TeePen();
        public TeeAxisTitle Title { get; } = new TeeAxisTitle();
        public TeeAxisLabels Labels { get; }

        // With automatic scaling the limits come from the data of the active series on this axis.
        public double Maximum
        {
            get { double lo, hi; return AutomaticMaximum && owner.DataRange(Horizontal, out lo, out hi) ? hi : maximum; }
            set { maximum = value; AutomaticMaximum = false; owner.RequestRedraw(); }
        }
        public double Minimum
        {
            get { double lo, hi; return AutomaticMinimum && owner.DataRange(Horizontal, out lo, out hi) ? lo : minimum; }
            set { minimum = value; AutomaticMinimum = false; owner.RequestRedraw(); }
        }
        public double Increment
        {
            get { return increment; }
            set { increment = value; owner.RequestRedraw(); }
        }

        public void SetMinMax(double min, double max)
        {
            minimum = min; maximum = max;
            AutomaticMinimum = false; AutomaticMaximum = false;
            owner.RequestRedraw();
        }
    }

    public class TeeAxes
    {
        public bool DrawAxesBeforeSeries { get; set; } = true;
        public bool Visible { get; set; } = true;
        public TeeAxis Left { get; }
        public TeeAxis Bottom { get; }
        internal TeeAxes(AxTChart owner) { Left = new TeeAxis(owner, false); Bottom = new TeeAxis(owner, true); }
    }
}
