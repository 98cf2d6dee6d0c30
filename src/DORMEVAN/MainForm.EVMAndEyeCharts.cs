/*
 * Creates and configures the TeeChart ActiveX charts behind the EVM and eye-diagram views on the
 * main form. Each Add_Series method appends one series and then styles it through the index
 * SeriesCount - 1, which is always the series it has just added. EVM_TeeChart_Initialize hands
 * base setup to its one-argument overload, wires the mouse, scroll and mark events, and then adds
 * three series in a fixed order: point, line, then rectangle shape. Eye_TeeChart_Initialize
 * applies fixed axes and panel styling to tchEye, then adds one line series per eye trace.
 */
using System;
using System.Numerics;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using TeeChart;

namespace DORMEVAN {
    public partial class MainForm :  System.Windows.Forms.Form {
		/// <summary>
		/// Appends one series of the given class to the chart and styles it. scLine, scPoint and
		/// scShape each have their own branch, and any other class adds nothing. _Property is read
		/// only by the scShape branch, where it must be a boxed EShapeStyle: null or a boxed value
		/// of another type makes the unboxing cast throw. Callers rely on the order of calls,
		/// because the series index and the line colour both come from SeriesCount.
		/// </summary>
		private void Add_Series_to_EVM_TeeChart(AxTeeChart.AxTChart _TeeChart, ESeriesClass _seriesClass, Object _Property) {
            if (_seriesClass == ESeriesClass.scLine) {
                _TeeChart.AddSeries(ESeriesClass.scLine);
                // SeriesCount - 1 addresses the series AddSeries just appended, so every later
                // assignment in this branch depends on nothing being added in between.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.ClickableLine	= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.Dark3D			= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Style	= EChartPenStyle.psSolid;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.EndStyle	= EPenEndStyle.esFlat;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Visible	= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Width	= 1;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Active					= true;
                // The colour index follows the series position rather than a fixed slot. In
                // EVM_TeeChart_Initialize the point series is added first, so this line series is
                // the second and SeriesCount - 1 = 1 selects EVMChartSeriesColor[1]. Adding the
                // line series at another position would pick a different colour and could run past
                // the end of the array.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Color					= Constant.EVMChartSeriesColor[_TeeChart.SeriesCount - 1];
                _TeeChart.Series(_TeeChart.SeriesCount - 1).HorizontalAxis			= EHorizontalAxis.aBottomAxis;
                // The name uses the fixed slot 1 even though the colour follows the position, so
                // two line series added to one chart would share this name.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Name						= Constant.EVMChartSeriesName[1];
                _TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend				= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).VerticalAxis				= EVerticalAxis.aLeftAxis;
            } else
            if (_seriesClass == ESeriesClass.scPoint) {
                // The point series keeps the library's default per-point styling apart from a
                // circle pointer with a visible outline.
                _TeeChart.AddSeries(ESeriesClass.scPoint);
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asPoint.Dark3D					= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asPoint.Pointer.Style			= EPointerStyle.psCircle;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asPoint.Pointer.Pen.Visible	= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Active						= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Color							= Constant.ConstellationChartSeriesColor;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).HorizontalAxis				= EHorizontalAxis.aBottomAxis;
                // Slot 0 of EVMChartSeriesName belongs to the point series, and slot 1 to the line
                // series above.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Name							= Constant.EVMChartSeriesName[0];
                _TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend					= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).VerticalAxis					= EVerticalAxis.aLeftAxis;
                // The remaining settings make the point labels visible as rounded, gradient-filled
                // boxes joined to their points by arrows 30 pixels long. The label text comes from
                // the series label style set below.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Angle					= 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.EndStyle			= EPenEndStyle.esSquare;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Style				= EChartPenStyle.psSolid;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Visible			= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Width				= 2;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ArrowLength				= 30;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Clip					= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.EndStyle			= EPenEndStyle.esSquare;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Style				= EChartPenStyle.psSolid;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Visible			= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Width				= 1;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.InterCharSize		= 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.HorizSize	= 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.VertSize	= 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Strikethrough		= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Underline			= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.Direction		= EGradientDirection.gdLeftRight;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.Visible		= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Multiline				= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShadowSize				= 1;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShapeStyle				= EChartObjectShapeStyle.fosRoundRectangle;
                // smsLabel shows each point's label text in its mark. tchEVM subscribes to
                // OnGetSeriesMark, so that handler can change the text as each mark is drawn.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Style					= EMarkStyle.smsLabel;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Transparency			= 10;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Transparent				= false;
                // Marks are turned on for the EVM point series. The eye line series below keep the
                // same mark styling but hide it.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Visible					= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Color				= 8454016;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.BackColor				= 16777215;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Color					= 16777215;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Color				= 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.Color		= 12632256;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Color				= 16777215;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.StartColor		= 16777215;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.MidColor		= 8454016;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.EndColor		= 16777088;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShadowColor				= 12632256;
            } else
            if (_seriesClass == ESeriesClass.scShape) {
                // The shape series starts inactive and is switched on again at the end of this
                // branch. All of its settings are therefore applied while it is hidden, and it is
                // shown only once it is fully configured.
                _TeeChart.AddSeries(ESeriesClass.scShape);
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Active						= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).ColorEachPoint				= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).HorizontalAxis				= EHorizontalAxis.aBottomAxis;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Visible					= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend				= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).VerticalAxis				= EVerticalAxis.aLeftAxis;
                // Only the rectangle style gets a name, colour and layout. Any other EShapeStyle
                // leaves the series with library defaults, but it is still activated below.
                if((EShapeStyle)_Property == EShapeStyle.chasRectangle) {
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Alignment		= ETextAlignment.taLeftJustify;
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Color		= 65535;
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Visible		= false;
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Width		= 1;
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Style			= EShapeStyle.chasRectangle;
                    // A transparent rectangle with no border pen draws no visible fill or outline,
                    // so the series marks out an area of the axis space without covering the
                    // points behind it.
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Transparent		= true;
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.VertAlign		= ETeeVertAlign.vtaCenter;
                    // xysAxis places the shape by axis values rather than pixels, so the rectangle
                    // stays over the same data region when the chart scrolls.
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.XYStyle			= EShapeXYStyle.xysAxis;
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).Color						= 9922797;
                    // Other code can find the rectangle series by the name "MarkerOfEVM" instead
                    // of by its index.
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).Name						= "MarkerOfEVM";
                }
                // This runs for every scShape call, whichever style was passed.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Active						= true;
            }
        }
		/// <summary>
		/// Adds the rectangle shape series that marks a display area on the EVM chart. In
		/// EVM_TeeChart_Initialize it is added third, so it sits at index 2 after the point and
		/// line series.
		/// </summary>
		private void Add_Display_Areas_Series_to_EVM_TeeChart(AxTeeChart.AxTChart _TeeChart) {
            Add_Series_to_EVM_TeeChart(_TeeChart, ESeriesClass.scShape, EShapeStyle.chasRectangle);
        }
		/// <summary>
		/// Builds the EVM chart on tchEVM. Base setup, naming, event wiring and placement in the
		/// second diagram panel come before the series are added. The three Add calls must stay in
		/// this order, because the line series colour index and any lookup by series position
		/// depend on it.
		/// </summary>
		private void EVM_TeeChart_Initialize() {
            EVM_TeeChart_Initialize(tchEVM);
            tchEVM.Name							= Constant.DigitalDemodulationChartType.EVM.ToString();
            // The handlers are attached at each call, so this method is meant to run once for
            // tchEVM.
            tchEVM.OnGetSeriesMark				+= new AxTeeChart.ITChartEvents_OnGetSeriesMarkEventHandler(tchEVM_OnGetSeriesMark);
            tchEVM.OnMouseDown					+= new AxTeeChart.ITChartEvents_OnMouseDownEventHandler(tchEVM_OnMouseDown);
            tchEVM.OnScroll						+= new EventHandler(tchEVM_OnScroll);
            // Adding the control to the panel makes the panel its parent. A WinForms control has a
            // single parent, so this also takes it out of any earlier Controls collection.
            pnlDiagramDisplay[1].Controls.Add(tchEVM);
            // The header text is cleared during base setup, so the chart type name added here
            // becomes its only line.
            tchEVM.Header.Text.Add(Constant.DigitalDemodulationChartType.EVM.ToString());
            // Order matters: point series at index 0, line at 1, rectangle shape at 2.
            Add_Series_to_EVM_TeeChart(tchEVM, ESeriesClass.scPoint, null);
            Add_Series_to_EVM_TeeChart(tchEVM, ESeriesClass.scLine, null);
            Add_Display_Areas_Series_to_EVM_TeeChart(tchEVM);
        }
        /// <summary>
        /// Applies the fixed look and axis ranges of the eye chart. It first places the control on
        /// the form itself, and the parameterless overload later moves it into a panel. Afterwards
        /// the chart has no series, and the header, subheader, footer and subfooter are all empty,
        /// so callers add header text and series after this call.
        /// </summary>
        private void Eye_TeeChart_Initialize(AxTeeChart.AxTChart _TeeChart) {
            this.Controls.Add(_TeeChart);
            // 3D is switched off, so the eye traces are drawn as a flat 2D plot.
            _TeeChart.Aspect.View3D									= false;
            _TeeChart.Aspect.Chart3DPercent							= 100;
            _TeeChart.Frame.EndStyle								= EPenEndStyle.esSquare;
            _TeeChart.Frame.Style									= EChartPenStyle.psSolid;
            _TeeChart.Frame.Visible									= false;
            _TeeChart.Frame.Width									= 1;
            _TeeChart.Walls.Back.Gradient.Visible                   = false;
            _TeeChart.Walls.Back.Size                               = 1;
            _TeeChart.Walls.Back.Transparent                        = false;
            _TeeChart.Walls.Back.Visible                            = true;
            _TeeChart.Walls.Visible									= true;
            _TeeChart.Panel.MarginTop                               = 2;
            _TeeChart.Panel.MarginBottom                            = 2;
            _TeeChart.Panel.MarginLeft                              = 1;
            _TeeChart.Panel.MarginRight                             = 3;
            _TeeChart.Axis.DrawAxesBeforeSeries						= true;
            _TeeChart.Axis.Visible									= true;
            _TeeChart.Axis.Left.GridPen.EndStyle					= EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.GridPen.Style						= EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.GridPen.Visible						= true;
            _TeeChart.Axis.Left.GridPen.Width						= 1;
            _TeeChart.Axis.Left.MinorGrid.EndStyle					= EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.MinorGrid.Style						= EChartPenStyle.psSmallDots;
            _TeeChart.Axis.Left.MinorGrid.Visible					= true;
            _TeeChart.Axis.Left.MinorGrid.Width						= 1;
            _TeeChart.Axis.Left.MinorTickCount						= 4;
            _TeeChart.Axis.Left.Ticks.EndStyle						= EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.Ticks.Style							= EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.Ticks.Visible						= true;
            _TeeChart.Axis.Left.Ticks.Width							= 1;
            _TeeChart.Axis.Left.TickLength							= 4;
            _TeeChart.Axis.Left.MinorTicks.EndStyle					= EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.MinorTicks.Style					= EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.MinorTicks.Visible					= true;
            _TeeChart.Axis.Left.MinorTicks.Width					= 1;
            _TeeChart.Axis.Left.MinorTickLength						= 2;
            _TeeChart.Axis.Left.AxisPen.EndStyle					= EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.AxisPen.Style						= EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.AxisPen.Visible						= true;
            _TeeChart.Axis.Left.AxisPen.Width						= 1;
            // Automatic scaling is off on both axes, so the ranges below stay fixed whatever data
            // is plotted. Values outside them are clipped, because ClipPoints is set further down.
            _TeeChart.Axis.Left.Automatic							= false;
            _TeeChart.Axis.Left.AutomaticMaximum					= false;
            _TeeChart.Axis.Left.AutomaticMinimum					= false;
            // A range of -40000 to 40000 with an increment of 8000 gives eleven labelled ticks at
            // -40000, -32000, and so on up to 40000. Each gap between labels is split by four
            // minor ticks into steps of 1600.
            _TeeChart.Axis.Left.SetMinMax(-40000, 40000);
            _TeeChart.Axis.Left.Increment							= 8000;
            _TeeChart.Axis.Left.Title.Caption						= String.Empty;
            _TeeChart.Axis.Left.Title.Visible						= false;
            // The axis titles are hidden and given no space, so the plot area reaches to the tick
            // labels.
            _TeeChart.Axis.Left.TitleSize							= 0;
            _TeeChart.Axis.Left.Labels.Angle						= 0;
            _TeeChart.Axis.Left.Labels.Align						= EAxisLabelAlign.alDefault;
            _TeeChart.Axis.Left.Labels.OnAxis						= true;
            _TeeChart.Axis.Left.Labels.Style						= EAxisLabelStyle.talValue;
            _TeeChart.Axis.Left.Labels.Visible						= true;
            _TeeChart.Axis.Left.Otherside							= false;
            _TeeChart.Axis.Left.TickOnLabelsOnly					= true;
            _TeeChart.Axis.Left.Inverted							= false;
            _TeeChart.Axis.Left.Visible								= true;
            _TeeChart.Axis.Bottom.GridPen.EndStyle					= EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.GridPen.Style						= EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.GridPen.Visible					= true;
            _TeeChart.Axis.Bottom.GridPen.Width						= 1;
            _TeeChart.Axis.Bottom.MinorGrid.EndStyle					= EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.MinorGrid.Style					= EChartPenStyle.psSmallDots;
            _TeeChart.Axis.Bottom.MinorGrid.Visible					= true;
            _TeeChart.Axis.Bottom.MinorGrid.Width					= 1;
            _TeeChart.Axis.Bottom.MinorTickCount						= 4;
            _TeeChart.Axis.Bottom.Ticks.EndStyle						= EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.Ticks.Style						= EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.Ticks.Visible						= true;
            _TeeChart.Axis.Bottom.Ticks.Width						= 1;
            _TeeChart.Axis.Bottom.TickLength							= 4;
            _TeeChart.Axis.Bottom.MinorTicks.EndStyle				= EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.MinorTicks.Style					= EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.MinorTicks.Visible					= true;
            _TeeChart.Axis.Bottom.MinorTicks.Width					= 1;
            _TeeChart.Axis.Bottom.MinorTickLength					= 2;
            _TeeChart.Axis.Bottom.AxisPen.EndStyle					= EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.AxisPen.Style						= EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.AxisPen.Visible					= true;
            _TeeChart.Axis.Bottom.AxisPen.Width						= 1;
            _TeeChart.Axis.Bottom.Automatic							= false;
            _TeeChart.Axis.Bottom.AutomaticMaximum					= false;
            _TeeChart.Axis.Bottom.AutomaticMinimum					= false;
            // The bottom axis runs from 0 to 1001 in steps of 100, so labels appear at 0, 100, up
            // to 1000. The extra unit past 1000 keeps a sample at 1000 inside the visible range.
            _TeeChart.Axis.Bottom.SetMinMax(0, 1001);
            _TeeChart.Axis.Bottom.Increment							= 100;
            _TeeChart.Axis.Bottom.Title.Caption						= String.Empty;
            _TeeChart.Axis.Bottom.Title.Visible						= false;
            _TeeChart.Axis.Bottom.TitleSize							= 0;
            _TeeChart.Axis.Bottom.Labels.Angle						= 0;
            _TeeChart.Axis.Bottom.Labels.Align						= EAxisLabelAlign.alDefault;
            _TeeChart.Axis.Bottom.Labels.OnAxis						= true;
            _TeeChart.Axis.Bottom.Labels.Style						= EAxisLabelStyle.talValue;
            _TeeChart.Axis.Bottom.Labels.Visible						= true;
            _TeeChart.Axis.Bottom.Otherside							= false;
            _TeeChart.Axis.Bottom.TickOnLabelsOnly					= true;
            _TeeChart.Axis.Bottom.Inverted							= false;
            _TeeChart.Axis.Bottom.Visible							= true;
            // All four title bands are cleared, which also removes any text from an earlier call.
            // Only the header stays visible, to show the name the caller adds.
            _TeeChart.Header.Text.Clear();
            _TeeChart.Header.Alignment								= ETitleAlignment.taCenter;
            _TeeChart.Header.Visible									= true;
            _TeeChart.SubHeader.Text.Clear();
            _TeeChart.SubHeader.Visible								= false;
            _TeeChart.Footer.Text.Clear();
            _TeeChart.Footer.Visible									= false;
            _TeeChart.SubFooter.Text.Clear();
            _TeeChart.SubFooter.Visible								= false;
            // The user can drag the chart vertically with the right mouse button only. Zoom is
            // off, so the horizontal range stays fixed.
            _TeeChart.Scroll.Enable									= EChartScroll.pmVertical;
            _TeeChart.Scroll.MouseButton								= EMouseButton.mbRight;
            _TeeChart.Zoom.Enable										= false;
            _TeeChart.ClipPoints										= true;
            // A zero interval with the timer disabled means the chart raises no timer events, so
            // it is redrawn only by the code or the user.
            _TeeChart.TimerInterval									= 0;
            _TeeChart.TimerEnabled									= false;
        }
        /// <summary>
        /// Appends one eye-chart series. For scLine, _index sets both the name and the alternating
        /// colour, and for scPoint it is not used. Any other series class adds nothing.
        /// </summary>
        private void Add_Series_to_Eye_TeeChart(AxTeeChart.AxTChart _TeeChart, ESeriesClass _seriesClass, int _index) {
            if (_seriesClass == ESeriesClass.scLine) {
                _TeeChart.AddSeries(ESeriesClass.scLine);
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.ClickableLine	= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.Dark3D			= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Style		= EChartPenStyle.psSolid;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.EndStyle	= EPenEndStyle.esFlat;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Visible	= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Width	= 1;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Active						= true;
                // _index % 2 alternates between two colours, so neighbouring traces can be told
                // apart. Index 0 uses EyeChartSeriesColor[0], index 1 uses [1], index 2 uses [0]
                // again, and so on. A negative _index gives a negative remainder and would throw
                // on the array access.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Color						= Constant.EyeChartSeriesColor[_index % 2];
                _TeeChart.Series(_TeeChart.SeriesCount - 1).HorizontalAxis				= EHorizontalAxis.aBottomAxis;
                // The name is built from the index, so index 3 gives "EyeSeries3". Names stay
                // unique only while each index is used once.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Name						= "EyeSeries" + _index;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend				= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).VerticalAxis				= EVerticalAxis.aLeftAxis;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Angle				= 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.EndStyle		= EPenEndStyle.esSquare;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Style			= EChartPenStyle.psSolid;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Visible		= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Width			= 2;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ArrowLength			= 30;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Clip					= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.EndStyle		= EPenEndStyle.esSquare;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Style			= EChartPenStyle.psSolid;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Visible		= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Width			= 1;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.InterCharSize	= 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.HorizSize= 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.VertSize	= 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Strikethrough	= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Underline		= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.Direction	= EGradientDirection.gdLeftRight;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.Visible		= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Multiline			= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShadowSize			= 1;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShapeStyle			= EChartObjectShapeStyle.fosRoundRectangle;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Style				= EMarkStyle.smsLabel;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Transparency			= 10;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Transparent			= false;
                // The mark styling matches the EVM point series, but marks stay hidden here, so no
                // per-point labels are drawn over the traces.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Visible				= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Color			= 8454016;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.BackColor			= 16777215;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Color				= 16777215;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Color			= 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.Color	= 12632256;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Color			= 16777215;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.StartColor	= 16777215;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.MidColor	= 8454016;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.EndColor	= 16777088;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShadowColor			= 12632256;
            } else
            if (_seriesClass == ESeriesClass.scPoint) {
                _TeeChart.AddSeries(ESeriesClass.scPoint);
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asPoint.Dark3D				= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asPoint.Pointer.Style		= EPointerStyle.psCircle;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asPoint.Pointer.Pen.Visible= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Active					= true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Color						= Constant.ConstellationChartSeriesColor;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).HorizontalAxis			= EHorizontalAxis.aBottomAxis;
                // The point series always gets the same name, so a second point series on the same
                // chart would repeat it.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Name						= "EyeSeriesPoints";
                _TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend				= false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).VerticalAxis				= EVerticalAxis.aLeftAxis;
            }
        }
		/// <summary>
		/// Builds the eye chart on tchEye. The shared setup runs first, then the chart is named,
		/// moved into the second diagram panel, given a header, and filled with one line series per
		/// trace.
		/// </summary>
		private void Eye_TeeChart_Initialize() {
            Eye_TeeChart_Initialize(tchEye);
            tchEye.Name						= Constant.DigitalDemodulationChartType.EyeDiagram.ToString();
            // The shared setup put tchEye on the form itself, and adding it here makes the panel
            // its parent instead.
            pnlDiagramDisplay[1].Controls.Add(tchEye);
            tchEye.Header.Text.Add(Constant.DigitalDemodulationChartType.EyeDiagram.ToString());
            // This adds EyeChartSeriesMaxValue line series with indices 0 to
            // EyeChartSeriesMaxValue - 1, so series position and index match. A maximum of zero or
            // less adds none.
            for(int i = 0; i < Constant.EyeChartSeriesMaxValue; i++){
                Add_Series_to_Eye_TeeChart(tchEye, ESeriesClass.scLine, i);
            }
        }
    }
}
