/*
 * Builds and styles the form's hand-created controls and measures text to work out layout sizes.
 * All_Controls_Initialize runs the per-area setup methods in a fixed sequence. This part of the
 * class sets up the hidden input controls, the corner unit label, the bottom-panel signal labels,
 * the message label and two timers. Set_Controls_Font applies one base size to the charts and
 * control arrays, with a fixed offset for each group. Set_Controls_Color paints panels, buttons,
 * labels, the knob and the charts. The Return_* helpers measure throwaway controls for a font and
 * text, and Return_Right_Panel_Controls_VSpace searches for a step count at which key buttons stop
 * being larger than function buttons.
 */
using System.Drawing;
using System.Windows.Forms;
using AxTeeChart;
using Common;
namespace DORMEVAN
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Sets up the three input controls inside pnlSecondFunctionButtons, all hidden, undocked
        /// and with zero margin; their position and size are not set here, so they share that panel
        /// with the second-function buttons until something places them.
        /// </summary>
        private void Input_Controls_Initialize()
        {
            cboInput.AutoSize = false;
            cboInput.Click += cboInput_Click;
            cboInput.Dock = DockStyle.None;
            // DropDownList lets the user pick only listed items and not type free text into the
            // combo box.
            cboInput.DropDownStyle = ComboBoxStyle.DropDownList;
            cboInput.KeyPress += cboInput_KeyPress;
            cboInput.Enabled = true;
            cboInput.FlatStyle = FlatStyle.Standard;
            cboInput.Margin = new Padding(0);
            cboInput.Name = "cboInput";
            cboInput.SelectedIndexChanged += cboInput_SelectedIndexChanged;
            cboInput.Visible = false;
            pnlSecondFunctionButtons.Controls.Add(cboInput);
            txtInput.Dock = DockStyle.None;
            txtInput.Enabled = true;
            txtInput.KeyPress += txtInput_KeyPress;
            txtInput.KeyDown += txtInput_KeyDown;
            txtInput.Margin = new Padding(0);
            txtInput.Multiline = false;
            txtInput.Name = "txtInput";
            txtInput.ReadOnly = false;
            txtInput.Text = string.Empty;
            txtInput.TextAlign = HorizontalAlignment.Center;
            txtInput.Visible = false;
            pnlSecondFunctionButtons.Controls.Add(txtInput);
            lblInputUnit.AutoSize = false;
            lblInputUnit.BorderStyle = BorderStyle.None;
            lblInputUnit.Dock = DockStyle.None;
            lblInputUnit.Enabled = true;
            lblInputUnit.Margin = new Padding(0);
            lblInputUnit.Name = "lblInputUnit";
            lblInputUnit.Text = string.Empty;
            lblInputUnit.TextAlign = ContentAlignment.MiddleCenter;
            lblInputUnit.Visible = false;
            pnlSecondFunctionButtons.Controls.Add(lblInputUnit);
        }
        private void Corner_Unit_Label_Initialize()
        {
            lblCornerUnit.AutoSize = false;
            lblCornerUnit.BorderStyle = BorderStyle.None;
            lblCornerUnit.Dock = DockStyle.Fill;
            lblCornerUnit.Enabled = true;
            lblCornerUnit.Margin = new Padding(0);
            lblCornerUnit.Name = "lblCornerUnit";
            lblCornerUnit.Text = Constant.EmptyString;
            lblCornerUnit.TextAlign = ContentAlignment.MiddleCenter;
            lblCornerUnit.Visible = true;
            pnlCornerUnit.Controls.Add(lblCornerUnit);
        }
        /// <summary>
        /// Creates a new Label for every slot of both arrays and adds each to pnlBottomDisplay; the
        /// font and color setters index these elements, so this has to run before either of them.
        /// </summary>
        private void Bottom_Panel_Labels_Initialize()
        {
            // The loop runs from the lower bound up to Length, which covers the whole array only
            // because arrays created with new in C# are zero-based.
            int i = lblSignalDescription.GetLowerBound(0);
            for (; i < lblSignalDescription.Length; i++)
            {
                lblSignalDescription[i] = new Label();
                lblSignalDescription[i].AutoSize = false;
                lblSignalDescription[i].BorderStyle = BorderStyle.FixedSingle;
                lblSignalDescription[i].Dock = DockStyle.None;
                lblSignalDescription[i].Enabled = true;
                lblSignalDescription[i].Margin = new Padding(0);
                // Every label in the array gets the same Name, so Name cannot tell them apart; use
                // the array index instead.
                lblSignalDescription[i].Name = "lblSignalDescription";
                // Constant.SignalDescriptionText is read with the same index, so it needs at least
                // as many entries as lblSignalDescription or this throws IndexOutOfRangeException.
                lblSignalDescription[i].Text = Constant.SignalDescriptionText[i];
                lblSignalDescription[i].TextAlign = ContentAlignment.MiddleCenter;
                lblSignalDescription[i].Visible = true;
                pnlBottomDisplay.Controls.Add(lblSignalDescription[i]);
            }
            i = lblSignalContent.GetLowerBound(0);
            for (; i < lblSignalContent.Length; i++)
            {
                lblSignalContent[i] = new Label();
                lblSignalContent[i].AutoSize = false;
                // Content labels get a Fixed3D border while the description labels above use
                // FixedSingle, and the border style also changes the PreferredSize the measuring
                // helpers report.
                lblSignalContent[i].BorderStyle = BorderStyle.Fixed3D;
                lblSignalContent[i].Dock = DockStyle.None;
                lblSignalContent[i].Enabled = true;
                lblSignalContent[i].Margin = new Padding(0);
                lblSignalContent[i].Name = "lblSignalContent";
                lblSignalContent[i].Text = Constant.EmptyString;
                lblSignalContent[i].TextAlign = ContentAlignment.MiddleCenter;
                lblSignalContent[i].Visible = true;
                pnlBottomDisplay.Controls.Add(lblSignalContent[i]);
            }
        }
        /// <summary>
        /// Fills pnlMessageDisplay with a centered label that starts empty.
        /// </summary>
        private void Message_Labels_Initialize()
        {
            lblMessage.AutoSize = true;
            lblMessage.BorderStyle = BorderStyle.FixedSingle;
            lblMessage.Dock = DockStyle.Fill;
            lblMessage.Enabled = true;
            lblMessage.Margin = new Padding(0);
            lblMessage.Name = "lblMessage";
            lblMessage.Text = string.Empty;
            lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            lblMessage.Visible = true;
            pnlMessageDisplay.Controls.Add(lblMessage);
        }
        /// <summary>
        /// Both timers leave this method stopped with their Elapsed handlers attached, because
        /// setting Enabled to true starts a System.Timers.Timer and the Stop that follows halts it;
        /// code elsewhere has to call Start. Elapsed runs on a thread-pool thread unless
        /// SynchronizingObject is set, so handlers that touch controls must marshal to the UI
        /// thread.
        /// </summary>
        private void Timer_Initialize()
        {
            // AutoReset false makes the message timer fire once per Start, 3000 ms later.
            tmrMessageDisplay.AutoReset = false;
            tmrMessageDisplay.Elapsed += tmrMessageDisplay_Elapsed;
            tmrMessageDisplay.Enabled = true;
            tmrMessageDisplay.Interval = 3000d;
            tmrMessageDisplay.Stop();
            // AutoReset true makes this timer fire every 1500 ms until it is stopped.
            tmrAckOvertime.AutoReset = true;
            tmrAckOvertime.Elapsed += tmrAckOvertime_Elapsed;
            tmrAckOvertime.Enabled = true;
            tmrAckOvertime.Interval = 1500d;
            tmrAckOvertime.Stop();
        }
        /// <summary>
        /// Runs each setup step in a fixed sequence: the input controls are added after
        /// SecondFunctionButtons_Initialize, and the chart setups come last. Set_Controls_Font and
        /// Set_Controls_Color are not called here, and they depend on the labels that
        /// Bottom_Panel_Labels_Initialize creates.
        /// </summary>
        private void All_Controls_Initialize()
        {
            MainForm_Initialize();
            Panel_Initialize();
            Function_Buttons_Initialize();
            System_Buttons_Initialize();
            Key_Buttons_Initialize();
            KnobControl_Initialize();
            Device_Status_Controls_Initialize();
            Summary_Display_Controls_Initialize();
            Auxiliary_Fuction_Buttons_Initialize();
            SecondFunctionButtons_Initialize();
            Input_Controls_Initialize();
            Corner_Unit_Label_Initialize();
            Bottom_Panel_Labels_Initialize();
            Message_Labels_Initialize();
            Timer_Initialize();
            SpectralAnalysis_TeeChart_Initialize();
            Waterfall_SpectralAnalysis_TeeChart_Initialize();
            IQ_TeeChart_Initialize();
            EVM_TeeChart_Initialize();
            Eye_TeeChart_Initialize();
            Constellation_TeeChart_Initialize();
            Analog_Demodulation_TeeChart_Initialize();
        }
        /// <summary>
        /// Gives every text part of one chart the default font name. Axis titles get the base size
        /// plus 2 and all other parts get the base size, so a base of 12 gives labels, header and
        /// footers 12 and both axis titles 14. Only the left and bottom axes are changed.
        /// </summary>
        private void Set_TeeChart_Panel_Font(AxTChart _TeeChart, int _FontSize)
        {
            _TeeChart.Axis.Bottom.Labels.Font.Name = Common.Constant.DefaultFontName;
            _TeeChart.Axis.Bottom.Labels.Font.Size = _FontSize;
            _TeeChart.Axis.Bottom.Title.Font.Name = Common.Constant.DefaultFontName;
            _TeeChart.Axis.Bottom.Title.Font.Size = _FontSize + 2;
            _TeeChart.Axis.Left.Labels.Font.Name = Common.Constant.DefaultFontName;
            _TeeChart.Axis.Left.Labels.Font.Size = _FontSize;
            _TeeChart.Axis.Left.Title.Font.Name = Common.Constant.DefaultFontName;
            _TeeChart.Axis.Left.Title.Font.Size = _FontSize + 2;
            _TeeChart.Header.Font.Name = Common.Constant.DefaultFontName;
            _TeeChart.Header.Font.Size = _FontSize;
            _TeeChart.SubHeader.Font.Name = Common.Constant.DefaultFontName;
            _TeeChart.SubHeader.Font.Size = _FontSize;
            _TeeChart.Footer.Font.Name = Common.Constant.DefaultFontName;
            _TeeChart.Footer.Font.Size = _FontSize;
            _TeeChart.SubFooter.Font.Name = Common.Constant.DefaultFontName;
            _TeeChart.SubFooter.Font.Size = _FontSize;
        }
        /// <summary>
        /// Gives the marks of the first SpectralAnalysisNormalSeriesAmount series a size 4 below
        /// the base. It gives the shape text of the next SpectralAnalysisDisplayAreaSeriesAmount
        /// series a size 3 below, so a base of 12 yields 8 and 9. The chart must already hold both
        /// groups of series.
        /// </summary>
        private void Set_Spectral_Analysis_TeeChart_Series_Font(int _FontSize)
        {
            // A do-while runs its body once even when the count constant is zero or less, so
            // series 0 is always touched.
            int i = 0;
            do
            {
                tchSpectralAnalysis.Series(i).Marks.Font.Name = Common.Constant.DefaultFontName;
                tchSpectralAnalysis.Series(i).Marks.Font.Size = _FontSize - 4;
                i++;
            }
            while (i < Constant.SpectralAnalysisNormalSeriesAmount);
            i = 0;
            do
            {
                // The index is offset by the normal-series count, so with 4 normal series the
                // first shape series here is index 4.
                tchSpectralAnalysis.Series(i + Constant.SpectralAnalysisNormalSeriesAmount).asShape.Font.Name = Common.Constant.DefaultFontName;
                tchSpectralAnalysis.Series(i + Constant.SpectralAnalysisNormalSeriesAmount).asShape.Font.Size = _FontSize - 3;
                i++;
            }
            while (i < Constant.SpectralAnalysisDisplayAreaSeriesAmount);
        }
        /// <summary>
        /// Takes a float size. The chart setters receive it truncated to int, so 12.5 gives chart
        /// text 12 while labels and buttons get 12.5. The base must stay above 4, because the Enter
        /// buttons get base minus 4 and System.Drawing.Font throws ArgumentException for a size of
        /// zero or less.
        /// </summary>
        private void Set_Controls_Font(float _FontSize)
        {
            Set_TeeChart_Panel_Font(tchSpectralAnalysis, (int)_FontSize);
            Set_TeeChart_Panel_Font(tchWaterfallSpectralAnalysis, (int)_FontSize);
            Set_TeeChart_Panel_Font(tchIQRawData, (int)_FontSize);
            Set_TeeChart_Panel_Font(tchIQPhaseShift, (int)_FontSize);
            Set_TeeChart_Panel_Font(tchEVM, (int)_FontSize);
            Set_TeeChart_Panel_Font(tchEye, (int)_FontSize);
            Set_TeeChart_Panel_Font(tchConstellation, (int)_FontSize);
            Set_TeeChart_Panel_Font(tchAnalogDemodulationData, (int)_FontSize);
            Set_Spectral_Analysis_TeeChart_Series_Font((int)_FontSize);
            // Series 2 of the EVM and constellation charts carries shape text at base minus 3, the
            // same as the spectral display-area shapes; both charts need at least three series.
            tchEVM.Series(2).asShape.Font.Name = Common.Constant.DefaultFontName;
            tchEVM.Series(2).asShape.Font.Size = (int)_FontSize - 3;
            tchConstellation.Series(2).asShape.Font.Name = Common.Constant.DefaultFontName;
            tchConstellation.Series(2).asShape.Font.Size = (int)_FontSize - 3;
            int i;
            int j;
            // Each loop reads the bound into j once, and every element gets its own new Font
            // instance at the base size.
            for (i = lblDeviceStatusDescription.GetLowerBound(0), j = lblDeviceStatusDescription.Length; i < j; i++)
            {
                lblDeviceStatusDescription[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize, FontStyle.Regular);
            }
            for (i = lblDeviceName.GetLowerBound(0), j = lblDeviceName.Length; i < j; i++)
            {
                lblDeviceName[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize, FontStyle.Regular);
            }
            for (i = lblDeviceStatus.GetLowerBound(0), j = lblDeviceStatus.Length; i < j; i++)
            {
                lblDeviceStatus[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize, FontStyle.Regular);
            }
            for (i = cboDeviceSerialNumber.GetLowerBound(0), j = cboDeviceSerialNumber.Length; i < j; i++)
            {
                cboDeviceSerialNumber[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize, FontStyle.Regular);
            }
            for (i = btnFunction.GetLowerBound(0), j = btnFunction.Length; i < j; i++)
            {
                // Function and system buttons use 2 below the base, so a base of 12 gives 10.
                btnFunction[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize - 2f, FontStyle.Regular);
            }
            for (i = btnSystem.GetLowerBound(0), j = btnSystem.Length; i < j; i++)
            {
                btnSystem[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize - 2f, FontStyle.Regular);
            }
            for (i = btnKey.GetLowerBound(0), j = btnKey.Length; i < j; i++)
            {
                btnKey[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize, FontStyle.Regular);
            }
            // j is Length - 1, so this loop skips the last Enter button, which the next line sets
            // to the full base size instead of base minus 4.
            for (i = btnEnter.GetLowerBound(0), j = btnEnter.Length - 1; i < j; i++)
            {
                btnEnter[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize - 4f, FontStyle.Regular);
            }
            btnEnter[btnEnter.GetUpperBound(0)].Font = new Font(Common.Constant.DefaultFontName, _FontSize, FontStyle.Regular);
            lblSummary.Font = new Font(Common.Constant.DefaultFontName, _FontSize, FontStyle.Bold);
            lblCornerUnit.Font = new Font(Common.Constant.DefaultFontName, _FontSize, FontStyle.Bold);
            for (i = btnAuxiliaryFuction.GetLowerBound(0), j = btnAuxiliaryFuction.Length; i < j; i++)
            {
                btnAuxiliaryFuction[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize, FontStyle.Bold);
            }
            for (i = btnSecondFunction.GetLowerBound(0), j = btnSecondFunction.Length; i < j; i++)
            {
                btnSecondFunction[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize - 3f, FontStyle.Regular);
            }
            // The three input controls share the Font object of second-function button 0, so they
            // show at base minus 3; these lines must follow the loop above or they would pick up
            // the old font.
            txtInput.Font = btnSecondFunction[0].Font;
            lblInputUnit.Font = txtInput.Font;
            cboInput.Font = txtInput.Font;
            for (i = btnHorizontalScroll.GetLowerBound(0), j = btnHorizontalScroll.Length; i < j; i++)
            {
                btnHorizontalScroll[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize, FontStyle.Regular);
            }
            for (i = btnVerticalScroll.GetLowerBound(0), j = btnVerticalScroll.Length; i < j; i++)
            {
                btnVerticalScroll[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize, FontStyle.Regular);
            }
            for (i = lblSignalDescription.GetLowerBound(0), j = lblSignalDescription.Length; i < j; i++)
            {
                lblSignalDescription[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize, FontStyle.Regular);
            }
            for (i = lblSignalContent.GetLowerBound(0), j = lblSignalContent.Length; i < j; i++)
            {
                lblSignalContent[i].Font = new Font(Common.Constant.DefaultFontName, _FontSize, FontStyle.Regular);
            }
            // The message label is the only control set larger than the base, so a base of 12
            // gives 16.
            lblMessage.Font = new Font(Common.Constant.DefaultFontName, _FontSize + 4f, FontStyle.Regular);
        }
        /// <summary>
        /// Applies a fixed color scheme to one chart's walls, to the grid, ticks, labels and title
        /// of the left and bottom axes, and to the header and footer texts. The chart's color
        /// properties take unsigned integer values here, not System.Drawing.Color. The major and
        /// minor grids use different values, and the bottom axis title shares its value with the
        /// subheader rather than with the left axis title.
        /// </summary>
        private void Set_TeeChart_Color(AxTChart _TeeChart)
        {
            _TeeChart.Walls.BackColor = 0u;
            _TeeChart.Axis.Left.GridPen.Color = 8421504u;
            _TeeChart.Axis.Left.MinorGrid.Color = 6316128u;
            _TeeChart.Axis.Left.Ticks.Color = 0u;
            _TeeChart.Axis.Left.MinorTicks.Color = 0u;
            _TeeChart.Axis.Left.Labels.Font.Color = 0u;
            _TeeChart.Axis.Left.Title.Font.Color = 0u;
            _TeeChart.Axis.Bottom.GridPen.Color = 8421504u;
            _TeeChart.Axis.Bottom.MinorGrid.Color = 6316128u;
            _TeeChart.Axis.Bottom.Ticks.Color = 0u;
            _TeeChart.Axis.Bottom.MinorTicks.Color = 0u;
            _TeeChart.Axis.Bottom.Labels.Font.Color = 0u;
            _TeeChart.Axis.Bottom.Title.Font.Color = 16744448u;
            _TeeChart.Header.Font.Color = 204u;
            _TeeChart.SubHeader.Font.Color = 16744448u;
            _TeeChart.Footer.Font.Color = 0u;
            _TeeChart.SubFooter.Font.Color = 0u;
        }
        /// <summary>
        /// Sets colors for the form, panels, buttons, labels, the knob and the charts. Several
        /// steps paint a whole array and then override single elements, so each override must stay
        /// after its loop or the loop would paint over it.
        /// </summary>
        private void Set_Controls_Color()
        {
            BackColor = Color.LightGray;
            pnlFunctionButtons.BackColor = Color.LightGray;
            pnlKeyButtons.BackColor = Color.DimGray;
            pnlDeviceStatus[0].BackColor = Color.LightGray;
            pnlDeviceStatus[1].BackColor = Color.DimGray;
            pnlSystemButtons[0].BackColor = Color.DimGray;
            pnlSystemButtons[1].BackColor = Color.LightGray;
            pnlMainDisplay.BackColor = Color.LightSteelBlue;
            pnlSummaryDisplay.BackColor = Color.Transparent;
            pnlCenterDisplay.BackColor = Color.Transparent;
            pnlCornerUnit.BackColor = Color.LightBlue;
            pnlAuxiliaryFuctionButtons.BackColor = Color.Gray;
            pnlSecondFunctionButtons.BackColor = Color.Gray;
            pnlBottomDisplay.BackColor = Color.DimGray;
            pnlMessageDisplay.BackColor = Color.DimGray;
            int i;
            int j;
            // This loop uses GetLength(0) as its limit while others use Length, or GetUpperBound
            // with <=; for a zero-based one-dimensional array all three forms cover every element.
            for (i = pnlDiagramDisplay.GetLowerBound(0), j = pnlDiagramDisplay.GetLength(0); i < j; i++)
            {
                pnlDiagramDisplay[i].BackColor = Color.LightGray;
            }
            for (i = btnKey.GetLowerBound(0), j = btnKey.GetUpperBound(0); i <= j; i++)
            {
                btnKey[i].BackColor = Color.Silver;
                btnKey[i].ForeColor = Color.Black;
            }
            // Overrides three key buttons counted from the end of btnKey, so with 20 keys the
            // buttons at indices 17, 16 and 14 turn WhiteSmoke while the rest stay Silver; btnKey
            // needs at least six elements.
            btnKey[(btnKey.Length - 3)].BackColor = Color.WhiteSmoke;
            btnKey[(btnKey.Length - 4)].BackColor = Color.WhiteSmoke;
            btnKey[(btnKey.Length - 6)].BackColor = Color.WhiteSmoke;
            for (i = btnEnter.GetLowerBound(0), j = btnEnter.GetUpperBound(0); i <= j; i++)
            {
                btnEnter[i].BackColor = Color.WhiteSmoke;
                btnEnter[i].ForeColor = Color.Black;
            }
            for (i = lblDeviceStatusDescription.GetLowerBound(0), j = lblDeviceStatusDescription.GetUpperBound(0); i <= j; i++)
            {
                lblDeviceStatusDescription[i].BackColor = Color.DarkGray;
                lblDeviceStatusDescription[i].ForeColor = Color.Black;
            }
            for (i = lblDeviceName.GetLowerBound(0), j = lblDeviceName.Length; i < j; i++)
            {
                lblDeviceName[i].BackColor = Color.WhiteSmoke;
                lblDeviceName[i].ForeColor = Color.Black;
            }
            for (i = lblDeviceStatus.GetLowerBound(0), j = lblDeviceStatus.Length; i < j; i++)
            {
                lblDeviceStatus[i].BackColor = Color.WhiteSmoke;
                lblDeviceStatus[i].ForeColor = Color.Black;
            }
            for (i = cboDeviceSerialNumber.GetLowerBound(0), j = cboDeviceSerialNumber.Length; i < j; i++)
            {
                cboDeviceSerialNumber[i].BackColor = Color.WhiteSmoke;
                cboDeviceSerialNumber[i].ForeColor = Color.Black;
            }
            for (i = btnFunction.GetLowerBound(0), j = btnFunction.Length; i < j; i++)
            {
                btnFunction[i].BackColor = Color.WhiteSmoke;
                btnFunction[i].ForeColor = Color.Black;
            }
            for (i = btnSystem.GetLowerBound(0), j = btnSystem.Length; i < j; i++)
            {
                btnSystem[i].BackColor = Color.WhiteSmoke;
                btnSystem[i].ForeColor = Color.Black;
            }
            for (i = lblSignalDescription.GetLowerBound(0), j = lblSignalDescription.Length; i < j; i++)
            {
                lblSignalDescription[i].BackColor = Color.DarkGray;
                lblSignalDescription[i].ForeColor = Color.White;
            }
            for (i = lblSignalContent.GetLowerBound(0), j = lblSignalContent.Length; i < j; i++)
            {
                lblSignalContent[i].BackColor = Color.WhiteSmoke;
                lblSignalContent[i].ForeColor = Color.Black;
            }
            for (i = btnHorizontalScroll.GetLowerBound(0), j = btnHorizontalScroll.GetUpperBound(0); i <= j; i++)
            {
                btnHorizontalScroll[i].BackColor = Color.WhiteSmoke;
                btnHorizontalScroll[i].ForeColor = Color.Black;
            }
            for (i = btnVerticalScroll.GetLowerBound(0), j = btnVerticalScroll.GetUpperBound(0); i <= j; i++)
            {
                btnVerticalScroll[i].BackColor = Color.WhiteSmoke;
                btnVerticalScroll[i].ForeColor = Color.Black;
            }
            for (i = btnAuxiliaryFuction.GetLowerBound(0), j = btnAuxiliaryFuction.Length; i < j; i++)
            {
                btnAuxiliaryFuction[i].BackColor = Color.WhiteSmoke;
                btnAuxiliaryFuction[i].ForeColor = Color.Black;
            }
            // The first five auxiliary buttons replace the WhiteSmoke set just above with their
            // own fixed RGB colors, so btnAuxiliaryFuction needs at least five elements.
            btnAuxiliaryFuction[0].BackColor = Color.FromArgb(255, 194, 45);
            btnAuxiliaryFuction[1].BackColor = Color.FromArgb(41, 157, 82);
            btnAuxiliaryFuction[2].BackColor = Color.FromArgb(255, 125, 129);
            btnAuxiliaryFuction[3].BackColor = Color.FromArgb(255, 146, 0);
            btnAuxiliaryFuction[4].BackColor = Color.FromArgb(125, 146, 200);
            for (i = btnSecondFunction.GetLowerBound(0), j = btnSecondFunction.Length; i < j; i++)
            {
                // Every second-function button starts in UnselectedColor; the input controls below
                // copy the colors of button 0, so they match that state.
                btnSecondFunction[i].BackColor = UnselectedColor;
                btnSecondFunction[i].ForeColor = Color.Black;
            }
            txtInput.BackColor = btnSecondFunction[0].BackColor;
            txtInput.ForeColor = btnSecondFunction[0].ForeColor;
            lblInputUnit.BackColor = txtInput.BackColor;
            lblInputUnit.ForeColor = txtInput.ForeColor;
            cboInput.BackColor = txtInput.BackColor;
            cboInput.ForeColor = txtInput.ForeColor;
            lblMessage.BackColor = Color.Transparent;
            lblMessage.ForeColor = Color.White;
            knbControl.BackColor = Color.Transparent;
            knbControl.ForeColor = Color.Transparent;
            knbControl.KnobColor.KnobFaceColor.Start = Color.Black;
            knbControl.KnobColor.KnobFaceColor.End = Color.WhiteSmoke;
            knbControl.KnobColor.KnobFaceColor.GradientAngle = 30;
            knbControl.KnobColor.KnobIndicatorColor.Start = Color.Gray;
            knbControl.KnobColor.KnobIndicatorColor.End = Color.WhiteSmoke;
            knbControl.KnobColor.KnobIndicatorColor.GradientAngle = 60;
            knbControl.KnobColor.MajorTickColor = Color.White;
            knbControl.KnobColor.MinorTickColor = Color.WhiteSmoke;
            Set_TeeChart_Color(tchEye);
            Set_TeeChart_Color(tchEVM);
            Set_TeeChart_Color(tchIQPhaseShift);
            Set_TeeChart_Color(tchIQRawData);
            Set_TeeChart_Color(tchSpectralAnalysis);
            Set_TeeChart_Color(tchWaterfallSpectralAnalysis);
            Set_TeeChart_Color(tchConstellation);
            Set_TeeChart_Color(tchAnalogDemodulationData);
            // Copies the color of series 0 in each chart into the text of its series 2 shape; this
            // runs after Set_TeeChart_Color, which does not touch series.
            tchEVM.Series(2).asShape.Font.Color = tchEVM.Series(0).Color;
            tchConstellation.Series(2).asShape.Font.Color = tchConstellation.Series(0).Color;
        }
        /// <summary>
        /// Returns the PreferredHeight that a standard DropDownList combo box would have for this
        /// font. The value is read from a temporary combo box that is disposed before returning,
        /// and it depends on the font alone, not on any text.
        /// </summary>
        private int Return_Lable_Better_Height(Font _Font)
        {
            ComboBox aCtrl = new ComboBox();
            aCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
            aCtrl.Font = _Font;
            aCtrl.FlatStyle = FlatStyle.Standard;
            int preferredHeight = aCtrl.PreferredHeight;
            aCtrl.Dispose();
            return preferredHeight;
        }
        /// <summary>
        /// Measures a temporary label with the given border style, font and text and returns its
        /// PreferredSize, which includes the border. The label is never added to a form and is
        /// disposed before returning.
        /// </summary>
        private Size Return_Lable_minSize(BorderStyle _LabelBorderStyle, Font _Font, string _Text)
        {
            Label aCtrl = new Label();
            aCtrl.BorderStyle = _LabelBorderStyle;
            aCtrl.Font = _Font;
            aCtrl.Text = _Text;
            Size aCtrlminSize = aCtrl.PreferredSize;
            aCtrl.Dispose();
            return aCtrlminSize;
        }
        /// <summary>
        /// Does the same measurement with a temporary button, so the size includes the extra space
        /// a default Button adds around its text.
        /// </summary>
        private Size Return_Button_minSize(Font _Font, string _Text)
        {
            Button aCtrl = new Button();
            aCtrl.Font = _Font;
            aCtrl.Text = _Text;
            Size aCtrlminSize = aCtrl.PreferredSize;
            aCtrl.Dispose();
            return aCtrlminSize;
        }
        /// <summary>
        /// Returns the size of the widest description text, measured with the border of
        /// lblDeviceStatusDescription[0], so that label must already exist. The whole Size of the
        /// widest text is kept, so the height comes from that text and not from the tallest one. A
        /// tie keeps the earlier text, and an empty text array gives 0 by 0.
        /// </summary>
        private Size Return_Device_Description_Label_MinSize(Font _Font)
        {
            Size minSize = new Size();
            int i = Constant.DeviceStatusPanelLabelDescriptionText.GetLowerBound(0);
            for (; i < Constant.DeviceStatusPanelLabelDescriptionText.Length; i++)
            {
                Size tgMinSize = Return_Lable_minSize(lblDeviceStatusDescription[0].BorderStyle, _Font, Constant.DeviceStatusPanelLabelDescriptionText[i]);
                if (tgMinSize.Width > minSize.Width)
                {
                    minSize = tgMinSize;
                }
            }
            return minSize;
        }
        /// <summary>
        /// Runs the same widest-text search over model type names, device status strings and the
        /// serial-number test string, so one result fits any of these texts by width. Model names
        /// are measured with the border of lblDeviceName[0] and the rest with the border of
        /// lblDeviceStatus[0].
        /// </summary>
        private Size Return_Device_Content_Label_MinSize(Font _Font)
        {
            Size minSize = new Size();
            Size tgMinSize;
            int i = SpectrumAnalyzer.Model.ModelType.GetLowerBound(0);
            for (; i < SpectrumAnalyzer.Model.ModelType.Length; i++)
            {
                tgMinSize = Return_Lable_minSize(lblDeviceName[0].BorderStyle, _Font, SpectrumAnalyzer.Model.ModelType[i]);
                if (tgMinSize.Width > minSize.Width)
                {
                    minSize = tgMinSize;
                }
            }
            i = SpectrumAnalyzer.Model.DeviceStatus.GetLowerBound(0);
            for (; i < SpectrumAnalyzer.Model.DeviceStatus.Length; i++)
            {
                tgMinSize = Return_Lable_minSize(lblDeviceStatus[0].BorderStyle, _Font, SpectrumAnalyzer.Model.DeviceStatus[i]);
                if (tgMinSize.Width > minSize.Width)
                {
                    minSize = tgMinSize;
                }
            }
            // The serial-number test string is measured as a label with the border of
            // lblDeviceStatus[0], not as a combo box.
            tgMinSize = Return_Lable_minSize(lblDeviceStatus[0].BorderStyle, _Font, Constant.DeviceSerialNumberComboBoxItemsTestString);
            if (tgMinSize.Width > minSize.Width)
            {
                minSize = tgMinSize;
            }
            return minSize;
        }
        /// <summary>
        /// Finds the smallest count i, starting at 1, for which a key button would be no wider than
        /// a function button. FunctionButton_Width reduces to ((D + C) * 2 - 2H - 5K) / 7 with
        /// integer division, so D 80, C 120, H 4 and K 2 give 382 / 7 = 54. The result depends on
        /// ClientRectangle and on cboDeviceSerialNumber[0].Height, so call it only after both have
        /// their final size.
        /// </summary>
        private int Return_Right_Panel_Controls_VSpace(Size _DescriptionLabelminSize, Size _ContentLabelminSize, int _ControlsHSpace, int _KeyButtonHSpace, int _KeyButtonVSpace, double _FunctionButtonAspectRatio)
        {
            int FunctionButton_Width = ((_DescriptionLabelminSize.Width + _ContentLabelminSize.Width) * 2 + _ControlsHSpace * 5 - _ControlsHSpace * 7 - _KeyButtonHSpace * 5) / 7;
            int KeyButtonSize = 0;
            int i = 0;
            int Panel_Height;
            do
            {
                i += 1;
                // Each step takes 8 and then 6 more pixels off the panel height. The
                // function-button term divides by 4 in integers before scaling by the aspect
                // ratio: with client height 800, combo height 21, the sizes above and ratio 0.5,
                // 412 / 4 * 0.5 = 51.5 truncates to 51, times 5 is 255, so Panel_Height is 419 -
                // 14i.
                Panel_Height = ClientRectangle.Height - (cboDeviceSerialNumber[0].Height * 6) - (i * 8) - (int)(((_DescriptionLabelminSize.Width + _ContentLabelminSize.Width) * 2 + _ControlsHSpace * 5 - _ControlsHSpace * 2) / 4 * _FunctionButtonAspectRatio) * 5 - (i * 6);
                // The key size is (Panel_Height - 2i - 4K) / 5, so the example gives (411 - 16i) /
                // 5: 79 at i = 1, 56 at i = 8 and 53 at i = 9, where the loop stops and returns 9.
                KeyButtonSize = (Panel_Height - i * 2 - _KeyButtonVSpace * 4) / 5;
            }
            while (KeyButtonSize > FunctionButton_Width);
            // The loop body runs at least once, so the result is never below 1, and a layout that
            // already fits at the first step returns 1; the key size shrinks with every step, so
            // the loop always ends.
            return i;
        }
    }
}
