/*
 * Part of the main form that builds its runtime controls in code: the demodulation chart and its
 * line series, the arrays of function, system, key, auxiliary and second-function buttons, the
 * knob, the device-status grid and the summary strip. Each button or label array is filled by a
 * loop that creates a control and sets its size mode, margin, name, text and handler. The loop
 * then adds the control to its host panel, so every array must already be allocated with its final
 * length. Tag values set here (an index, a description string, a key code or a logo aspect ratio)
 * are what the shared click and change handlers have to read back. The chart setup is split in
 * two: the chart itself is configured first, then one line series is appended per configured
 * series name.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DORMEVAN
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Puts the given chart back into a fixed 2D layout: no frame, an opaque back wall, small
        /// panel margins and fully manual axes. The left axis spans -20000 to 20000 with a step of
        /// 4000, which gives 11 value labels (-20000, -16000 … 20000). The bottom axis spans 0 to
        /// 1001 with a step of 100 and uses text labels rather than values. Clearing the header and
        /// footer text means callers must add their own captions after this call.
        /// </summary>
        private void Analog_Demodulation_TeeChart_reInitialize(AxTeeChart.AxTChart _TeeChart)
        {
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
            _TeeChart.Axis.Left.GridPen.EndStyle = TeeChart.EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.GridPen.Style = TeeChart.EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.GridPen.Visible = true;
            _TeeChart.Axis.Left.GridPen.Width = 1;
            _TeeChart.Axis.Left.MinorGrid.EndStyle = TeeChart.EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.MinorGrid.Style = TeeChart.EChartPenStyle.psSmallDots;
            _TeeChart.Axis.Left.MinorGrid.Visible = true;
            _TeeChart.Axis.Left.MinorGrid.Width = 1;
            _TeeChart.Axis.Left.MinorTickCount = 4;
            _TeeChart.Axis.Left.Ticks.EndStyle = TeeChart.EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.Ticks.Style = TeeChart.EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.Ticks.Visible = true;
            _TeeChart.Axis.Left.Ticks.Width = 1;
            _TeeChart.Axis.Left.TickLength = 4;
            _TeeChart.Axis.Left.MinorTicks.EndStyle = TeeChart.EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.MinorTicks.Style = TeeChart.EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.MinorTicks.Visible = true;
            _TeeChart.Axis.Left.MinorTicks.Width = 1;
            _TeeChart.Axis.Left.MinorTickLength = 2;
            _TeeChart.Axis.Left.AxisPen.EndStyle = TeeChart.EPenEndStyle.esSquare;
            _TeeChart.Axis.Left.AxisPen.Style = TeeChart.EChartPenStyle.psSolid;
            _TeeChart.Axis.Left.AxisPen.Visible = true;
            _TeeChart.Axis.Left.AxisPen.Width = 1;
            // All three Automatic flags are turned off before SetMinMax so that the chart keeps
            // the fixed range instead of rescaling to the data it is given.
            _TeeChart.Axis.Left.Automatic = false;
            _TeeChart.Axis.Left.AutomaticMaximum = false;
            _TeeChart.Axis.Left.AutomaticMinimum = false;
            _TeeChart.Axis.Left.SetMinMax(-20000, 20000);
            _TeeChart.Axis.Left.Increment = 4000;
            _TeeChart.Axis.Left.Title.Caption = string.Empty;
            _TeeChart.Axis.Left.Title.Visible = false;
            _TeeChart.Axis.Left.TitleSize = 0;
            _TeeChart.Axis.Left.Labels.Angle = 0;
            _TeeChart.Axis.Left.Labels.Align = TeeChart.EAxisLabelAlign.alDefault;
            _TeeChart.Axis.Left.Labels.OnAxis = true;
            _TeeChart.Axis.Left.Labels.Style = TeeChart.EAxisLabelStyle.talValue;
            _TeeChart.Axis.Left.Labels.Visible = true;
            _TeeChart.Axis.Left.Otherside = false;
            // With TickOnLabelsOnly, major ticks are drawn only where a label is drawn, so they
            // follow the 4000 increment set above.
            _TeeChart.Axis.Left.TickOnLabelsOnly = true;
            _TeeChart.Axis.Left.Inverted = false;
            _TeeChart.Axis.Left.Visible = true;
            _TeeChart.Axis.Bottom.GridPen.EndStyle = TeeChart.EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.GridPen.Style = TeeChart.EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.GridPen.Visible = true;
            _TeeChart.Axis.Bottom.GridPen.Width = 1;
            _TeeChart.Axis.Bottom.MinorGrid.EndStyle = TeeChart.EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.MinorGrid.Style = TeeChart.EChartPenStyle.psSmallDots;
            _TeeChart.Axis.Bottom.MinorGrid.Visible = true;
            _TeeChart.Axis.Bottom.MinorGrid.Width = 1;
            _TeeChart.Axis.Bottom.MinorTickCount = 4;
            _TeeChart.Axis.Bottom.Ticks.EndStyle = TeeChart.EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.Ticks.Style = TeeChart.EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.Ticks.Visible = true;
            _TeeChart.Axis.Bottom.Ticks.Width = 1;
            _TeeChart.Axis.Bottom.TickLength = 4;
            _TeeChart.Axis.Bottom.MinorTicks.EndStyle = TeeChart.EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.MinorTicks.Style = TeeChart.EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.MinorTicks.Visible = true;
            _TeeChart.Axis.Bottom.MinorTicks.Width = 1;
            _TeeChart.Axis.Bottom.MinorTickLength = 2;
            _TeeChart.Axis.Bottom.AxisPen.EndStyle = TeeChart.EPenEndStyle.esSquare;
            _TeeChart.Axis.Bottom.AxisPen.Style = TeeChart.EChartPenStyle.psSolid;
            _TeeChart.Axis.Bottom.AxisPen.Visible = true;
            _TeeChart.Axis.Bottom.AxisPen.Width = 1;
            _TeeChart.Axis.Bottom.Automatic = false;
            _TeeChart.Axis.Bottom.AutomaticMaximum = false;
            _TeeChart.Axis.Bottom.AutomaticMinimum = false;
            _TeeChart.Axis.Bottom.SetMinMax(0, 1001);
            _TeeChart.Axis.Bottom.Increment = 100;
            _TeeChart.Axis.Bottom.Title.Caption = string.Empty;
            _TeeChart.Axis.Bottom.Title.Visible = false;
            _TeeChart.Axis.Bottom.TitleSize = 0;
            _TeeChart.Axis.Bottom.Labels.Angle = 0;
            _TeeChart.Axis.Bottom.Labels.Align = TeeChart.EAxisLabelAlign.alDefault;
            _TeeChart.Axis.Bottom.Labels.OnAxis = true;
            // The bottom axis uses talText while the left axis uses talValue, so bottom labels
            // come from point label text, not from the numeric X position.
            _TeeChart.Axis.Bottom.Labels.Style = TeeChart.EAxisLabelStyle.talText;
            _TeeChart.Axis.Bottom.Labels.Visible = true;
            _TeeChart.Axis.Bottom.Otherside = false;
            _TeeChart.Axis.Bottom.TickOnLabelsOnly = true;
            _TeeChart.Axis.Bottom.Inverted = false;
            _TeeChart.Axis.Bottom.Visible = true;

            // Text.Clear leaves the Header and Footer visible but empty. They show only what a
            // later caller adds, as the DemodData caption is added to Header below.
            _TeeChart.Header.Text.Clear();
            _TeeChart.Header.Alignment = TeeChart.ETitleAlignment.taCenter;
            _TeeChart.Header.Visible = true;
            _TeeChart.SubHeader.Text.Clear();
            _TeeChart.SubHeader.Visible = false;
            _TeeChart.Footer.Text.Clear();
            _TeeChart.Footer.Visible = true;
            _TeeChart.SubFooter.Text.Clear();
            _TeeChart.SubFooter.Visible = false;

            // Only vertical scrolling with the right mouse button is allowed, and zoom is off, so
            // the horizontal 0–1001 window cannot be moved by the mouse.
            _TeeChart.Scroll.Enable = TeeChart.EChartScroll.pmVertical;
            _TeeChart.Scroll.MouseButton = TeeChart.EMouseButton.mbRight;
            _TeeChart.Zoom.Enable = false;
            _TeeChart.ClipPoints = true;
            // The chart's own timer is turned off with a zero interval, so any redraw has to be
            // driven from outside the chart.
            _TeeChart.TimerInterval = 0;
            _TeeChart.TimerEnabled = false;
        }

        /// <summary>
        /// Appends one series to the chart and styles it. Only scLine is handled; any other series
        /// class leaves the chart unchanged. The new series is always the last one, so every
        /// property below is reached through index SeriesCount - 1.
        /// </summary>
        private void Add_Series_to_Analog_Demodulation_TeeChart(AxTeeChart.AxTChart _TeeChart, TeeChart.ESeriesClass _seriesClass)
        {
            if (_seriesClass == TeeChart.ESeriesClass.scLine)
            {
                _TeeChart.AddSeries(TeeChart.ESeriesClass.scLine);
                // Right after AddSeries, SeriesCount - 1 is the index of the series just created.
                // For example, on a chart that already held one series, the new series has index
                // 1.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.ClickableLine = true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.Dark3D = false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Style = TeeChart.EChartPenStyle.psSolid;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.EndStyle = TeeChart.EPenEndStyle.esFlat;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Visible = true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).asLine.LinePen.Width = 1;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Active = true;
                // Color and name are taken from the IQ chart arrays at the series' position, so
                // the Nth series added gets entry N-1. Each array must hold at least as many
                // entries as series are added, or the lookup throws IndexOutOfRangeException.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Color = Constant.IQChartSeriesColor[_TeeChart.SeriesCount - 1];
                _TeeChart.Series(_TeeChart.SeriesCount - 1).HorizontalAxis = TeeChart.EHorizontalAxis.aBottomAxis;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Name = Constant.IQChartSeriesName[_TeeChart.SeriesCount - 1];
                // The series is left out of the legend and is bound to the bottom and left axes,
                // so it is drawn against the fixed ranges set in the reinitialize method.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).ShowInLegend = false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).VerticalAxis = TeeChart.EVerticalAxis.aLeftAxis;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Angle = 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.EndStyle = TeeChart.EPenEndStyle.esSquare;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Style = TeeChart.EChartPenStyle.psSolid;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Visible = true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Width = 2;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ArrowLength = 30;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Clip = true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.EndStyle = TeeChart.EPenEndStyle.esSquare;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Style = TeeChart.EChartPenStyle.psSolid;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Visible = false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Width = 1;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.InterCharSize = 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.HorizSize = 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.VertSize = 0;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Strikethrough = false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Underline = false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.Direction = TeeChart.EGradientDirection.gdLeftRight;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.Visible = true;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Multiline = false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShadowSize = 1;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShapeStyle = TeeChart.EChartObjectShapeStyle.fosRoundRectangle;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Style = TeeChart.EMarkStyle.smsLabel;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Transparency = 10;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Transparent = false;
                // Marks are fully styled but hidden. The arrow, frame, gradient and shadow
                // settings take effect only if Marks.Visible is later set to true.
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Visible = false;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Arrow.Color = 0x80FF80u;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.BackColor = 0xFFFFFFu;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Color = 0xFFFFFFu;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Color = 0x000000u;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Font.Shadow.Color = 0xC0C0C0u;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Frame.Color = 0xFFFFFFu;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.StartColor = 0xFFFFFFu;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.MidColor = 0x80FF80u;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.Gradient.EndColor = 0xFFFF80u;
                _TeeChart.Series(_TeeChart.SeriesCount - 1).Marks.ShadowColor = 0xC0C0C0u;
            }
        }

        /// <summary>
        /// Sets up the demodulation data chart: it runs the one-argument Initialize overload on it,
        /// names it after the DemodData enum member, and puts it in the second diagram panel.
        /// </summary>
        private void Analog_Demodulation_TeeChart_Initialize()
        {
            Analog_Demodulation_TeeChart_Initialize(this.tchAnalogDemodulationData);
            // The control's Name and its header caption both use the DemodData enum name. Handlers
            // can therefore find or identify this chart by that string.
            this.tchAnalogDemodulationData.Name = Constant.AnalogDemodulationChartType.DemodData.ToString();
            this.pnlDiagramDisplay[1].Controls.Add(this.tchAnalogDemodulationData);
            this.tchAnalogDemodulationData.Header.Text.Add(Constant.AnalogDemodulationChartType.DemodData.ToString());

            // One line series is added per entry in the first dimension of
            // AnalogDemodulationChartSeriesName. Each series' color and name still come from the
            // IQ chart arrays at the same index, so with two names the series get
            // IQChartSeriesColor[0] and [1].
            for (int i = 0; i < Constant.AnalogDemodulationChartSeriesName.GetLength(0); i++)
            {
                Add_Series_to_Analog_Demodulation_TeeChart(this.tchAnalogDemodulationData, TeeChart.ESeriesClass.scLine);
            }
        }

        /// <summary>
        /// Creates every function button, wires it to the shared btnFunction_Click handler, and
        /// adds it to the function button panel in array order.
        /// </summary>
        private void Function_Buttons_Initialize()
        {
            // The loop runs from the lower bound up to Length, which covers every element only
            // when the array is zero-based, as arrays created in C# are.
            for (int i = this.btnFunction.GetLowerBound(0); i < this.btnFunction.Length; i++)
            {
                this.btnFunction[i] = new Button();
                this.btnFunction[i].AutoSize = false;
                this.btnFunction[i].Click += new System.EventHandler(btnFunction_Click);
                this.btnFunction[i].Enabled = true;
                // Every button in the array gets the same Name, so handlers must tell them apart
                // by Tag.
                this.btnFunction[i].Name = "btnFunction";
                this.btnFunction[i].Margin = new Padding(0);
                // Tag holds the button's array index as a boxed int, and the description array is
                // read at that same index for the caption.
                this.btnFunction[i].Tag = i;
                this.btnFunction[i].Text = CustomizeButtons.AllButtons.FunctionButtonsDescription[i];
                this.btnFunction[i].Visible = true;
                this.pnlFunctionButtons.Controls.Add(this.btnFunction[i]);
            }
        }

        /// <summary>
        /// Creates the system buttons and splits them over two panels: the last two buttons go into
        /// the second panel and all others into the first. Afterwards the third-from-last button
        /// gets a switch caption and is hidden.
        /// </summary>
        private void System_Buttons_Initialize()
        {
            for (int i = this.btnSystem.GetLowerBound(0); i < this.btnSystem.Length; i++)
            {
                this.btnSystem[i] = new Button();
                this.btnSystem[i].AutoSize = false;
                this.btnSystem[i].Click += new System.EventHandler(btnSystem_Click);
                this.btnSystem[i].Enabled = true;
                this.btnSystem[i].Name = "btnSystem";
                this.btnSystem[i].Margin = new Padding(0);
                // Here Tag holds the description string rather than an index. The caption is a
                // copy of it, so the handler can still read the original description after the
                // Text is changed.
                this.btnSystem[i].Tag = CustomizeButtons.AllButtons.SystemButtonsDescription[i];
                this.btnSystem[i].Text = Convert.ToString(this.btnSystem[i].Tag);
                this.btnSystem[i].Visible = true;
                // A button goes to the second panel only if it is at the upper bound or one below
                // it. For example, with 8 buttons, indices 0–5 go to pnlSystemButtons[0] and 6–7
                // to pnlSystemButtons[1].
                if ((i != this.btnSystem.GetUpperBound(0)) && (i != this.btnSystem.GetUpperBound(0) - 1))
                {
                    this.pnlSystemButtons[0].Controls.Add(this.btnSystem[i]);
                }
                else
                {
                    this.pnlSystemButtons[1].Controls.Add(this.btnSystem[i]);
                }
            }

            // The third-from-last button is the last one in the first panel. Its caption is
            // rebuilt from its Tag and the SwitchStatusText entry at index 0, because
            // Convert.ToInt32(false) is 0. This step needs at least three system buttons.
            this.btnSystem[this.btnSystem.Length - 3].Text = CustomizeButtons.AllButtons.Return_Button_Text(Convert.ToString(this.btnSystem[this.btnSystem.Length - 3].Tag), CustomizeButtons.AllButtons.SwitchStatusText[Convert.ToInt32(false)], string.Empty);
            // The button stays in the first panel's Controls collection but is hidden. It takes up
            // no visible space until something makes it Visible again.
            this.btnSystem[this.btnSystem.Length - 3].Visible = false;
        }

        /// <summary>
        /// Creates the key buttons and then the Enter buttons, all in the key panel, with Tags
        /// holding virtual key codes that the click handlers can send on.
        /// </summary>
        private void Key_Buttons_Initialize()
        {
            for (int i = this.btnKey.GetLowerBound(0); i < this.btnKey.Length; i++)
            {
                this.btnKey[i] = new Button();
                this.btnKey[i].AutoSize = false;
                this.btnKey[i].Click += new EventHandler(btnKey_Click);
                this.btnKey[i].Enabled = true;
                this.btnKey[i].Name = "btnKey";
                this.btnKey[i].Margin = new Padding(0);
                // Tag is the virtual key code that Get_Virtual_Key_Code returns for the button's
                // description. The caption shows the description itself.
                this.btnKey[i].Tag = Get_Virtual_Key_Code(CustomizeButtons.AllButtons.KeyButtonsDescription[i]);
                this.btnKey[i].Text = CustomizeButtons.AllButtons.KeyButtonsDescription[i];
                this.btnKey[i].Visible = true;
                this.pnlKeyButtons.Controls.Add(this.btnKey[i]);
            }

            // The Enter buttons are added to pnlKeyButtons after every key button, so they follow
            // the key buttons in the panel's Controls order.
            for (int i = this.btnEnter.GetLowerBound(0); i < this.btnEnter.Length; i++)
            {
                this.btnEnter[i] = new Button();
                this.btnEnter[i].AutoSize = false;
                this.btnEnter[i].Click += new EventHandler(btnEnter_Click);
                this.btnEnter[i].Enabled = true;
                this.btnEnter[i].Name = "btnEnter";
                this.btnEnter[i].Margin = new Padding(0);
                // Every Enter button gets its key code from the last EnterButtonsDescription
                // entry, whatever its own index. The captions still differ per index, but all
                // Enter buttons carry the same Tag.
                this.btnEnter[i].Tag = Get_Virtual_Key_Code(CustomizeButtons.AllButtons.EnterButtonsDescription[CustomizeButtons.AllButtons.EnterButtonsDescription.Length - 1]);
                this.btnEnter[i].Text = CustomizeButtons.AllButtons.EnterButtonsDescription[i];
                this.btnEnter[i].Visible = true;
                this.pnlKeyButtons.Controls.Add(this.btnEnter[i]);
            }
        }

        /// <summary>
        /// Sets up the knob as a whole-number control from 0 to 20 over a full turn, wires its
        /// mouse and value handlers, and adds it to the key panel after the key and Enter buttons.
        /// </summary>
        private void KnobControl_Initialize()
        {
            // With decimal selection off and SelectionDecimals at 0, only whole values are
            // selected, so ValueChanged reports integers in 0–20.
            this.knbControl.AllowDecimalValueSelection = false;
            this.knbControl.Dock = DockStyle.None;
            this.knbControl.Enabled = true;
            this.knbControl.FocusCuesEnabled = true;
            this.knbControl.KnobStyle = DevComponents.Instrumentation.eKnobStyle.Style1;
            this.knbControl.Margin = new Padding(0);
            this.knbControl.MajorTickAmount = 5;
            this.knbControl.MinorTickAmount = 1;
            this.knbControl.MaxValue = 20;
            this.knbControl.MinValue = 0;
            this.knbControl.MouseDown += new MouseEventHandler(knbControl_MouseDown);
            this.knbControl.MouseUp += new MouseEventHandler(knbControl_MouseUp);
            this.knbControl.Padding = new Padding(0);
            this.knbControl.ShowTickLabels = false;
            this.knbControl.SelectionDecimals = 0;
            // The scale starts at 90 degrees and SweepAngle 360 spreads the range over a full
            // circle. The minimum and maximum therefore meet at the same angle.
            this.knbControl.StartAngle = 90;
            this.knbControl.SweepAngle = 360;
            
            this.knbControl.Name = "knbControl";
            this.knbControl.ValueChanged += new EventHandler<DevComponents.Instrumentation.ValueChangedEventArgs>(this.knbControl_ValueChanged);
            this.knbControl.Visible = true;
            this.pnlKeyButtons.Controls.Add(this.knbControl);
        }

        /// <summary>
        /// Fills the device-status panels with four parallel control arrays: description labels,
        /// name labels, status labels and serial-number combo boxes. Each array is split evenly
        /// across pnlDeviceStatus by integer division.
        /// </summary>
        private void Device_Status_Controls_Initialize()
        {
            for (int i = this.lblDeviceStatusDescription.GetLowerBound(0); i < this.lblDeviceStatusDescription.Length; i++)
            {
                this.lblDeviceStatusDescription[i] = new Label();
                this.lblDeviceStatusDescription[i].AutoSize = false;
                this.lblDeviceStatusDescription[i].BorderStyle = BorderStyle.FixedSingle;
                this.lblDeviceStatusDescription[i].Dock = DockStyle.None;
                this.lblDeviceStatusDescription[i].Enabled = true;
                this.lblDeviceStatusDescription[i].Margin = new Padding(0);
                this.lblDeviceStatusDescription[i].Name = "lblDeviceStatusDescription";
                // The description text wraps with i modulo the text count. When each panel gets
                // exactly that many labels, every panel shows the same set of captions in the same
                // order.
                this.lblDeviceStatusDescription[i].Text = Constant.DeviceStatusPanelLabelDescriptionText[i % Constant.DeviceStatusPanelLabelDescriptionText.Length];
                this.lblDeviceStatusDescription[i].TextAlign = ContentAlignment.MiddleCenter;
                this.lblDeviceStatusDescription[i].Visible = true;
                // The panel index is i divided by the number of labels per panel. For example, 6
                // labels over 3 panels gives 2 per panel: i=0,1 go to panel 0, i=2,3 to panel 1,
                // and i=4,5 to panel 2. The array length must be a whole multiple of the panel
                // count and at least as large, or the divisor is zero or the index passes the last
                // panel.
                this.pnlDeviceStatus[i / (lblDeviceStatusDescription.Length / this.pnlDeviceStatus.Length)].Controls.Add(this.lblDeviceStatusDescription[i]);
            }

            for (int i = this.lblDeviceName.GetLowerBound(0); i < this.lblDeviceName.Length; i++)
            {
                this.lblDeviceName[i] = new Label();
                this.lblDeviceName[i].AutoSize = false;
                this.lblDeviceName[i].BorderStyle = BorderStyle.FixedSingle;
                this.lblDeviceName[i].Dock = DockStyle.None;
                this.lblDeviceName[i].Enabled = true;
                this.lblDeviceName[i].Margin = new Padding(0);
                this.lblDeviceName[i].Name = "lblDeviceName";
                // Tag keeps the element's index so the name label can be matched with the status
                // label and combo box at the same index.
                this.lblDeviceName[i].Tag = i;
                this.lblDeviceName[i].Text = Constant.EmptyString;
                this.lblDeviceName[i].TextAlign = ContentAlignment.MiddleCenter;
                this.lblDeviceName[i].Visible = true;
                // Uses the same per-panel split as the description labels, so name label i lands
                // in the same panel as status label i and combo box i when the arrays have equal
                // lengths.
                this.pnlDeviceStatus[i / (this.lblDeviceName.Length / this.pnlDeviceStatus.Length)].Controls.Add(this.lblDeviceName[i]);
            }

            for (int i = this.lblDeviceStatus.GetLowerBound(0); i < this.lblDeviceStatus.Length; i++)
            {
                this.lblDeviceStatus[i] = new Label();
                this.lblDeviceStatus[i].AutoSize = false;
                this.lblDeviceStatus[i].BorderStyle = BorderStyle.FixedSingle;
                this.lblDeviceStatus[i].Dock = DockStyle.None;
                this.lblDeviceStatus[i].Enabled = true;
                this.lblDeviceStatus[i].Margin = new Padding(0);
                this.lblDeviceStatus[i].Name = "lblDeviceStatus";
                this.lblDeviceStatus[i].Tag = i;
                this.lblDeviceStatus[i].Text = Constant.EmptyString;
                this.lblDeviceStatus[i].TextAlign = ContentAlignment.MiddleCenter;
                this.lblDeviceStatus[i].Visible = true;
                this.pnlDeviceStatus[i / (this.lblDeviceStatus.Length / this.pnlDeviceStatus.Length)].Controls.Add(this.lblDeviceStatus[i]);
            }

            for (int i = this.cboDeviceSerialNumber.GetLowerBound(0); i < this.cboDeviceSerialNumber.Length; i++)
            {
                this.cboDeviceSerialNumber[i] = new ComboBox();
                this.cboDeviceSerialNumber[i].AutoSize = false;
                this.cboDeviceSerialNumber[i].Dock = DockStyle.None;
                // DropDownList lets the user only pick existing items, so the serial number comes
                // from the list filled elsewhere and cannot be typed in.
                this.cboDeviceSerialNumber[i].DropDownStyle = ComboBoxStyle.DropDownList;
                this.cboDeviceSerialNumber[i].Enabled = true;
                this.cboDeviceSerialNumber[i].FlatStyle = FlatStyle.Standard;
                this.cboDeviceSerialNumber[i].Margin = new Padding(0);
                this.cboDeviceSerialNumber[i].Name = "cboDeviceSerialNumber";
                this.cboDeviceSerialNumber[i].Tag = i;
                // All combo boxes share one SelectedIndexChanged handler. The handler can tell
                // which device row changed from the boxed index stored in Tag just above.
                this.cboDeviceSerialNumber[i].SelectedIndexChanged += new EventHandler(cboDeviceSerialNumber_SelectedIndexChanged);
                this.cboDeviceSerialNumber[i].Visible = true;
                this.pnlDeviceStatus[i /(this.cboDeviceSerialNumber.Length / this.pnlDeviceStatus.Length)].Controls.Add(this.cboDeviceSerialNumber[i]);
            }
        }

        /// <summary>
        /// Docks the summary label to the right of the summary panel with the last product
        /// description as its text. It then loads the logo, records its aspect ratio and switches
        /// it to stretching.
        /// </summary>
        private void Summary_Display_Controls_Initialize()
        {
            this.lblSummary.AutoSize = false;
            this.lblSummary.BorderStyle = BorderStyle.None;
            this.lblSummary.Dock = DockStyle.Right;
            this.lblSummary.Enabled = true;
            this.lblSummary.Margin = new Padding(0);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Text = SpectrumAnalyzer.Model.ProductDescription[SpectrumAnalyzer.Model.ProductDescription.Length - 1];
            this.lblSummary.TextAlign = ContentAlignment.MiddleCenter;
            this.lblSummary.Visible = true;
            this.pnlSummaryDisplay.Controls.Add(this.lblSummary);

            this.picLogo.Enabled = true;
            // The resource is fetched by name and cast with as, so an object that is not an Image
            // leaves Image null rather than throwing.
            this.picLogo.Image = DORMEVAN.Properties.Resources.ResourceManager.GetObject("Logo") as Image;
            this.picLogo.Name = "picLogo";
            // AutoSize is set first so the picture box takes the image's natural size. That size
            // is what the aspect ratio below is measured from.
            this.picLogo.SizeMode = PictureBoxSizeMode.AutoSize;
            this.picLogo.Visible = false;
            this.pnlSummaryDisplay.Controls.Add(this.picLogo);
            // Refresh runs before the size is read, so the measurement comes after the picture box
            // has been updated with the new image.
            this.picLogo.Refresh();
            this.picLogo.Tag = Convert.ToDouble(this.picLogo.Size.Width) / this.picLogo.Size.Height;
            // Switching to StretchImage only after the ratio is saved means the box can be resized
            // freely later, with Tag kept as the image's true proportions.
            this.picLogo.SizeMode = PictureBoxSizeMode.StretchImage;
        }

        /// <summary>
        /// Creates the auxiliary function buttons and then the horizontal scroll buttons, all in
        /// the auxiliary panel, each group with its own click handler.
        /// </summary>
        private void Auxiliary_Fuction_Buttons_Initialize()
        {
            for (int i = this.btnAuxiliaryFuction.GetLowerBound(0); i < this.btnAuxiliaryFuction.Length; i++)
            {
                this.btnAuxiliaryFuction[i] = new Button();
                this.btnAuxiliaryFuction[i].AutoSize = false;
                this.btnAuxiliaryFuction[i].Click += new System.EventHandler(btnAuxiliaryFuction_Click);
                this.btnAuxiliaryFuction[i].Enabled = true;
                this.btnAuxiliaryFuction[i].Name = "btnAuxiliaryFuction";
                this.btnAuxiliaryFuction[i].Margin = new Padding(0);
                // Tag is the button's index, which is also the index into the spectral-analysis
                // auxiliary descriptions used for the caption.
                this.btnAuxiliaryFuction[i].Tag = i;
                this.btnAuxiliaryFuction[i].Text = CustomizeButtons.AllButtons.SpectralAnalysisAuxiliaryFuctionButtonsDescription[i];
                this.btnAuxiliaryFuction[i].Visible = true;
                this.pnlAuxiliaryFuctionButtons.Controls.Add(this.btnAuxiliaryFuction[i]);
            }


            // The horizontal scroll buttons take their captions from the start of
            // DirectionButtonsDescription (index i). The vertical ones below start at offset 2, so
            // with two buttons each, horizontal uses entries 0–1 and vertical uses 2–3.
            for (int i = this.btnHorizontalScroll.GetLowerBound(0); i < this.btnHorizontalScroll.Length; i++)
            {
                this.btnHorizontalScroll[i] = new Button();
                this.btnHorizontalScroll[i].AutoSize = false;
                // These buttons get no Tag, so btnHorizontalScroll_Click gets only the sender to
                // tell them apart.
                this.btnHorizontalScroll[i].Click += new System.EventHandler(btnHorizontalScroll_Click);
                this.btnHorizontalScroll[i].Enabled = true;
                this.btnHorizontalScroll[i].Name = "btnHorizontalScroll";
                this.btnHorizontalScroll[i].Margin = new Padding(0);
                this.btnHorizontalScroll[i].Text = CustomizeButtons.AllButtons.DirectionButtonsDescription[i];
                this.btnHorizontalScroll[i].Visible = true;
                this.pnlAuxiliaryFuctionButtons.Controls.Add(this.btnHorizontalScroll[i]);
            }
        }

        /// <summary>
        /// Creates the blank second-function buttons and then the vertical scroll buttons, all in
        /// the second-function panel.
        /// </summary>
        private void SecondFunctionButtons_Initialize()
        {
            for (int i = this.btnSecondFunction.GetLowerBound(0); i < this.btnSecondFunction.Length; i++)
            {
                this.btnSecondFunction[i] = new Button();
                this.btnSecondFunction[i].AutoSize = false;
                this.btnSecondFunction[i].Click += new System.EventHandler(btnSecondFunction_Click);
                this.btnSecondFunction[i].Enabled = true;
                this.btnSecondFunction[i].Name = "btnSecondFunction";
                this.btnSecondFunction[i].Margin = new Padding(0);
                // Second-function buttons start with empty captions and no Tag. The only thing
                // they share is the btnSecondFunction_Click handler.
                this.btnSecondFunction[i].Text = string.Empty;
                this.btnSecondFunction[i].Visible = true;
                this.pnlSecondFunctionButtons.Controls.Add(this.btnSecondFunction[i]);
            }


            for (int i = this.btnVerticalScroll.GetLowerBound(0); i < this.btnVerticalScroll.Length; i++)
            {
                this.btnVerticalScroll[i] = new Button();
                this.btnVerticalScroll[i].AutoSize = false;
                this.btnVerticalScroll[i].Click += new System.EventHandler(btnVerticalScroll_Click);
                this.btnVerticalScroll[i].Enabled = true;
                this.btnVerticalScroll[i].Name = "btnVerticalScroll";
                this.btnVerticalScroll[i].Margin = new Padding(0);
                // The offset of 2 skips the direction entries used by the horizontal scroll
                // buttons. DirectionButtonsDescription must have at least two more entries than
                // there are vertical scroll buttons.
                this.btnVerticalScroll[i].Text = CustomizeButtons.AllButtons.DirectionButtonsDescription[i + 2];
                this.btnVerticalScroll[i].Visible = true;
                this.pnlSecondFunctionButtons.Controls.Add(this.btnVerticalScroll[i]);
            }
        }
    }
}
