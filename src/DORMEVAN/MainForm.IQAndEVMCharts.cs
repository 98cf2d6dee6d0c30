/*
 * Builds and styles the ActiveX TeeChart controls that plot IQ and EVM data on the main form. The
 * per-chart initializers apply a fixed 2D look with hand-set axis ranges, a cleared header,
 * vertical right-button scrolling, no zoom and no chart timer. The parameterless IQ initializer
 * styles the raw-data and phase-shift charts and names them and their headers from the chart-type
 * enum. It then moves both charts onto a display panel and fills each with one line series per
 * configured series name. Series are styled one at a time through Add_Series_to_IQ_TeeChart, which
 * always configures the series just appended.
 */
using System.Windows.Forms;
using System.Management;
using System.Net.Sockets;
using TeeChart;
using System.Numerics;
using System.Timers;

namespace DORMEVAN
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Applies the common IQ chart style to the given chart. It clears all title texts, so any
        /// header text must be added after this call. The left axis is fixed at ±20000 and the
        /// bottom axis at 0 to 1001. The EVM initializer below repeats every step except for the
        /// left-axis range and the footer visibility.
        /// </summary>
        private void IQ_TeeChart_Initialize(AxTeeChart.AxTChart _TeeChart)
        {
            // Adding the chart to the form gives it a parent straight away. The parameterless
            // overload later adds it to a panel's Controls, and WinForms then takes it off the
            // form, so the panel is where it finally sits.
            this.Controls.Add(_TeeChart);
            /* 3D 비활성화 */
            _TeeChart.Aspect.View3D = false;
            // Chart3DPercent is set even though View3D is turned off just above.
            _TeeChart.Aspect.Chart3DPercent = 100;
            /* 차트 테두리 비활성화 */
            _TeeChart.Frame.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Frame.Style = EChartPenStyle.psSolid;
            // Only the outer frame is hidden. The back wall below stays visible and opaque, so the
            // plot area still has a solid background behind the series.
            _TeeChart.Frame.Visible = false;
            _TeeChart.Frame.Width = 1;
            _TeeChart.Walls.Back.Gradient.Visible = false;
            _TeeChart.Walls.Back.Size = 1;
            _TeeChart.Walls.Back.Transparent = false;
            _TeeChart.Walls.Back.Visible = true;
            _TeeChart.Walls.Visible = true;
            /* 차트 여백 조정 */
            _TeeChart.Panel.MarginTop = 2;
            _TeeChart.Panel.MarginBottom = 2;
            _TeeChart.Panel.MarginLeft = 1;  // left axis를 포함하는 수치
            _TeeChart.Panel.MarginRight = 3; // 우측에 너무 빡빡하게 표시되어 살짝 여유를 둠.
            /* Axis is drawn behind series - prevents part of the first value Bar being drawn over the axis */
            _TeeChart.Axis.DrawAxesBeforeSeries = true;
            _TeeChart.Axis.Visible = true; /* x,y축 자체 보이기/숨기기 */

            /* Left Axis */
            _TeeChart.Axis.Left.GridPen.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.GridPen.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.GridPen.Visible = true;
            _TeeChart.Axis.Left.GridPen.Width = 1;
            _TeeChart.Axis.Left.MinorGrid.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.MinorGrid.Style = EChartPenStyle.psSmallDots;
            _TeeChart.Axis.Left.MinorGrid.Visible = true;
            _TeeChart.Axis.Left.MinorGrid.Width = 1;
            // With four minor ticks per major step of 4000, each major interval is split into five
            // sub-intervals of 800, for example -20000, -19200, -18400, -17600, -16800, -16000.
            // The dotted minor grid above is drawn at those points.
            _TeeChart.Axis.Left.MinorTickCount = 4;
            _TeeChart.Axis.Left.Ticks.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.Ticks.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.Ticks.Visible = true;
            _TeeChart.Axis.Left.Ticks.Width = 1;
            _TeeChart.Axis.Left.TickLength = 4;
            _TeeChart.Axis.Left.MinorTicks.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.MinorTicks.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.MinorTicks.Visible = true;
            _TeeChart.Axis.Left.MinorTicks.Width = 1;
            _TeeChart.Axis.Left.MinorTickLength = 2;
            _TeeChart.Axis.Left.AxisPen.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.AxisPen.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.AxisPen.Visible = true;
            _TeeChart.Axis.Left.AxisPen.Width = 1;
            // All three automatic flags are switched off so the range set below stays fixed
            // whatever data is added. Values beyond it are not rescaled into view; they fall
            // outside the plot and ClipPoints later keeps them inside the chart area.
            _TeeChart.Axis.Left.Automatic = false;
            _TeeChart.Axis.Left.AutomaticMaximum = false;
            _TeeChart.Axis.Left.AutomaticMinimum = false;
            // A span of 40000 with an increment of 4000 gives 10 intervals and 11 labelled values,
            // from -20000 through 0 to 20000.
            _TeeChart.Axis.Left.SetMinMax(-20000d, 20000d);
            _TeeChart.Axis.Left.Increment = 4000d;
            _TeeChart.Axis.Left.Title.Caption = string.Empty;
            _TeeChart.Axis.Left.Title.Visible = false;
            _TeeChart.Axis.Left.TitleSize = 0;
            _TeeChart.Axis.Left.Labels.Angle = 0;
            _TeeChart.Axis.Left.Labels.Align = EAxisLabelAlign.alDefault;
            // Labels stay on the axis line. With TickOnLabelsOnly set below, major ticks appear
            // only where a label is drawn.
            _TeeChart.Axis.Left.Labels.OnAxis = true;
            _TeeChart.Axis.Left.Labels.Style = EAxisLabelStyle.talValue;
            _TeeChart.Axis.Left.Labels.Visible = true;
            _TeeChart.Axis.Left.Otherside = false;
            _TeeChart.Axis.Left.TickOnLabelsOnly = true;
            _TeeChart.Axis.Left.Inverted = false;
            // The left axis title is emptied and hidden above, so only the numeric labels show on
            // this axis.
            _TeeChart.Axis.Left.Visible = true;

            /* Bottom Axis */
            _TeeChart.Axis.Bottom.GridPen.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.GridPen.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.GridPen.Visible = true;
            _TeeChart.Axis.Bottom.GridPen.Width = 1;
            _TeeChart.Axis.Bottom.MinorGrid.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.MinorGrid.Style = EChartPenStyle.psSmallDots;
            _TeeChart.Axis.Bottom.MinorGrid.Visible = true;
            _TeeChart.Axis.Bottom.MinorGrid.Width = 1;
            _TeeChart.Axis.Bottom.MinorTickCount = 4;
            _TeeChart.Axis.Bottom.Ticks.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.Ticks.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.Ticks.Visible = true;
            _TeeChart.Axis.Bottom.Ticks.Width = 1;
            _TeeChart.Axis.Bottom.TickLength = 4;
            _TeeChart.Axis.Bottom.MinorTicks.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.MinorTicks.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.MinorTicks.Visible = true;
            _TeeChart.Axis.Bottom.MinorTicks.Width = 1;
            _TeeChart.Axis.Bottom.MinorTickLength = 2;
            _TeeChart.Axis.Bottom.AxisPen.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.AxisPen.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.AxisPen.Visible = true;
            _TeeChart.Axis.Bottom.AxisPen.Width = 1;
            // The bottom axis is fixed the same way, so the x range does not follow the number of
            // points plotted.
            _TeeChart.Axis.Bottom.Automatic = false;
            _TeeChart.Axis.Bottom.AutomaticMaximum = false;
            _TeeChart.Axis.Bottom.AutomaticMinimum = false;
            // Labels run 0, 100, … 1000, which is 11 values. The maximum of 1001 places an x value
            // of 1000 just inside the right edge rather than on it.
            _TeeChart.Axis.Bottom.SetMinMax(0d, 1001d);
            _TeeChart.Axis.Bottom.Increment = 100d;
            _TeeChart.Axis.Bottom.Title.Caption = string.Empty;
            _TeeChart.Axis.Bottom.Title.Visible = false;
            _TeeChart.Axis.Bottom.TitleSize = 0;
            _TeeChart.Axis.Bottom.Labels.Angle = 0;
            _TeeChart.Axis.Bottom.Labels.Align = EAxisLabelAlign.alDefault;
            _TeeChart.Axis.Bottom.Labels.OnAxis = true;
            _TeeChart.Axis.Bottom.Labels.Style = EAxisLabelStyle.talValue;
            _TeeChart.Axis.Bottom.Labels.Visible = true;
            _TeeChart.Axis.Bottom.Otherside = false;
            _TeeChart.Axis.Bottom.TickOnLabelsOnly = true;
            _TeeChart.Axis.Bottom.Inverted = false;
            _TeeChart.Axis.Bottom.Visible = true;

            /* Header & Footer */
            _TeeChart.Header.Text.Clear();
            // The header is centred and left visible, but its text is empty at this point. The
            // caller supplies the text afterwards.
            _TeeChart.Header.Alignment = ETitleAlignment.taCenter;
            _TeeChart.Header.Visible = true;
            _TeeChart.SubHeader.Text.Clear();
            _TeeChart.SubHeader.Visible = false;
            _TeeChart.Footer.Text.Clear();
            // The IQ footer stays visible with empty text. The EVM initializer hides it.
            _TeeChart.Footer.Visible = true;
            _TeeChart.SubFooter.Text.Clear();
            _TeeChart.SubFooter.Visible = false;

            /* Vertical Scroll, Disable Zoom, Clip Points */
            _TeeChart.Scroll.Enable = EChartScroll.pmVertical;
            // Scrolling moves only the vertical axis and is driven by dragging with the right
            // mouse button. Because zoom is disabled, this drag is the only mouse way to shift the
            // fixed left-axis range.
            _TeeChart.Scroll.MouseButton = EMouseButton.mbRight;
            _TeeChart.Zoom.Enable = false;
            // Points that fall outside the axis ranges are clipped to the plot area instead of
            // being drawn over margins and labels.
            _TeeChart.ClipPoints = true; // 2015.04.26

            /* Disable Updating Chart at Run-Time */
            _TeeChart.TimerInterval = 0;
            // The chart's own timer is turned off, with a zero interval, so any redraw comes from
            // code that updates the series.
            _TeeChart.TimerEnabled = false;
        }
        /// <summary>
        /// Appends one series to the chart and styles it. Only the line class is handled, so any
        /// other ESeriesClass value adds nothing and leaves the chart unchanged.
        /// </summary>
        private void Add_Series_to_IQ_TeeChart(AxTeeChart.AxTChart _TeeChart, TeeChart.ESeriesClass _seriesClass)
        {
            if (_seriesClass == ESeriesClass.scLine)
            {
                _TeeChart.AddSeries(ESeriesClass.scLine);
                // Every statement reaches the new series as Series(SeriesCount - 1), because
                // AddSeries just appended it as the last one. Any series already on the chart
                // therefore shifts which index the new one gets.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.ClickableLine = true; // 2015.05.27
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.Dark3D = false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Style = EChartPenStyle.psSolid;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.EndStyle = EPenEndStyle.esFlat;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Visible = true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Width = 1;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Active = true;
                // The colour is picked by the new series' position. On an empty chart the first
                // call sees SeriesCount 1 and uses entry 0, the second uses entry 1, and so on. So
                // the nth series added takes the nth colour, and the same rule applies to the name
                // below.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Color = Constant.IQChartSeriesColor[_TeeChart.SeriesCount - 1];
                _TeeChart.Series(_TeeChart.SeriesCount - 1).HorizontalAxis = EHorizontalAxis.aBottomAxis;
                // The name is taken from the same position as the colour, so each name and colour
                // pair stays matched per series index.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Name = Constant.IQChartSeriesName[_TeeChart.SeriesCount - 1];
                // The series are kept out of the legend; nothing in this code turns on a legend
                // for these charts.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend = false;
                // Binding the series to the bottom and left axes ties their points to the fixed
                // ranges set by the chart initializer.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).VerticalAxis = EVerticalAxis.aLeftAxis;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Angle = 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.EndStyle = EPenEndStyle.esSquare;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Style = EChartPenStyle.psSolid;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Visible = true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Width = 2;
                // The mark settings from here to the end shape how point labels would look.
                // Marks.Visible is set to false below, so none of this styling shows unless marks
                // are switched on later.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ArrowLength = 30;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Clip = true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.EndStyle = EPenEndStyle.esSquare;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Style = EChartPenStyle.psSolid;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Visible = false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Width = 1;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.InterCharSize = 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.HorizSize = 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.VertSize = 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Strikethrough = false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Underline = false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.Direction = EGradientDirection.gdLeftRight;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.Visible = true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Multiline = false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShadowSize = 1;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShapeStyle = EChartObjectShapeStyle.fosRoundRectangle;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Style = EMarkStyle.smsLabel;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Transparency = 10;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Transparent = false;
                // Marks are hidden, so line series draw no per-point labels by default.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Visible = false;
                // ColorTranslator.ToWin32 drops the alpha channel and packs the colour as
                // 0x00BBGGRR. It is cast to uint for the ActiveX property. For example,
                // FromArgb(255, 128, 255, 128) becomes 0x0080FF80.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Color = (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.FromArgb(255, 128, 255, 128));
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.BackColor = (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.FromArgb(255, 255, 255, 255));
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Color = (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.FromArgb(255, 255, 255, 255));
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Color = (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.FromArgb(255, 0, 0, 0));
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.Color = (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.FromArgb(255, 192, 192, 192));
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Color = (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.FromArgb(255, 255, 255, 255));
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.StartColor = (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.FromArgb(255, 255, 255, 255));
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.MidColor = (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.FromArgb(255, 128, 255, 128));
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.EndColor = (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.FromArgb(255, 128, 255, 255));
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShadowColor = (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.FromArgb(255, 192, 192, 192));
            }
        }

        /// <summary>
        /// Sets up the two IQ charts in a required order: style them, name them, place them on the
        /// display panel, give them header text, and then add their series.
        /// </summary>
        private void IQ_TeeChart_Initialize()
        {
            // The styling call must come before the header text is added at 209, because it clears
            // Header.Text. Reversing the order would leave both headers blank.
            IQ_TeeChart_Initialize(tchIQRawData);
            IQ_TeeChart_Initialize(tchIQPhaseShift);

            // Each control's Name is the ToString of its chart-type enum member, which is the same
            // text used for its header below.
            tchIQRawData.Name = Constant.DigitalDemodulationChartType.IQRawData.ToString();
            tchIQPhaseShift.Name = Constant.DigitalDemodulationChartType.IQPhaseShift.ToString();

            // Adding the charts here takes them off the form, where the styling call first placed
            // them, so both end up inside this panel.
            pnlDiagramDisplay[1].Controls.Add(tchIQRawData);
            pnlDiagramDisplay[1].Controls.Add(tchIQPhaseShift);

            // The header is appended after the Clear in the styling method, so each chart shows
            // exactly one header line.
            tchIQRawData.Header.Text.Add(Constant.DigitalDemodulationChartType.IQRawData.ToString());
            tchIQPhaseShift.Header.Text.Add(Constant.DigitalDemodulationChartType.IQPhaseShift.ToString());

            // The loop runs once per entry in the first dimension of IQChartSeriesName. Each pass
            // adds one line series to each chart, so each chart gains that many series.
            for (int i = 0; i < Constant.IQChartSeriesName.GetLength(0); i++)
            {
                // Both charts receive their series in the same order. If they start with no
                // series, index i on the raw-data chart and index i on the phase-shift chart get
                // the same name and colour.
                Add_Series_to_IQ_TeeChart(tchIQRawData, ESeriesClass.scLine);
                Add_Series_to_IQ_TeeChart(tchIQPhaseShift, ESeriesClass.scLine);
            }
        }
        /// <summary>
        /// Styles an EVM chart the same way as the IQ chart styler. It differs only in the
        /// left-axis range and increment and in hiding the footer.
        /// </summary>
        private void EVM_TeeChart_Initialize(AxTeeChart.AxTChart _TeeChart)
        {
            // As with the IQ charts, this first gives the chart the form as parent; adding it to
            // another container later moves it.
            this.Controls.Add(_TeeChart);
            /* 3D 비활성화 */
            _TeeChart.Aspect.View3D = false;
            _TeeChart.Aspect.Chart3DPercent = 100;
            /* 차트 테두리 비활성화 */
            _TeeChart.Frame.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Frame.Style = EChartPenStyle.psSolid;
            _TeeChart.Frame.Visible = false;
            _TeeChart.Frame.Width = 1;
            _TeeChart.Walls.Back.Gradient.Visible = false;
            _TeeChart.Walls.Back.Size = 1;
            _TeeChart.Walls.Back.Transparent = false;
            _TeeChart.Walls.Back.Visible = true;
            _TeeChart.Walls.Visible = true;
            /* 차트 여백 조정 */
            _TeeChart.Panel.MarginTop = 2;
            _TeeChart.Panel.MarginBottom = 2;
            _TeeChart.Panel.MarginLeft = 1;  // left axis를 포함하는 수치
            _TeeChart.Panel.MarginRight = 3; // 우측에 너무 빡빡하게 표시되어 살짝 여유를 둠.
            /* Axis is drawn behind series - prevents part of the first value Bar being drawn over the axis */
            _TeeChart.Axis.DrawAxesBeforeSeries = true;
            _TeeChart.Axis.Visible = true; /* x,y축 자체 보이기/숨기기 */

            /* Left Axis */
            _TeeChart.Axis.Left.GridPen.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.GridPen.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.GridPen.Visible = true;
            _TeeChart.Axis.Left.GridPen.Width = 1;
            _TeeChart.Axis.Left.MinorGrid.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.MinorGrid.Style = EChartPenStyle.psSmallDots;
            _TeeChart.Axis.Left.MinorGrid.Visible = true;
            _TeeChart.Axis.Left.MinorGrid.Width = 1;
            _TeeChart.Axis.Left.MinorTickCount = 4;
            _TeeChart.Axis.Left.Ticks.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.Ticks.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.Ticks.Visible = true;
            _TeeChart.Axis.Left.Ticks.Width = 1;
            _TeeChart.Axis.Left.TickLength = 4;
            _TeeChart.Axis.Left.MinorTicks.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.MinorTicks.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.MinorTicks.Visible = true;
            _TeeChart.Axis.Left.MinorTicks.Width = 1;
            _TeeChart.Axis.Left.MinorTickLength = 2;
            _TeeChart.Axis.Left.AxisPen.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.AxisPen.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.AxisPen.Visible = true;
            _TeeChart.Axis.Left.AxisPen.Width = 1;
            _TeeChart.Axis.Left.Automatic = false;
            _TeeChart.Axis.Left.AutomaticMaximum = false;
            _TeeChart.Axis.Left.AutomaticMinimum = false;
            // The EVM left axis is fixed from -4000 to 16000, a span of 20000. The range is not
            // symmetric, so more room is given to positive values.
            _TeeChart.Axis.Left.SetMinMax(-4000d, 16000d);
            // An increment of 2000 gives 10 intervals and 11 labels. With four minor ticks, each
            // interval splits into steps of 400.
            _TeeChart.Axis.Left.Increment = 2000d;
            _TeeChart.Axis.Left.Title.Caption = string.Empty;
            _TeeChart.Axis.Left.Title.Visible = false;
            _TeeChart.Axis.Left.TitleSize = 0;
            _TeeChart.Axis.Left.Labels.Angle = 0;
            _TeeChart.Axis.Left.Labels.Align = EAxisLabelAlign.alDefault;
            _TeeChart.Axis.Left.Labels.OnAxis = true;
            _TeeChart.Axis.Left.Labels.Style = EAxisLabelStyle.talValue;
            _TeeChart.Axis.Left.Labels.Visible = true;
            _TeeChart.Axis.Left.Otherside = false;
            _TeeChart.Axis.Left.TickOnLabelsOnly = true;
            _TeeChart.Axis.Left.Inverted = false;
            _TeeChart.Axis.Left.Visible = true;

            /* Bottom Axis */
            _TeeChart.Axis.Bottom.GridPen.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.GridPen.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.GridPen.Visible = true;
            _TeeChart.Axis.Bottom.GridPen.Width = 1;
            _TeeChart.Axis.Bottom.MinorGrid.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.MinorGrid.Style = EChartPenStyle.psSmallDots;
            _TeeChart.Axis.Bottom.MinorGrid.Visible = true;
            _TeeChart.Axis.Bottom.MinorGrid.Width = 1;
            _TeeChart.Axis.Bottom.MinorTickCount = 4;
            _TeeChart.Axis.Bottom.Ticks.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.Ticks.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.Ticks.Visible = true;
            _TeeChart.Axis.Bottom.Ticks.Width = 1;
            _TeeChart.Axis.Bottom.TickLength = 4;
            _TeeChart.Axis.Bottom.MinorTicks.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.MinorTicks.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.MinorTicks.Visible = true;
            _TeeChart.Axis.Bottom.MinorTicks.Width = 1;
            _TeeChart.Axis.Bottom.MinorTickLength = 2;
            _TeeChart.Axis.Bottom.AxisPen.EndStyle = EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.AxisPen.Style = EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.AxisPen.Visible = true;
            _TeeChart.Axis.Bottom.AxisPen.Width = 1;
            _TeeChart.Axis.Bottom.Automatic = false;
            _TeeChart.Axis.Bottom.AutomaticMaximum = false;
            _TeeChart.Axis.Bottom.AutomaticMinimum = false;
            // The bottom axis matches the IQ charts, with a fixed range of 0 to 1001 and labels
            // every 100, so both kinds of chart line up on the same x scale.
            _TeeChart.Axis.Bottom.SetMinMax(0d, 1001d);
            _TeeChart.Axis.Bottom.Increment = 100d;
            _TeeChart.Axis.Bottom.Title.Caption = string.Empty;
            _TeeChart.Axis.Bottom.Title.Visible = false;
            _TeeChart.Axis.Bottom.TitleSize = 0;
            _TeeChart.Axis.Bottom.Labels.Angle = 0;
            _TeeChart.Axis.Bottom.Labels.Align = EAxisLabelAlign.alDefault;
            _TeeChart.Axis.Bottom.Labels.OnAxis = true;
            _TeeChart.Axis.Bottom.Labels.Style = EAxisLabelStyle.talValue;
            _TeeChart.Axis.Bottom.Labels.Visible = true;
            _TeeChart.Axis.Bottom.Otherside = false;
            _TeeChart.Axis.Bottom.TickOnLabelsOnly = true;
            _TeeChart.Axis.Bottom.Inverted = false;
            _TeeChart.Axis.Bottom.Visible = true;

            /* Header & Footer */
            _TeeChart.Header.Text.Clear();
            _TeeChart.Header.Alignment = ETitleAlignment.taCenter;
            _TeeChart.Header.Visible = true;
            _TeeChart.SubHeader.Text.Clear();
            _TeeChart.SubHeader.Visible = false;
            _TeeChart.Footer.Text.Clear();
            // Unlike the IQ charts, the EVM footer is hidden as well as emptied, so it takes no
            // space in the panel.
            _TeeChart.Footer.Visible = false;
            _TeeChart.SubFooter.Text.Clear();
            _TeeChart.SubFooter.Visible = false;

            /* Vertical Scroll, Disable Zoom, Clip Points */
            _TeeChart.Scroll.Enable = EChartScroll.pmVertical;
            _TeeChart.Scroll.MouseButton = EMouseButton.mbRight;
            _TeeChart.Zoom.Enable = false;
            _TeeChart.ClipPoints = true; // 2015.04.26

            /* Disable Updating Chart at Run-Time */
            _TeeChart.TimerInterval = 0;
            _TeeChart.TimerEnabled = false;
        }
    }
}
