/*
 * Builds two TeeChart ActiveX charts for the main form: a constellation plot whose axes share a
 * fixed -40000 to 40000 range, and an analog demodulation plot with a fixed -20000 to 20000
 * vertical range over a 0 to 1001 horizontal span. Each chart gets its look from a one-shot
 * initializer that sets the aspect, frame, walls, margins, both axes, title areas, scrolling and
 * timer, and adds no series. The parameterless constellation initializer styles tchConstellation,
 * names it, wires its mark, mouse and scroll events and moves it onto a diagram panel. It then
 * writes the header and appends three series in a fixed order: a line, a point series and a
 * rectangle shape series. The series helper styles each new series through index SeriesCount - 1,
 * so it relies on AddSeries appending at the end.
 */
namespace DORMEVAN
{
    #region Using Directives

    using System.Drawing;
    using System.Media;
    using System.Management;
    using System.Numerics;
    using System.Windows.Forms;



    #endregion

    public partial class MainForm : Form
    {
        #region 레퍼런스 예제.
        /// <summary>
        /// Applies the constellation chart's fixed appearance to the given chart and adds the chart
        /// to the form's own control collection. It only sets properties and adds no series, so
        /// callers add series afterwards. It clears the text of the header, sub-header, footer and
        /// sub-footer, so any title text must be written after this call returns, as the
        /// parameterless overload does.
        /// </summary>
        private void Constellation_TeeChart_Initialize(AxTeeChart.AxTChart _TeeChart)           
        {
            // A WinForms control has a single parent, so a later Controls.Add on another
            // container, such as the diagram panel in the parameterless overload, moves the chart
            // there and removes it from the form's collection.
            Controls.Add(_TeeChart);

            // The chart is drawn flat in 2D; Chart3DPercent is still set to 100, so that depth
            // applies only if View3D is turned on later.
            _TeeChart.Aspect.View3D            = false;
            _TeeChart.Aspect.Chart3DPercent    = 100;                                               
               
            // The outer frame pen is fully styled but hidden, so setting Visible alone later would
            // show a 1-wide solid frame with square ends.
            _TeeChart.Frame.EndStyle    = TeeChart.EPenEndStyle.esSquare;                         
            _TeeChart.Frame.Style       = TeeChart.EChartPenStyle.psSolid;                         
            _TeeChart.Frame.Visible     = false;                                                    
            _TeeChart.Frame.Width      = 1;                                                        
   
            // A plain back wall with no gradient sits behind the plot area, and Transparent false
            // makes it paint its own fill.
            _TeeChart.Walls.Back.Gradient.Visible = false;                                                                                                     
            _TeeChart.Walls.Back.Size             = 1;                                                                                                         
            _TeeChart.Walls.Back.Transparent      = false;                                                                                                     
            _TeeChart.Walls.Back.Visible          = true;                                                                                                      
            _TeeChart.Walls.Visible               = true;                                                                                                      

            // The panel margins are small and uneven: 2 at top and bottom, 1 on the left and 3 on
            // the right.
            _TeeChart.Panel.MarginTop             = 2;                                                                                                         
            _TeeChart.Panel.MarginBottom          = 2;                                                                                                         
            _TeeChart.Panel.MarginLeft            = 1;                                                                                                         
            _TeeChart.Panel.MarginRight           = 3;                                                                                                         

            // Axes and grid lines are drawn before the series, so the grid stays behind the
            // plotted points instead of crossing over them.
            _TeeChart.Axis.DrawAxesBeforeSeries   = true;                         
            _TeeChart.Axis.Visible                = true;                                                                                                      

            // This left-axis block is repeated for the bottom axis with the same pens, tick sizes,
            // range and increment, which keeps the two constellation axes on matching scales.
            _TeeChart.Axis.Left.GridPen.EndStyle       = TeeChart.EPenEndStyle.esSquare;                         
            _TeeChart.Axis.Left.GridPen.Style          = TeeChart.EChartPenStyle.psSolid;                  
            _TeeChart.Axis.Left.GridPen.Visible        = true;                                                         
            _TeeChart.Axis.Left.GridPen.Width          = 1;                                                            
             
            // Minor grid lines use small dots, so they stay lighter than the solid major grid
            // drawn by GridPen.
            _TeeChart.Axis.Left.MinorGrid.EndStyle     = TeeChart.EPenEndStyle.esSquare;                         
            _TeeChart.Axis.Left.MinorGrid.Style        = TeeChart.EChartPenStyle.psSmallDots;                        
            _TeeChart.Axis.Left.MinorGrid.Visible      = true;                                                         
            _TeeChart.Axis.Left.MinorGrid.Width        = 1;                                                            
             
            // Four minor ticks split each major interval into five parts, so with the 8000
            // increment set further down each minor step is 8000 / 5 = 1600 units.
            _TeeChart.Axis.Left.MinorTickCount     = 4;                                                                
            _TeeChart.Axis.Left.Ticks.EndStyle     = TeeChart.EPenEndStyle.esSquare;                         
            _TeeChart.Axis.Left.Ticks.Style        = TeeChart.EChartPenStyle.psSolid;                   
            _TeeChart.Axis.Left.Ticks.Visible      = true;                                                         
            _TeeChart.Axis.Left.Ticks.Width        = 1;                                                            
            // Major ticks are 4 long and the minor ticks set next are 2 long, so minor marks read
            // as half-length ticks.
            _TeeChart.Axis.Left.TickLength         = 4;                                                            
             
            _TeeChart.Axis.Left.MinorTicks.EndStyle    = TeeChart.EPenEndStyle.esSquare;                         
            _TeeChart.Axis.Left.MinorTicks.Style       = TeeChart.EChartPenStyle.psSolid;                   
            _TeeChart.Axis.Left.MinorTicks.Visible     = true;                                                         
            _TeeChart.Axis.Left.MinorTicks.Width       = 1;                                                            
            _TeeChart.Axis.Left.MinorTickLength        = 2;                                                            
                                                                                                                       
            _TeeChart.Axis.Left.AxisPen.EndStyle       = TeeChart.EPenEndStyle.esSquare;                            
            _TeeChart.Axis.Left.AxisPen.Style          = TeeChart.EChartPenStyle.psSolid;                    
            _TeeChart.Axis.Left.AxisPen.Visible        = true;                                                            
            _TeeChart.Axis.Left.AxisPen.Width          = 1;                                                               
            // Automatic scaling is switched off for the whole axis and for both ends. Without all
            // three lines the fixed range set next could be replaced when the axis rescales to fit
            // the data.
            _TeeChart.Axis.Left.Automatic              = false;                                                              
            _TeeChart.Axis.Left.AutomaticMaximum       = false;                                                              
            _TeeChart.Axis.Left.AutomaticMinimum       = false;                                                              
            // The range -40000 to 40000 with an 8000 increment gives 80000 / 8000 = 10 major
            // intervals, so labels fall at -40000, -32000, ..., 0, ..., 32000, 40000, eleven in
            // all, with zero on a grid line at the center.
            _TeeChart.Axis.Left.SetMinMax(-40000d, 40000d);                                                                    
            _TeeChart.Axis.Left.Increment              = 8000d;                                                              
                                                        
            // The axis title caption is emptied and hidden, so no title text is drawn beside the
            // left axis.
            _TeeChart.Axis.Left.Title.Caption          = string.Empty;                                                              
            _TeeChart.Axis.Left.Title.Visible          = false;                                                                     
            _TeeChart.Axis.Left.TitleSize              = 0;                                  
            _TeeChart.Axis.Left.Labels.Angle           = 0;                                                                         
            _TeeChart.Axis.Left.Labels.Align           = TeeChart.EAxisLabelAlign.alDefault;                                         
            // The labels show axis values and sit on the axis, and TickOnLabelsOnly limits the
            // major ticks to positions that carry a label.
            _TeeChart.Axis.Left.Labels.OnAxis          = true;                                                                      
            _TeeChart.Axis.Left.Labels.Style           = TeeChart.EAxisLabelStyle.talValue;                                    
            _TeeChart.Axis.Left.Labels.Visible         = true;                                                                      
            // The axis stays on its normal side and is not inverted, so larger values are drawn
            // higher on the screen.
            _TeeChart.Axis.Left.Otherside              = false;                                                                     
            _TeeChart.Axis.Left.TickOnLabelsOnly       = true;                                                                      
            _TeeChart.Axis.Left.Inverted               = false;                                                                     
            _TeeChart.Axis.Left.Visible                = true;                                                                      
                
            // The bottom axis setup mirrors the left axis line for line. It uses the same solid
            // grid, dotted minor grid, four minor ticks and tick lengths of 4 and 2.
            _TeeChart.Axis.Bottom.GridPen.EndStyle         = TeeChart.EPenEndStyle.esSquare;                         
            _TeeChart.Axis.Bottom.GridPen.Style            = TeeChart.EChartPenStyle.psSolid;                   
            _TeeChart.Axis.Bottom.GridPen.Visible          = true;                                                        
            _TeeChart.Axis.Bottom.GridPen.Width            = 1;                                                           
             
            _TeeChart.Axis.Bottom.MinorGrid.EndStyle       = TeeChart.EPenEndStyle.esSquare;                         
            _TeeChart.Axis.Bottom.MinorGrid.Style          = TeeChart.EChartPenStyle.psSmallDots;                        
            _TeeChart.Axis.Bottom.MinorGrid.Visible        = true;                                                        
            _TeeChart.Axis.Bottom.MinorGrid.Width          = 1;                                                           
             
            _TeeChart.Axis.Bottom.MinorTickCount           = 4;                                                               
            _TeeChart.Axis.Bottom.Ticks.EndStyle           = TeeChart.EPenEndStyle.esSquare;                         
            _TeeChart.Axis.Bottom.Ticks.Style              = TeeChart.EChartPenStyle.psSolid;                   
            _TeeChart.Axis.Bottom.Ticks.Visible            = true;                                                        
            _TeeChart.Axis.Bottom.Ticks.Width              = 1;                                                           
            _TeeChart.Axis.Bottom.TickLength               = 4;                                                           
           
            _TeeChart.Axis.Bottom.MinorTicks.EndStyle      = TeeChart.EPenEndStyle.esSquare;                         
            _TeeChart.Axis.Bottom.MinorTicks.Style         = TeeChart.EChartPenStyle.psSolid;                   
            _TeeChart.Axis.Bottom.MinorTicks.Visible       = true;                                                        
            _TeeChart.Axis.Bottom.MinorTicks.Width         = 1;                                                           
            _TeeChart.Axis.Bottom.MinorTickLength          = 2;                                                           
              
            _TeeChart.Axis.Bottom.AxisPen.EndStyle         = TeeChart.EPenEndStyle.esSquare;                         
            _TeeChart.Axis.Bottom.AxisPen.Style            = TeeChart.EChartPenStyle.psSolid;                   
            _TeeChart.Axis.Bottom.AxisPen.Visible          = true;                                                          
            _TeeChart.Axis.Bottom.AxisPen.Width            = 1;                                                             
            // As on the left axis, all three automatic switches are turned off before the fixed
            // range is applied, so the data cannot rescale it.
            _TeeChart.Axis.Bottom.Automatic                = false;                                                             
            _TeeChart.Axis.Bottom.AutomaticMaximum         = false;                                                             
            _TeeChart.Axis.Bottom.AutomaticMinimum         = false;                                                             
            // The same ten intervals of 8000 as the left axis give labels from -40000 through
            // 40000, so horizontal and vertical values are read off identical scales.
            _TeeChart.Axis.Bottom.SetMinMax(-40000d, 40000d);                                                                   
            _TeeChart.Axis.Bottom.Increment                = 8000d;                                                             
               
            _TeeChart.Axis.Bottom.Title.Caption            = string.Empty;                                                             
            _TeeChart.Axis.Bottom.Title.Visible            = false;                                                                    
            _TeeChart.Axis.Bottom.TitleSize                = 0;                                 
            _TeeChart.Axis.Bottom.Labels.Angle             = 0;                                                                        
            _TeeChart.Axis.Bottom.Labels.Align             = TeeChart.EAxisLabelAlign.alDefault;                                        
            _TeeChart.Axis.Bottom.Labels.OnAxis            = true;                                                                     
            _TeeChart.Axis.Bottom.Labels.Style             = TeeChart.EAxisLabelStyle.talValue;                                   
            _TeeChart.Axis.Bottom.Labels.Visible           = true;                                                                     
            _TeeChart.Axis.Bottom.Otherside                = false;                                                                    
            _TeeChart.Axis.Bottom.TickOnLabelsOnly         = true;                                                                     
            _TeeChart.Axis.Bottom.Inverted                 = false;                                                                    
            _TeeChart.Axis.Bottom.Visible                  = true;                                                                     
              
            // The header text is cleared but the header stays visible and centered. The
            // parameterless overload adds the chart type name after this method returns, and
            // reversing that order would erase the name.
            _TeeChart.Header.Text.Clear();                                                          
            _TeeChart.Header.Alignment           = TeeChart.ETitleAlignment.taCenter;                     
            _TeeChart.Header.Visible             = true;                                                        

            // The sub-header, footer and sub-footer are cleared and hidden, which leaves the
            // header as the only title area on this chart.
            _TeeChart.SubHeader.Text.Clear();                                                            
            _TeeChart.SubHeader.Visible          = false;                                                           

            _TeeChart.Footer.Text.Clear();                                                          
            _TeeChart.Footer.Visible             = false;                                                           

            _TeeChart.SubFooter.Text.Clear();                                                          
            _TeeChart.SubFooter.Visible          = false;                                                           

            // Dragging with the right mouse button scrolls both axes. Zoom is off, so mouse drags
            // cannot stretch or shrink the fixed ranges set above and can only shift them.
            _TeeChart.Scroll.Enable      = TeeChart.EChartScroll.pmBoth;                                           
            _TeeChart.Scroll.MouseButton = TeeChart.EMouseButton.mbRight;                                       
            _TeeChart.Zoom.Enable         = false;                                                        

            // Points beyond the axis limits are clipped to the plot area. The ranges are fixed, so
            // the axes are not rescaled to bring such points into view.
            _TeeChart.ClipPoints          = true;                                              

            // The chart's own timer is disabled, with a zero interval.
            _TeeChart.TimerInterval       = 0;                                                 
            _TeeChart.TimerEnabled        = false;                                             
        }

        /// <summary>
        /// Appends one series of the given class to the chart and styles it. Only scLine, scPoint
        /// and scShape have a branch, and any other class adds nothing. _Property is read only in
        /// the shape branch; the line and point calls pass null. Each setting addresses
        /// Series(SeriesCount - 1), the series just appended. Nothing else may add a series to the
        /// same chart between the AddSeries call and the end of the branch, or the settings would
        /// land on the wrong series.
        /// </summary>
        private void Add_Series_to_Constellation_TeeChart(AxTeeChart.AxTChart _TeeChart, TeeChart.ESeriesClass _seriesClass, object _Property)                                                              
        {
            if (_seriesClass == TeeChart.ESeriesClass.scLine)
            {
                // AddSeries puts the new line series last, which is why every following line
                // reaches it through SeriesCount - 1.
                _TeeChart.AddSeries(TeeChart.ESeriesClass.scLine);                                                                                                                          
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.ClickableLine              = true;                                                            
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.Dark3D                     = false;                                                         
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Style              = TeeChart.EChartPenStyle.psSolid;                                           
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.EndStyle           = TeeChart.EPenEndStyle.esFlat;                                         
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Visible            = true;                                                          
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Width              = 1;                                                             
                // The series is shown straight away, though it holds no points yet. It is drawn
                // against the bottom and left axes and kept out of the legend.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Active                            = true;                                                          
                // TeeChart takes OLE colors laid out as 0x00BBGGRR, so 0x0000FFFF has red FF,
                // green FF and blue 00, matching the color named beside it.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Color                             = 0x0000FFFF; // YELLOW;                                         
                _TeeChart.Series(_TeeChart.SeriesCount - 1).HorizontalAxis                    = TeeChart.EHorizontalAxis.aBottomAxis;                              
                // When this is the chart's first series, as in the parameterless initializer, the
                // line sits at index 0 and also carries this fixed name.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Name                              = "ConstellationSeries";            
                _TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend                      = false;                                                         
                _TeeChart.Series(_TeeChart.SeriesCount - 1).VerticalAxis                      = TeeChart.EVerticalAxis.aLeftAxis;                                  
            }
            else if (_seriesClass == TeeChart.ESeriesClass.scPoint)    
            {
                // The point series draws 3 by 3 circles in the configured constellation color, on
                // the same two axes as the line series.
                _TeeChart.AddSeries(TeeChart.ESeriesClass.scPoint);                                  
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asPoint.Dark3D                    = false;                 
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asPoint.Pointer.Style             = TeeChart.EPointerStyle.psCircle;       
                // With the pointer pen hidden, each point is a filled dot in the series color with
                // no border line.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asPoint.Pointer.Pen.Visible       = false;                 
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asPoint.Pointer.HorizontalSize    = 3;                     
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asPoint.Pointer.VerticalSize      = 3;                     
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Active                            = true;                  
                // Unlike the literal colors in the other branches, the point color comes from
                // Constant.ConstellationChartSeriesColor, so it is set in one shared place.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Color                             = Constant.ConstellationChartSeriesColor;                 
                _TeeChart.Series(_TeeChart.SeriesCount - 1).HorizontalAxis                    = TeeChart.EHorizontalAxis.aBottomAxis;  
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Name                              = "ConstellationPoints";
                _TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend                      = false;                 
                _TeeChart.Series(_TeeChart.SeriesCount - 1).VerticalAxis                      = TeeChart.EVerticalAxis.aLeftAxis;      
                // Marks are the small labels attached to points. They are turned on below as
                // rounded, gradient-filled boxes with a 2-wide arrow 30 long. Style smsLabel makes
                // each mark show the point's label text, and the chart's OnGetSeriesMark event,
                // subscribed in the parameterless initializer, is the hook where that text can be
                // changed.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Angle                       = 0;                                                                                                                      
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.EndStyle              = TeeChart.EPenEndStyle.esSquare;                                                                                          
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Style                 = TeeChart.EChartPenStyle.psSolid;                                                                                        
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Visible               = true;                                                                                                                   
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Width                 = 2;                                                                                                                      
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ArrowLength                 = 30;                                                                                                                     
                // Clip keeps marks inside the plot area, in line with ClipPoints on the chart.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Clip                        = true;                                                                                                                   
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.EndStyle              = TeeChart.EPenEndStyle.esSquare;                                                                                          
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Style                 = TeeChart.EChartPenStyle.psSolid;                                                                                        
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Visible               = false;                                                                                                                  
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Width                 = 1;                                                                                                                      
                // The font shadow sizes are 0, so the shadow color set further down has no visible
                // effect on the mark text while these sizes stay 0.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.InterCharSize          = 0;                                                                                                                      
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.HorizSize       = 0;                                                                                                                      
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.VertSize        = 0;                                                                                                                      
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Strikethrough          = false;                                                                                                                  
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Underline              = false;                                                                                                                  
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.Direction          = TeeChart.EGradientDirection.gdLeftRight;                                                                                
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.Visible            = true;                                                                                                                   
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Multiline                   = false;                                                                                                                  
                // The mark box casts a 1-wide shadow. Transparency 10 makes the box slightly
                // see-through, while Transparent false keeps the box itself drawn.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShadowSize                  = 1;                                                                                                                      
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShapeStyle                  = TeeChart.EChartObjectShapeStyle.fosRoundRectangle;                                                                             
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Style                       = TeeChart.EMarkStyle.smsLabel;                                                                                           
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Transparency                = 10;                                                                                                                     
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Transparent                 = false;                                                                                                                  
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Visible                     = true;                                                                                                                   
                // The mark colors use the same 0x00BBGGRR layout as the series colors. The box
                // gradient runs left to right from StartColor through MidColor to EndColor,
                // following the Gradient.Direction set above.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Color                 = 0x0080FF80;                                                                                                             
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.BackColor                   = 0x00FFFFFF;                                                                                                             
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Color                       = 0x00FFFFFF;                                                                                                             
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Color                  = 0x00000000;                                                                                                             
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.Color           = 0x00C0C0C0;                                                                                                               
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Color                 = 0x00FFFFFF;                                                                                                               
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.StartColor         = 0x00FFFFFF;                                                                                                               
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.MidColor           = 0x0080FF80;                                                                                                               
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.EndColor           = 0x00FFFF80;                                                                                                               
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShadowColor                 = 0x00C0C0C0;                                                                                                               
            }
            else if (_seriesClass == TeeChart.ESeriesClass.scShape)
            {
                // The shape series is added inactive, receives its common settings and style, and
                // is switched on only at the end of this branch. Per-point coloring and marks are
                // off, and it uses the same bottom and left axes as the other series.
                _TeeChart.AddSeries(TeeChart.ESeriesClass.scShape);                                                                                                              
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Active            = false;                                                                     
                _TeeChart.Series(_TeeChart.SeriesCount - 1).ColorEachPoint    = false;                                                                     
                _TeeChart.Series(_TeeChart.SeriesCount - 1).HorizontalAxis    = TeeChart.EHorizontalAxis.aBottomAxis;                                                  
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Visible     = false;                                                                     
                _TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend      = false;                                                                     
                _TeeChart.Series(_TeeChart.SeriesCount - 1).VerticalAxis      = TeeChart.EVerticalAxis.aLeftAxis;                                                      

                // Unboxes _Property as a shape style. A null argument throws here, so this branch
                // always needs a boxed shape-style value. Only the rectangle style gets the
                // detailed styling and the name; any other style leaves a shape series with just
                // the common settings above.
                if ((TeeChart.EShapeStyle)_Property == TeeChart.EShapeStyle.chasRectangle) 
                {
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Alignment             = TeeChart.ETextAlignment.taLeftJustify;                 
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Color             = 0x0000FFFF;                                            
                    // The outline pen is given a yellow color and a width of 1 but is hidden, so
                    // setting Visible alone later would show that outline.
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Visible           = false;                                                 
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Pen.Width             = 1;                                                     
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Style                 = TeeChart.EShapeStyle.chasRectangle;                      
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.Transparent           = true;                                                  
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.VertAlign             = TeeChart.ETeeVertAlign.vtaCenter;                      
                    // XYStyle xysAxis places the rectangle by axis values, so its corners are
                    // given in the same -40000 to 40000 units as the constellation points and it
                    // moves with the axes when the chart scrolls.
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).asShape.XYStyle               = TeeChart.EShapeXYStyle.xysAxis;                        
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).Color                         = 0x009768ED;
                    // The fixed name sets this series apart from the line and point series, which
                    // carry names of their own.
                    _TeeChart.Series(_TeeChart.SeriesCount - 1).Name                          = "MarkerOfConstellation";
                }
        
                // Reactivation runs after the style check, so the shape series is active on return
                // whichever style was passed.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Active                        = true;                                                          
            }   
        }          

        /// <summary>
        /// Adds the display-area series to the chart. The single call adds one rectangle shape
        /// series, which comes third on the constellation chart, after the line and point series.
        /// </summary>
        private void Add_Display_Areas_Series_to_Constellation_TeeChart(AxTeeChart.AxTChart _TeeChart)
        {
            // The rectangle style is boxed when passed as the object argument, which gives the
            // shape branch the shape-style value it unboxes.
            Add_Series_to_Constellation_TeeChart(_TeeChart, TeeChart.ESeriesClass.scShape,  TeeChart.EShapeStyle.chasRectangle);     // Normal.
        }           
        
        /// <summary>
        /// Sets up the form's constellation chart from start to finish. The order matters here: the
        /// shared initializer clears the header, so the header text comes after it. The series are
        /// added last, so on a chart with no series yet they land at indices 0, 1 and 2 for the
        /// line, the points and the marker rectangle.
        /// </summary>
        private void Constellation_TeeChart_Initialize()                                              
        {
            Constellation_TeeChart_Initialize(tchConstellation);  

            // The chart name is the text of the Constellation member of
            // DigitalDemodulationChartType, the same text written into the header below.
            tchConstellation.Name            = Constant.DigitalDemodulationChartType.Constellation.ToString(); 
            // The handlers for mark text, mouse-down and scroll are attached with +=, which adds
            // rather than replaces, so a second run of this method would attach each handler a
            // second time.
            tchConstellation.OnGetSeriesMark += tchConstellation_OnGetSeriesMark; 
            tchConstellation.OnMouseDown     += tchConstellation_OnMouseDown;
            tchConstellation.OnScroll        += tchConstellation_OnScroll;
            // A control can belong to only one parent, so adding the chart to the panel at index 1
            // takes it out of the form's collection, where the shared initializer put it. The
            // panel is its final parent.
            pnlDiagramDisplay[1].Controls.Add(tchConstellation);  

            // This header text is written after the shared initializer has cleared the header, so
            // it stays.
            tchConstellation.Header.Text.Add(Constant.DigitalDemodulationChartType.Constellation.ToString());  
            // The line series goes first with a null property, since only the shape branch reads
            // that argument.
            Add_Series_to_Constellation_TeeChart(tchConstellation, TeeChart.ESeriesClass.scLine,  null);      // Line for I-Q
            Add_Series_to_Constellation_TeeChart(tchConstellation, TeeChart.ESeriesClass.scPoint, null);      // Constellation Points.                                                           
            Add_Display_Areas_Series_to_Constellation_TeeChart(tchConstellation);
        }            
        #endregion
        
        #region [F] Analog_Demodulation_TeeChart_Initialize()                 
        /// <summary>
        /// Applies the analog demodulation chart's fixed look to the given chart and adds the chart
        /// to the form. It follows the constellation initializer except for the axis ranges, the
        /// left axis title styling, the bottom label style, a visible footer and vertical-only
        /// scrolling. It adds no series and clears all title text, so any series, header or footer
        /// text must be written after it.
        /// </summary>
        private void Analog_Demodulation_TeeChart_Initialize(AxTeeChart.AxTChart _TeeChart)                 
        {
            Controls.Add(_TeeChart);

            // The flat 2D aspect, hidden frame, plain back wall, panel margins and axes-first
            // drawing are the same as on the constellation chart.
            _TeeChart.Aspect.View3D = false;                                                            
            _TeeChart.Aspect.Chart3DPercent = 100;                                                      
                  
            _TeeChart.Frame.EndStyle = TeeChart.EPenEndStyle.esSquare;                                   
            _TeeChart.Frame.Style = TeeChart.EChartPenStyle.psSolid;                                    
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

            // The left axis pens, grids and ticks match the constellation chart: a solid grid, a
            // dotted minor grid, four minor ticks per interval and tick lengths of 4 and 2.
            _TeeChart.Axis.Left.GridPen.EndStyle        = TeeChart.EPenEndStyle.esSquare;               
            _TeeChart.Axis.Left.GridPen.Style           = TeeChart.EChartPenStyle.psSolid;             
            _TeeChart.Axis.Left.GridPen.Visible         = true;                                                 
            _TeeChart.Axis.Left.GridPen.Width           = 1;                                                    
                                                        
            _TeeChart.Axis.Left.MinorGrid.EndStyle      = TeeChart.EPenEndStyle.esSquare;               
            _TeeChart.Axis.Left.MinorGrid.Style         = TeeChart.EChartPenStyle.psSmallDots;               
            _TeeChart.Axis.Left.MinorGrid.Visible       = true;                                                 
            _TeeChart.Axis.Left.MinorGrid.Width         = 1;                                                    
                                                        
            // With the 4000 increment below, four minor ticks give five sub-steps of 4000 / 5 =
            // 800 units each.
            _TeeChart.Axis.Left.MinorTickCount          = 4;                                                    
            _TeeChart.Axis.Left.Ticks.EndStyle          = TeeChart.EPenEndStyle.esSquare;               
            _TeeChart.Axis.Left.Ticks.Style             = TeeChart.EChartPenStyle.psSolid;             
            _TeeChart.Axis.Left.Ticks.Visible           = true;                                                 
            _TeeChart.Axis.Left.Ticks.Width             = 1;                                                    
            _TeeChart.Axis.Left.TickLength              = 4;                                                    
                                                        
            _TeeChart.Axis.Left.MinorTicks.EndStyle     = TeeChart.EPenEndStyle.esSquare;               
            _TeeChart.Axis.Left.MinorTicks.Style        = TeeChart.EChartPenStyle.psSolid;             
            _TeeChart.Axis.Left.MinorTicks.Visible      = true;                                                
            _TeeChart.Axis.Left.MinorTicks.Width        = 1;                                                   
            _TeeChart.Axis.Left.MinorTickLength         = 2;                                                   
                                                        
            _TeeChart.Axis.Left.AxisPen.EndStyle        = TeeChart.EPenEndStyle.esSquare;               
            _TeeChart.Axis.Left.AxisPen.Style           = TeeChart.EChartPenStyle.psSolid;             
            _TeeChart.Axis.Left.AxisPen.Visible         = true;                                                    
            _TeeChart.Axis.Left.AxisPen.Width           = 1;                                                       
            // Automatic scaling is off on all three switches, so incoming samples cannot rescale
            // the vertical axis away from the fixed range.
            _TeeChart.Axis.Left.Automatic               = false;                                                      
            _TeeChart.Axis.Left.AutomaticMaximum        = false;                                                      
            _TeeChart.Axis.Left.AutomaticMinimum        = false;                                                      
            // The range -20000 to 20000 is half the constellation range. The 4000 increment gives
            // 40000 / 4000 = 10 intervals, labelled -20000, -16000, ..., 0, ..., 16000, 20000.
            _TeeChart.Axis.Left.SetMinMax(-20000.0d, 20000.0d);                                                        
            _TeeChart.Axis.Left.Increment               = 4000.0d;                                                    
                                                        
            // Unlike on the constellation chart, the left title is visible and styled with an
            // italic colored font. Its caption is empty, so it shows no text until a caption is
            // assigned, and the font styling is already in place for it.
            _TeeChart.Axis.Left.Title.Caption           = string.Empty;                                                      
            _TeeChart.Axis.Left.Title.Visible           = true;                                                              
            _TeeChart.Axis.Left.Title.Font.Italic       = true;                                                              
            _TeeChart.Axis.Left.Title.Font.Color        = 0x00FF8000;                                                        
            _TeeChart.Axis.Left.TitleSize               = 0;                                                                 
            _TeeChart.Axis.Left.Labels.Angle            = 0;                                                                 
            _TeeChart.Axis.Left.Labels.Align            = TeeChart.EAxisLabelAlign.alDefault;                                 
            _TeeChart.Axis.Left.Labels.OnAxis           = true;                                                              
            _TeeChart.Axis.Left.Labels.Style            = TeeChart.EAxisLabelStyle.talValue;                            
            _TeeChart.Axis.Left.Labels.Visible          = true;                                                              
            _TeeChart.Axis.Left.Otherside               = false;                                                             
            _TeeChart.Axis.Left.TickOnLabelsOnly        = true;                                                              
            _TeeChart.Axis.Left.Inverted                = false;                                                             
            _TeeChart.Axis.Left.Visible                 = true;                                                              
                  
            // The bottom axis pens, grids and ticks repeat the left axis settings.
            _TeeChart.Axis.Bottom.GridPen.EndStyle      = TeeChart.EPenEndStyle.esSquare;               
            _TeeChart.Axis.Bottom.GridPen.Style         = TeeChart.EChartPenStyle.psSolid;             
            _TeeChart.Axis.Bottom.GridPen.Visible       = true;                                                     
            _TeeChart.Axis.Bottom.GridPen.Width         = 1;                                                        
                
            _TeeChart.Axis.Bottom.MinorGrid.EndStyle    = TeeChart.EPenEndStyle.esSquare;               
            _TeeChart.Axis.Bottom.MinorGrid.Style       = TeeChart.EChartPenStyle.psSmallDots;               
            _TeeChart.Axis.Bottom.MinorGrid.Visible     = true;                                                     
            _TeeChart.Axis.Bottom.MinorGrid.Width       = 1;                                                        
                
            // Four minor ticks per 100-unit interval give sub-steps of 100 / 5 = 20 units.
            _TeeChart.Axis.Bottom.MinorTickCount        = 4;                                                        
            _TeeChart.Axis.Bottom.Ticks.EndStyle        = TeeChart.EPenEndStyle.esSquare;               
            _TeeChart.Axis.Bottom.Ticks.Style           = TeeChart.EChartPenStyle.psSolid;             
            _TeeChart.Axis.Bottom.Ticks.Visible         = true;                                                     
            _TeeChart.Axis.Bottom.Ticks.Width           = 1;                                                        
            _TeeChart.Axis.Bottom.TickLength            = 4;                                                        
                 
            _TeeChart.Axis.Bottom.MinorTicks.EndStyle   = TeeChart.EPenEndStyle.esSquare;               
            _TeeChart.Axis.Bottom.MinorTicks.Style      = TeeChart.EChartPenStyle.psSolid;             
            _TeeChart.Axis.Bottom.MinorTicks.Visible    = true;                                                     
            _TeeChart.Axis.Bottom.MinorTicks.Width      = 1;                                                        
            _TeeChart.Axis.Bottom.MinorTickLength       = 2;                                                        
                
            _TeeChart.Axis.Bottom.AxisPen.EndStyle      = TeeChart.EPenEndStyle.esSquare;               
            _TeeChart.Axis.Bottom.AxisPen.Style         = TeeChart.EChartPenStyle.psSolid;             
            _TeeChart.Axis.Bottom.AxisPen.Visible       = true;                                                      
            _TeeChart.Axis.Bottom.AxisPen.Width         = 1;                                                         
            // All three automatic switches are off, so the horizontal span keeps its fixed range
            // whatever data arrives.
            _TeeChart.Axis.Bottom.Automatic             = false;                                                          
            _TeeChart.Axis.Bottom.AutomaticMaximum      = false;                                                          
            _TeeChart.Axis.Bottom.AutomaticMinimum      = false;                                                          
            // The span 0 to 1001 with an increment of 100 gives major steps at 0, 100, ..., 1000,
            // eleven in all, and the range ends one unit past the last step.
            _TeeChart.Axis.Bottom.SetMinMax(0.0d, 1001.0d);                                                             
            _TeeChart.Axis.Bottom.Increment             = 100.0d;                                        
                
            _TeeChart.Axis.Bottom.Title.Caption         = string.Empty;                                                      
            _TeeChart.Axis.Bottom.Title.Visible         = false;                                                             
            _TeeChart.Axis.Bottom.TitleSize             = 0;                                 
            _TeeChart.Axis.Bottom.Labels.Angle          = 0;
            _TeeChart.Axis.Bottom.Labels.Align          = TeeChart.EAxisLabelAlign.alDefault;               
            _TeeChart.Axis.Bottom.Labels.OnAxis         = true;                                                              
            // The bottom labels use the text style, unlike the value style on this chart's left
            // axis and on both constellation axes, so they come from the points' label text rather
            // than the axis values.
            _TeeChart.Axis.Bottom.Labels.Style          = TeeChart.EAxisLabelStyle.talText;        
            _TeeChart.Axis.Bottom.Labels.Visible        = true;                                                              
            _TeeChart.Axis.Bottom.Otherside             = false;                                                             
            _TeeChart.Axis.Bottom.TickOnLabelsOnly      = true;                                                              
            _TeeChart.Axis.Bottom.Inverted              = false;                                                             
            _TeeChart.Axis.Bottom.Visible               = true;                                                              
                  
            // The header text is cleared but the header stays visible and centered, ready for text
            // added after this call.
            _TeeChart.Header.Text.Clear();                                                          
            _TeeChart.Header.Alignment = TeeChart.ETitleAlignment.taCenter;                          
            _TeeChart.Header.Visible = true;                                                        

            _TeeChart.SubHeader.Text.Clear();                                                            
            _TeeChart.SubHeader.Visible = false;                                                    

            // The footer is cleared but left visible, unlike on the constellation chart, so footer
            // text added after this call shows without any further setting.
            _TeeChart.Footer.Text.Clear();                                                          
            _TeeChart.Footer.Visible = true;                                                        

            _TeeChart.SubFooter.Text.Clear();                                                            
            _TeeChart.SubFooter.Visible = false;                                                    

            // Right-button scrolling is vertical only, so the 0 to 1001 horizontal span stays in
            // place while the vertical range can be shifted. Zoom is off, so the range widths
            // cannot change.
            _TeeChart.Scroll.Enable = TeeChart.EChartScroll.pmVertical;                            
            _TeeChart.Scroll.MouseButton = TeeChart.EMouseButton.mbRight;                           
            _TeeChart.Zoom.Enable = false;                                                                  

            // Points outside the fixed ranges are clipped to the plot area, and the chart's own
            // timer is disabled with a zero interval.
            _TeeChart.ClipPoints = true;                                                                    
            _TeeChart.TimerInterval = 0;                                                                    
            _TeeChart.TimerEnabled = false;                                                                 
        }                                                                                                    
        #endregion
    }
}
