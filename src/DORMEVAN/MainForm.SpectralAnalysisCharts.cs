/*
 * Builds the spectral-analysis and waterfall charts as TeeChart ActiveX controls and places both
 * in the first diagram panel. SpectralAnalysis_TeeChart_Initialize calls an overload that takes
 * the chart, then adds a fixed set of line and color-grid series, then the display-area
 * rectangles, wires the chart events and hosts the chart. The waterfall chart follows the same
 * path with its own settings method and a single color-grid series. All series setup addresses the
 * newest series as SeriesCount - 1, so the order of AddSeries calls decides which name, color and
 * palette each series gets.
 */
using AxTeeChart;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Windows.Forms;
using TeeChart;

namespace DORMEVAN
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Appends one series of the given class and configures it. Line and color-grid series take
		/// their name and color from Constant arrays at their own chart position. Arrow and shape
		/// series use fixed slots counted from the end of those arrays. _Property is cast to
		/// EShapeStyle only in the shape branch, and the other classes ignore it. A series class
		/// not listed here adds nothing, and a shape whose style matches no branch is added with
		/// only the common settings and no name.
		/// </summary>
		private void Add_Series_to_SpectralAnalysis_TeeChart(AxTChart _TeeChart, ESeriesClass _seriesClass, object _Property)
		{
			if (_seriesClass == ESeriesClass.scLine)
			{
				// AddSeries appends, so from here on SeriesCount - 1 is the index of the series
				// just created.
				_TeeChart.AddSeries(ESeriesClass.scLine);
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.ClickableLine = true;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.Dark3D = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Style = EChartPenStyle.psSolid;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.EndStyle = EPenEndStyle.esFlat;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Visible = true;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Width = 1;
				// Starts inactive so it stays hidden until a caller such as
				// Add_Normal_Series_to_SpectralAnalysis_TeeChart switches it on.
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Active = false;
				// Color and name are indexed by chart position: the third series added (index 2)
				// gets SpectralAnalysisSeriesColor[2] and SpectralAnalysisSeriesName[2]. Both
				// arrays must have an entry for every line or grid position.
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Color = Constant.SpectralAnalysisSeriesColor[_TeeChart.SeriesCount - 1];
				_TeeChart.Series(_TeeChart.SeriesCount - 1).HorizontalAxis = EHorizontalAxis.aBottomAxis;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Name = Constant.SpectralAnalysisSeriesName[_TeeChart.SeriesCount - 1];
				_TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).VerticalAxis = EVerticalAxis.aLeftAxis;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Angle = 0;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.EndStyle = EPenEndStyle.esSquare;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Style = EChartPenStyle.psSolid;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Visible = true;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Width = 2;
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
				// Marks show only when MarkerExistsOrNot returns true for this series' name. This
				// relies on the name being assigned a few lines earlier, so that assignment must
				// stay above this one.
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Visible = SpectrumAnalyzer.Marker.MarkFunction.MarkerExistsOrNot(_TeeChart.Series(_TeeChart.SeriesCount - 1).Name);
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Color = 8454016U;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.BackColor = 16777215U;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Color = 16777215U;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Color = 0U;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.Color = 12632256U;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Color = 16777215U;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.StartColor = 16777215U;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.MidColor = 8454016U;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.EndColor = 16777088U;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShadowColor = 12632256U;
				return;
			}
			if (_seriesClass == ESeriesClass.scColorGrid)
			{
				// Uses the same position rule as line series. The name is set first because the
				// palette choice below compares against it.
				_TeeChart.AddSeries(ESeriesClass.scColorGrid);
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Name = Constant.SpectralAnalysisSeriesName[_TeeChart.SeriesCount - 1];
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.SmoothBitmap = true;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.DrawPlane3D = ECanvas3DPlane.cpZ;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.PaletteStyle = EPaletteStyle.psCustom;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.Pen.Visible = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.UseColorRange = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.UsePalette = true;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.UsePaletteMin = true;
				// With 101 steps of 0.01 starting at 0.01, the palette levels run from 0.01 up to
				// 0.01 + 100 × 0.01 = 1.01.
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.PaletteSteps = 101;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.PaletteMin = 0.01;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.PaletteStep = 0.01;
				// The palette is chosen by the name just assigned. The name at index 1 and the
				// waterfall name both take Create_Palette(false). Any other name leaves palette
				// null, and that null is what reaches AddCustomPalette.
				uint[] palette = null;
				if (_TeeChart.Series(_TeeChart.SeriesCount - 1).Name == Constant.SpectralAnalysisSeriesName[1])
				{
					palette = SpectrumAnalyzer.ColorGrid.Create_Palette(false);
				}
				else if (_TeeChart.Series(_TeeChart.SeriesCount - 1).Name == Constant.SpectralAnalysisSeriesName[(int)Constant.SpectralAnalysisNormalSeriesTitleIndex.WaterfallSpectralAnalysis])
				{
					palette = SpectrumAnalyzer.ColorGrid.Create_Palette(false);
				}
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.AddCustomPalette(palette);
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Active = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend = false;
				return;
			}
			if (_seriesClass == ESeriesClass.scArrow)
			{
				// The arrow series takes the second-to-last color. Its name comes from
				// Get_Series_Name, applied to the second-to-last name entry.
				_TeeChart.AddSeries(ESeriesClass.scArrow);
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Active = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Color = Constant.SpectralAnalysisSeriesColor[Constant.SpectralAnalysisSeriesColor.Length - 2];
				_TeeChart.Series(_TeeChart.SeriesCount - 1).ColorEachPoint = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).HorizontalAxis = EHorizontalAxis.aBottomAxis;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Visible = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Name = this.Get_Series_Name(_TeeChart, Constant.SpectralAnalysisSeriesName[Constant.SpectralAnalysisSeriesName.Length - 2]);
				_TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).VerticalAxis = EVerticalAxis.aLeftAxis;
				// ArrowSeriesPara[0] is converted to an int for the height. The width then reads
				// that height back, so both dimensions always match.
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.ArrowHeight = Convert.ToInt32(Constant.ArrowSeriesPara[0]);
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.ArrowWidth = _TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.ArrowHeight;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.Dark3D = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.Pointer.Style = EPointerStyle.psCross;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.Pointer.Pen.Style = EChartPenStyle.psSolid;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.Pointer.Pen.EndStyle = EPenEndStyle.esFlat;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.Pointer.Pen.Visible = true;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.Pointer.Pen.Width = 1;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asArrow.Pointer.Visible = true;
				// The series was made inactive during setup and is switched on only here. Unlike
				// line and grid series, an arrow series is therefore visible as soon as it is
				// added.
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Active = true;
				return;
			}
			// Applies the settings shared by every shape first, then the settings for the
			// requested style.
			if (_seriesClass == ESeriesClass.scShape)
			{
				_TeeChart.AddSeries(ESeriesClass.scShape);
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Active = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).ColorEachPoint = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).HorizontalAxis = EHorizontalAxis.aBottomAxis;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Visible = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).VerticalAxis = EVerticalAxis.aLeftAxis;
				// _Property must hold a boxed EShapeStyle. A null or a value of another type makes
				// this cast throw.
				if ((EShapeStyle)_Property == EShapeStyle.chasVertLine)
				{
					// A vertical line takes the last color and, further down, a name built by
					// Get_Series_Name from the last name entry.
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Color = Constant.SpectralAnalysisSeriesColor[Constant.SpectralAnalysisSeriesColor.Length - 1];
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.EndStyle = EPenEndStyle.esFlat;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Style = EChartPenStyle.psDashDot;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Visible = true;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Width = 1;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Style = EShapeStyle.chasVertLine;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Transparent = true;
					// Y0 and Y1 are set to the two extremes of double, so the line's vertical
					// extent is not tied to any data range.
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Y0 = double.MaxValue;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Y1 = double.MinValue;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).Color = Constant.SpectralAnalysisSeriesColor[Constant.SpectralAnalysisSeriesColor.Length - 1];
					_TeeChart.Series(_TeeChart.SeriesCount - 1).Name = this.Get_Series_Name(_TeeChart, Constant.SpectralAnalysisSeriesName[Constant.SpectralAnalysisSeriesName.Length - 1]);
				}
				else if ((EShapeStyle)_Property == EShapeStyle.chasRectangle)
				{
					// A rectangle uses the fourth-from-last color, with the pen hidden and the
					// body transparent. XYStyle xysAxis makes its coordinates axis-based.
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Alignment = ETextAlignment.taLeftJustify;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Color = Constant.SpectralAnalysisSeriesColor[Constant.SpectralAnalysisSeriesColor.Length - 4];
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Visible = false;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Width = 1;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Style = EShapeStyle.chasRectangle;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Transparent = true;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.VertAlign = ETeeVertAlign.vtaCenter;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.XYStyle = EShapeXYStyle.xysAxis;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).Color = Constant.SpectralAnalysisSeriesColor[Constant.SpectralAnalysisSeriesColor.Length - 4];
					// The name suffix counts the series beyond SpectralAnalysisNormalSeriesAmount.
					// If that amount is N, the first rectangle sees SeriesCount N + 1 and gets
					// suffix "1", and the next gets "2". Adding rectangles before all normal
					// series exist would shift these numbers.
					_TeeChart.Series(_TeeChart.SeriesCount - 1).Name = Constant.SpectralAnalysisSeriesName[Constant.SpectralAnalysisSeriesName.Length - 4] + Convert.ToString(_TeeChart.SeriesCount - Constant.SpectralAnalysisNormalSeriesAmount);
				}
				else if ((EShapeStyle)_Property == EShapeStyle.chasCircle)
				{
					// A circle uses the third-from-last color and, through Get_Series_Name, the
					// third-from-last name.
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Alignment = ETextAlignment.taCenter;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Color = Constant.SpectralAnalysisSeriesColor[Constant.SpectralAnalysisSeriesColor.Length - 3];
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Visible = false;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Style = EShapeStyle.chasCircle;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Transparent = true;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.VertAlign = ETeeVertAlign.vtaBottom;
					_TeeChart.Series(_TeeChart.SeriesCount - 1).Color = Constant.SpectralAnalysisSeriesColor[Constant.SpectralAnalysisSeriesColor.Length - 3];
					_TeeChart.Series(_TeeChart.SeriesCount - 1).Name = this.Get_Series_Name(_TeeChart, Constant.SpectralAnalysisSeriesName[Constant.SpectralAnalysisSeriesName.Length - 3]);
				}
				// Every shape series ends up active, whichever style branch ran.
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Active = true;
			}
		}

		/// <summary>
		/// Adds nine series in a fixed order: a line at index 0, a color grid at index 1, six lines
		/// at indexes 2 to 7, and a color grid at index 8. Each index picks its own name and color,
		/// so reordering these calls changes both.
		/// </summary>
		private void Add_Normal_Series_to_SpectralAnalysis_TeeChart(AxTChart _TeeChart)
		{
			this.Add_Series_to_SpectralAnalysis_TeeChart(_TeeChart, ESeriesClass.scLine, null);
			this.Add_Series_to_SpectralAnalysis_TeeChart(_TeeChart, ESeriesClass.scColorGrid, null);
			for (int i = 0; i < 6; i++)
			{
				this.Add_Series_to_SpectralAnalysis_TeeChart(_TeeChart, ESeriesClass.scLine, null);
			}
			this.Add_Series_to_SpectralAnalysis_TeeChart(_TeeChart, ESeriesClass.scColorGrid, null);
			// Of the nine series, only the line at index 0 and the line at index 2 are shown. The
			// rest stay inactive until something else activates them.
			_TeeChart.Series(0).Active = true;
			_TeeChart.Series(2).Active = true;
		}

		/// <summary>
		/// Appends SpectralAnalysisDisplayAreaSeriesAmount rectangle shapes. Their numbered names
		/// depend on the normal series already being in place.
		/// </summary>
		private void Add_Display_Areas_Series_to_SpectralAnalysis_TeeChart(AxTChart _TeeChart)
		{
			for (int i = 0; i < Constant.SpectralAnalysisDisplayAreaSeriesAmount; i++)
			{
				this.Add_Series_to_SpectralAnalysis_TeeChart(_TeeChart, ESeriesClass.scShape, EShapeStyle.chasRectangle);
			}
		}

		/// <summary>
		/// The order matters. Chart settings come first, then the normal series so they occupy
		/// indexes 0 to 8, then the rectangles, and only then the name, event handlers and panel
		/// placement.
		/// </summary>
		private void SpectralAnalysis_TeeChart_Initialize()
		{
			this.SpectralAnalysis_TeeChart_Initialize(this.tchSpectralAnalysis);
			this.Add_Normal_Series_to_SpectralAnalysis_TeeChart(this.tchSpectralAnalysis);
			this.Add_Display_Areas_Series_to_SpectralAnalysis_TeeChart(this.tchSpectralAnalysis);
			this.tchSpectralAnalysis.Name = "SA";
			// Handlers are attached after all series exist, so mark, mouse and scroll events
			// always see the complete series list.
			this.tchSpectralAnalysis.OnGetSeriesMark += new ITChartEvents_OnGetSeriesMarkEventHandler(this.tchSpectralAnalysis_OnGetSeriesMark);
			this.tchSpectralAnalysis.OnMouseDown += new ITChartEvents_OnMouseDownEventHandler(this.tchSpectralAnalysis_OnMouseDown);
			this.tchSpectralAnalysis.OnScroll += new EventHandler(this.tchSpectralAnalysis_OnScroll);
			// The chart is hosted in the first diagram panel, the same panel that receives the
			// waterfall chart.
			this.pnlDiagramDisplay[0].Controls.Add(this.tchSpectralAnalysis);
		}

		/// <summary>
		/// Applies the waterfall chart's look and behavior: a flat 2D view, a hidden frame, a
		/// visible back wall, and fixed margins. It also sets manual left and bottom axes with grid
		/// and tick styling, an amplitude subheader, and no scrolling or zooming. The chart's timer
		/// is left disabled.
		/// </summary>
		private void Waterfall_SpectralAnalysis_TeeChart_Initialize(AxTChart _TeeChart)
		{
			// The chart is first added to the form's own Controls.
			// Waterfall_SpectralAnalysis_TeeChart_Initialize later adds it to
			// pnlDiagramDisplay[0], and since a WinForms control has one parent, that second add
			// moves it.
			this.Controls.Add(_TeeChart);
			_TeeChart.Aspect.View3D = false;
			_TeeChart.Aspect.Chart3DPercent = 100;
			_TeeChart.Frame.EndStyle = EPenEndStyle.esSquare;
			_TeeChart.Frame.Style = EChartPenStyle.psSolid;
			_TeeChart.Frame.Visible = false;
			_TeeChart.Frame.Width = 1;
			_TeeChart.Walls.Back.Gradient.Visible = false;
			_TeeChart.Walls.Back.Size = 1;
			_TeeChart.Walls.Back.Transparent = false;
			_TeeChart.Walls.Back.Visible = true;
			_TeeChart.Walls.Visible = true;
			_TeeChart.Panel.MarginTop = 2;
			_TeeChart.Panel.MarginBottom = 2;
			_TeeChart.Panel.MarginLeft = 1;
			_TeeChart.Panel.MarginRight = 3;
			_TeeChart.Axis.DrawAxesBeforeSeries = true;
			_TeeChart.Axis.Visible = true;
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
			// All three automatic flags are off, so the chart never picks its own left-axis range.
			// Minimum and maximum have to be assigned by code.
			_TeeChart.Axis.Left.Automatic = false;
			_TeeChart.Axis.Left.AutomaticMaximum = false;
			_TeeChart.Axis.Left.AutomaticMinimum = false;
			// The left axis shows no title. The amplitude caption goes in the left-justified
			// SubHeader instead.
			_TeeChart.Axis.Left.Title.Caption = string.Empty;
			_TeeChart.Axis.Left.Title.Visible = false;
			_TeeChart.Axis.Left.TitleSize = 0;
			_TeeChart.Axis.Left.Labels.Angle = 0;
			_TeeChart.Axis.Left.Labels.Align = EAxisLabelAlign.alDefault;
			_TeeChart.Axis.Left.Labels.OnAxis = true;
			// The left axis uses value-style labels, while the bottom axis below uses text-style
			// labels.
			_TeeChart.Axis.Left.Labels.Style = EAxisLabelStyle.talValue;
			_TeeChart.Axis.Left.Labels.Visible = true;
			_TeeChart.Axis.Left.Otherside = false;
			_TeeChart.Axis.Left.TickOnLabelsOnly = true;
			_TeeChart.Axis.Left.Inverted = false;
			_TeeChart.Axis.Left.Visible = true;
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
			// The bottom axis range is also manual, like the left axis.
			_TeeChart.Axis.Bottom.Automatic = false;
			_TeeChart.Axis.Bottom.AutomaticMaximum = false;
			_TeeChart.Axis.Bottom.AutomaticMinimum = false;
			// The caption is the frequency title followed by FrequencyUnit[1] in brackets, for
			// example "Title[unit]".
			_TeeChart.Axis.Bottom.Title.Caption = Constant.SpectralAnalysisAxisTitle[(int)Constant.SpectralAnalysisAxisTitleIndex.Frequency] + "[" + Unit.UnitConversion.FrequencyUnit[1] + "]";
			_TeeChart.Axis.Bottom.Title.Visible = true;
			_TeeChart.Axis.Bottom.TitleSize = 0;
			_TeeChart.Axis.Bottom.Labels.Angle = 0;
			_TeeChart.Axis.Bottom.Labels.Align = EAxisLabelAlign.alDefault;
			_TeeChart.Axis.Bottom.Labels.OnAxis = true;
			_TeeChart.Axis.Bottom.Labels.Style = EAxisLabelStyle.talText;
			_TeeChart.Axis.Bottom.Labels.Visible = true;
			_TeeChart.Axis.Bottom.Otherside = false;
			_TeeChart.Axis.Bottom.TickOnLabelsOnly = true;
			_TeeChart.Axis.Bottom.Inverted = false;
			_TeeChart.Axis.Bottom.Visible = true;
			_TeeChart.Header.Text.Clear();
			_TeeChart.Header.Visible = true;
			_TeeChart.SubHeader.Text.Clear();
			// The amplitude caption always uses the dBm entry of AmplitudeUnit, in the same
			// "Title[unit]" form.
			_TeeChart.SubHeader.Text.Add(Constant.SpectralAnalysisAxisTitle[(int)Constant.SpectralAnalysisAxisTitleIndex.Amplitude] + "[" + Unit.UnitConversion.AmplitudeUnit[(int)Unit.UnitIndex.AmplitudeIndex.dBm] + "]");
			_TeeChart.SubHeader.Alignment = ETitleAlignment.taLeftJustify;
			_TeeChart.SubHeader.Visible = true;
			_TeeChart.Footer.Text.Clear();
			_TeeChart.Footer.Visible = false;
			_TeeChart.SubFooter.Text.Clear();
			_TeeChart.SubFooter.Visible = false;
			// Scrolling, wheel scrolling and zoom are all off, so the visible range changes only
			// when code sets the axes. The right-button setting only matters if scrolling is
			// enabled again.
			_TeeChart.Scroll.Enable = EChartScroll.pmNone;
			_TeeChart.Environment.MouseWheelScroll = false;
			_TeeChart.Scroll.MouseButton = EMouseButton.mbRight;
			_TeeChart.Zoom.Enable = false;
			_TeeChart.ClipPoints = true;
			// An interval of 1200 is stored, but the timer stays disabled.
			_TeeChart.TimerInterval = 1200;
			_TeeChart.TimerEnabled = false;
		}

		/// <summary>
		/// Handles only scColorGrid; any other class adds nothing. It mirrors the spectral
		/// color-grid setup, except that the name is the fixed string "waterfall" and the palette
		/// always comes from Create_Palette(false).
		/// </summary>
		private void Add_Series_to_WaterfallSpectralAnalysis_TeeChart(AxTChart _TeeChart, ESeriesClass _seriesClass)
		{
			if (_seriesClass == ESeriesClass.scColorGrid)
			{
				_TeeChart.AddSeries(ESeriesClass.scColorGrid);
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Name = "waterfall";
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.SmoothBitmap = true;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.DrawPlane3D = ECanvas3DPlane.cpZ;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.PaletteStyle = EPaletteStyle.psCustom;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.Pen.Visible = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.UseColorRange = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.UsePalette = true;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.UsePaletteMin = true;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.PaletteSteps = 101;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.PaletteMin = 0.01;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.PaletteStep = 0.01;
				uint[] palette = SpectrumAnalyzer.ColorGrid.Create_Palette(false);
				_TeeChart.Series(_TeeChart.SeriesCount - 1).asColorGrid.AddCustomPalette(palette);
				_TeeChart.Series(_TeeChart.SeriesCount - 1).Active = false;
				_TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend = false;
			}
		}

		/// <summary>
		/// Activates index 0, which is the grid just added only while the chart had no series
		/// before this call.
		/// </summary>
		private void Add_Series_to_WaterfallSpectralAnalysis_TeeChart(AxTChart _TeeChart)
		{
			this.Add_Series_to_WaterfallSpectralAnalysis_TeeChart(_TeeChart, ESeriesClass.scColorGrid);
			_TeeChart.Series(0).Active = true;
		}

		/// <summary>
		/// Settings come first, then the single grid series, then the name. Adding the chart to the
		/// first diagram panel last moves it out of the form's Controls, where the settings method
		/// placed it.
		/// </summary>
		private void Waterfall_SpectralAnalysis_TeeChart_Initialize()
		{
			this.Waterfall_SpectralAnalysis_TeeChart_Initialize(this.tchWaterfallSpectralAnalysis);
			this.Add_Series_to_WaterfallSpectralAnalysis_TeeChart(this.tchWaterfallSpectralAnalysis);
			this.tchWaterfallSpectralAnalysis.Name = "WaterFall";
			this.pnlDiagramDisplay[0].Controls.Add(this.tchWaterfallSpectralAnalysis);
		}
	}
}
