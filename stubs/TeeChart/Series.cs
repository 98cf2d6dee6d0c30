// Stand-in for the TeeChart ActiveX control (commercial, not available here), written from the
// program's call sites. A series holds its points; AddArray replaces them (the program calls it
// once per frame without Clear), AddXY/AddNullXY/AddArrow append, AddArrayXYZ replaces the grid.
using System;
using System.Collections.Generic;
using AxTeeChart;

namespace TeeChart
{
    public interface ISeries
    {
        bool Active { get; set; }
        bool ColorEachPoint { get; set; }
        bool ShowInLegend { get; set; }
        string Name { get; set; }
        uint Color { get; set; }
        EHorizontalAxis HorizontalAxis { get; set; }
        EVerticalAxis VerticalAxis { get; set; }
        ESeriesClass SeriesType { get; }
        int Count { get; }
        void AddArray(int numPoints, object yArray, object xArray = null);
        void AddNullXY(double x, double y, string label);
        void AddXY(double x, double y, string label, uint color);
        int CalcXPos(int valueIndex);
        void Clear();
        double get_PointValue(int index);
        TeeMarks Marks { get; }
        TeeLineSeries asLine { get; }
        TeePointSeries asPoint { get; }
        TeeArrowSeries asArrow { get; }
        TeeColorGridSeries asColorGrid { get; }
        TeeShapeSeries asShape { get; }
    }

    internal struct TeePoint
    {
        public double X, Y, EndX, EndY;
        public string Label;
        public bool IsNull, HasColor;
        public uint Color;
    }

    public class TeeMarks
    {
        readonly AxTChart owner;
        bool visible;
        internal TeeMarks(AxTChart owner) { this.owner = owner; }
        public int Angle { get; set; }
        public int ArrowLength { get; set; } = 8;
        public int ShadowSize { get; set; }
        public int Transparency { get; set; }
        public bool Clip { get; set; }
        public bool Multiline { get; set; }
        public bool Transparent { get; set; }
        public bool Visible { get { return visible; } set { visible = value; owner.RequestRedraw(); } }
        public uint BackColor { get; set; } = 0xFFFFFF;
        public uint Color { get; set; } = 0xFFFFFF;
        public uint ShadowColor { get; set; }
        public EChartObjectShapeStyle ShapeStyle { get; set; }
        public EMarkStyle Style { get; set; }
        public TeePen Arrow { get; } = new TeePen();
        public TeePen Frame { get; } = new TeePen();
        public TeeGradient Gradient { get; } = new TeeGradient();
        public ITeeFont Font { get; } = new TeeFont();
    }

    public class TeeLineSeries
    {
        public bool ClickableLine { get; set; }
        public bool Dark3D { get; set; }
        public TeePen LinePen { get; } = new TeePen();
    }

    public class TeePointer
    {
        public EPointerStyle Style { get; set; }
        public int HorizontalSize { get; set; } = 4;
        public int VerticalSize { get; set; } = 4;
        public bool Visible { get; set; } = true;
        public TeePen Pen { get; } = new TeePen();
    }

    public class TeePointSeries
    {
        public bool Dark3D { get; set; }
        public TeePointer Pointer { get; } = new TeePointer();
    }

    public class TeeArrowSeries
    {
        readonly TeeSeries series;
        internal TeeArrowSeries(TeeSeries series) { this.series = series; }
        public int ArrowHeight { get; set; } = 8;
        public int ArrowWidth { get; set; } = 8;
        public bool Dark3D { get; set; }
        public TeePointer Pointer { get; } = new TeePointer();

        public void AddArrow(double x0, double y0, double x1, double y1, string label, uint color)
        {
            series.Append(new TeePoint { X = x0, Y = y0, EndX = x1, EndY = y1, Label = label ?? string.Empty, HasColor = true, Color = color });
        }
    }

    public class TeeColorGridSeries
    {
        readonly TeeSeries series;
        internal uint[] Palette = new uint[0];
        internal TeeColorGridSeries(TeeSeries series) { this.series = series; }
        public ECanvas3DPlane DrawPlane3D { get; set; }
        public double PaletteMin { get; set; }
        public double PaletteStep { get; set; }
        public int PaletteSteps { get; set; }
        public EPaletteStyle PaletteStyle { get; set; }
        public TeePen Pen { get; } = new TeePen();
        public bool SmoothBitmap { get; set; }
        public bool UseColorRange { get; set; }
        public bool UsePalette { get; set; }
        public bool UsePaletteMin { get; set; }

        // X runs along the bottom axis, Z along the left axis, Y is the cell value (palette colour).
        public void AddArrayXYZ(object xArray, object yArray, object zArray)
        {
            series.SetGrid(TeeSeries.ToDoubles(xArray), TeeSeries.ToDoubles(yArray), TeeSeries.ToDoubles(zArray));
        }

        public void AddCustomPalette(uint[] colors)
        {
            lock (series.Owner.Sync) { Palette = colors == null ? new uint[0] : (uint[])colors.Clone(); series.GridVersion++; }
            series.Owner.RequestRedraw();
        }
    }

    public class TeeShapeSeries
    {
        readonly AxTChart owner;
        double x0, x1, y0, y1;
        EShapeStyle style;
        internal TeeShapeSeries(AxTChart owner) { this.owner = owner; Text = new TeeStrings(owner); }
        public ETextAlignment Alignment { get; set; }
        public EShapeStyle Style { get { return style; } set { style = value; owner.RequestRedraw(); } }
        public ETeeVertAlign VertAlign { get; set; }
        public EShapeXYStyle XYStyle { get; set; }
        public bool Transparent { get; set; }
        public double X0 { get { return x0; } set { x0 = value; owner.RequestRedraw(); } }
        public double X1 { get { return x1; } set { x1 = value; owner.RequestRedraw(); } }
        public double Y0 { get { return y0; } set { y0 = value; owner.RequestRedraw(); } }
        public double Y1 { get { return y1; } set { y1 = value; owner.RequestRedraw(); } }
        public ITeeFont Font { get; } = new TeeFont();
        public TeePen Pen { get; } = new TeePen();
        public TeeStrings Text { get; }
    }

    internal class TeeSeries : ISeries
    {
        static readonly uint[] DefaultColors = { 0x0000FF, 0x00FF00, 0xFFFF00, 0x00FFFF, 0xFF00FF, 0xFF8000, 0x808080, 0x0080FF };

        internal readonly AxTChart Owner;
        internal List<TeePoint> Points = new List<TeePoint>();
        internal double[] GridX = new double[0], GridY = new double[0], GridZ = new double[0];
        internal int GridVersion;
        bool active = true;
        uint color;
        string name;

        internal TeeSeries(AxTChart owner, ESeriesClass type, int index)
        {
            Owner = owner;
            SeriesType = type;
            color = DefaultColors[index % DefaultColors.Length];
            name = "Series" + index;
            Marks = new TeeMarks(owner);
            asArrow = new TeeArrowSeries(this);
            asColorGrid = new TeeColorGridSeries(this);
            asShape = new TeeShapeSeries(owner);
        }

        public ESeriesClass SeriesType { get; }
        public bool Active { get { return active; } set { active = value; Owner.RequestRedraw(); } }
        public bool ColorEachPoint { get; set; }
        public bool ShowInLegend { get; set; }
        public string Name { get { return name; } set { name = value ?? string.Empty; } }
        public uint Color { get { return color; } set { color = value; Owner.RequestRedraw(); } }
        public EHorizontalAxis HorizontalAxis { get; set; }
        public EVerticalAxis VerticalAxis { get; set; }
        public TeeMarks Marks { get; }
        public TeeLineSeries asLine { get; } = new TeeLineSeries();
        public TeePointSeries asPoint { get; } = new TeePointSeries();
        public TeeArrowSeries asArrow { get; }
        public TeeColorGridSeries asColorGrid { get; }
        public TeeShapeSeries asShape { get; }

        public int Count
        {
            get { lock (Owner.Sync) return SeriesType == ESeriesClass.scColorGrid ? GridY.Length : Points.Count; }
        }

        // Replaces the points: Y from yArray, X from xArray when it is an array, else 0..n-1.
        public void AddArray(int numPoints, object yArray, object xArray = null)
        {
            // Unlike TeeChart, whose AddArray adds the values after the points a series already
            // holds, this stub drops the old points, so a caller that never calls Clear still sees
            // only the latest array.
            double[] y = ToDoubles(yArray) ?? new double[0];
            double[] x = ToDoubles(xArray);
            int n = Math.Max(0, Math.Min(numPoints, y.Length));
            if (x != null) n = Math.Min(n, x.Length);
            var list = new List<TeePoint>(n);
            for (int i = 0; i < n; i++) list.Add(new TeePoint { X = x != null ? x[i] : i, Y = y[i], Label = string.Empty });
            lock (Owner.Sync) Points = list;
            Owner.RequestRedraw();
        }

        public void AddNullXY(double x, double y, string label)
        {
            Append(new TeePoint { X = x, Y = y, Label = label ?? string.Empty, IsNull = true });
        }

        public void AddXY(double x, double y, string label, uint color)
        {
            Append(new TeePoint { X = x, Y = y, Label = label ?? string.Empty, HasColor = true, Color = color });
        }

        public int CalcXPos(int valueIndex)
        {
            double x;
            lock (Owner.Sync)
            {
                if (SeriesType == ESeriesClass.scColorGrid)
                    x = valueIndex >= 0 && valueIndex < GridX.Length ? GridX[valueIndex] : valueIndex;
                else
                    x = valueIndex >= 0 && valueIndex < Points.Count ? Points[valueIndex].X : valueIndex;
            }
            return Owner.XToPixel(x);
        }

        public void Clear()
        {
            lock (Owner.Sync)
            {
                Points = new List<TeePoint>();
                GridX = GridY = GridZ = new double[0];
                GridVersion++;
            }
            Owner.RequestRedraw();
        }

        // Y value of a point; an index with no point reads as 0.
        public double get_PointValue(int index)
        {
            lock (Owner.Sync)
            {
                if (SeriesType == ESeriesClass.scColorGrid) return index >= 0 && index < GridY.Length ? GridY[index] : 0;
                return index >= 0 && index < Points.Count ? Points[index].Y : 0;
            }
        }

        internal void Append(TeePoint p)
        {
            lock (Owner.Sync) Points.Add(p);
            Owner.RequestRedraw();
        }

        internal void SetGrid(double[] x, double[] y, double[] z)
        {
            x = x ?? new double[0]; y = y ?? new double[0]; z = z ?? new double[0];
            int n = Math.Min(x.Length, Math.Min(y.Length, z.Length));
            if (x.Length != n) Array.Resize(ref x, n);
            if (y.Length != n) Array.Resize(ref y, n);
            if (z.Length != n) Array.Resize(ref z, n);
            lock (Owner.Sync) { GridX = x; GridY = y; GridZ = z; GridVersion++; }
            Owner.RequestRedraw();
        }

        // Any numeric array (double[], short[], byte[], ...) as a fresh double[]; anything else is null.
        internal static double[] ToDoubles(object values)
        {
            var a = values as Array;
            if (a == null || a.Rank != 1) return null;
            if (a is double[] d) return (double[])d.Clone();
            var r = new double[a.Length];
            if (a is byte[] b) { for (int i = 0; i < r.Length; i++) r[i] = b[i]; return r; }
            if (a is short[] s) { for (int i = 0; i < r.Length; i++) r[i] = s[i]; return r; }
            for (int i = 0; i < r.Length; i++) r[i] = Convert.ToDouble(a.GetValue(i));
            return r;
        }
    }
}
