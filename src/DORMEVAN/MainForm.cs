using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;

using System.Windows.Forms;
using AxTeeChart;
using System.Runtime.InteropServices;

using System.Threading;

using Common;
using CustomizeButtons;
using Unit;
using DongleParameter;
using DeviceManagement;
using DevComponents.Instrumentation;
using SpectrumAnalyzer.ReferenceLine;
using SpectrumAnalyzer.Marker;

namespace DORMEVAN
{
    //
    // Summary:
    //     Represents a class which is the main form for DORMEVAN part.
    //
    public partial class MainForm : System.Windows.Forms.Form
    {
        private List<DORMEVANDongleInfo> DORMEVANDongle = new List<DORMEVANDongleInfo>();           // storages all the DORMEVAN dongle information
        private DORMEVANDongleInfo curDORMEVANDongle = new DORMEVANDongleInfo();          // storages current using DORMEVAN dongle information
        private bool bFlashSwitch = false;                                 // flash switch
        // the controls used in current form
        private Panel pnlFunctionButtons = new Panel();
        private Panel pnlKeyButtons = new Panel();
        private Panel[] pnlDeviceStatus = new Panel[2];
        private Panel pnlMainDisplay = new Panel();
        private Panel[] pnlSystemButtons = new Panel[2];
        private Panel pnlMessageDisplay = new Panel();
        private Panel pnlSummaryDisplay = new Panel();
        private Panel pnlCenterDisplay = new Panel();
        private Panel pnlAuxiliaryFuctionButtons = new Panel();
        private Panel pnlSecondFunctionButtons = new Panel();
        private Panel pnlCornerUnit = new Panel();
        private Panel[] pnlDiagramDisplay = new Panel[2];
        private Panel pnlBottomDisplay = new Panel();

        #region SpectralAnalysis
        private AxTChart tchSpectralAnalysis = new AxTChart();          // TeeChart
        private AxTChart tchWaterfallSpectralAnalysis = new AxTChart();          // TeeChart
        #endregion
        #region DigitalDemodulation
        private AxTChart tchIQRawData = new AxTChart();  //IQChart
        private AxTChart tchIQPhaseShift = new AxTChart();  //I and Q Phase ShiftChart
        private AxTChart tchEVM = new AxTChart();  //EvMChart
        private AxTChart tchEye = new AxTChart();  //EyeChart
        private AxTChart tchConstellation = new AxTChart();  //ConstellationChart
        #endregion
        #region Analog Demodulation
        private AxTChart tchAnalogDemodulationData = new AxTChart();  //Analog DemodulationChart
        #endregion

        /// <summary>
        /// Button arrays are sized from the description tables in AllButtons, so each button index
        /// matches its description entry.
        /// </summary>
        private Button[] btnFunction = new Button[AllButtons.FunctionButtonsDescription.Length];                                                   // array of button for function key
        private Button[] btnSystem = new Button[AllButtons.SystemButtonsDescription.Length];                                                    // array of button for system key
        private Button[] btnKey = new Button[AllButtons.KeyButtonsDescription.Length];                                                       // array of button for key key
        private Button[] btnEnter = new Button[AllButtons.EnterButtonsDescription.Length];                                                    // array of button for enter key
        private KnobControl knbControl = new KnobControl();             // knob control

        /// <summary>
        /// Four groups of labels, one per device slot, each holding every entry of
        /// DeviceStatusPanelLabelDescriptionText.
        /// </summary>
        private Label[] lblDeviceStatusDescription
            = new Label[Constant.DeviceStatusPanelLabelDescriptionText.Length * 4];// array of label for device status description
        /// <summary>
        /// Four slots here, while pnlDeviceStatus has only two panels.
        /// </summary>
        private Label[] lblDeviceName = new Label[4];       // array of label for device model name
        private Label[] lblDeviceStatus = new Label[4];       // array of label for device status
        private ComboBox[] cboDeviceSerialNumber = new ComboBox[4];     // string of combo box for device Serial Number
        private PictureBox picLogo = new PictureBox();                  // container in which a bitmap from gdi/gdi+ is stored and displayed
        private Label lblSummary = new Label();                         // label for summary display
        private Button[] btnAuxiliaryFuction = new Button[AllButtons.SpectralAnalysisAuxiliaryFuctionButtonsDescription.Length];
        private Button[] btnHorizontalScroll = new Button[2];
        private Button[] btnSecondFunction = new Button[12];
        private Button[] btnVerticalScroll = new Button[2];

        private ComboBox cboInput = new ComboBox();                     // string of combo box for input
        private TextBox txtInput = new TextBox();                       // string to store input content
        private Label lblInputUnit = new Label();                       // label for input unit
        private Label lblCornerUnit = new Label();                      // label for corner unit
        private Label[] lblSignalDescription = new Label[Constant.SignalInfoLabelAmount];

        private Label[] lblSignalContent = new Label[Constant.SignalInfoLabelAmount];

        private Label lblMessage = new Label();                         // label for Message
        // timers
        private System.Timers.Timer tmrMessageDisplay = new System.Timers.Timer();    // timer for Message Display
        private System.Timers.Timer tmrAckOvertime = new System.Timers.Timer();       // timer for USB Ack Overtime
        // private variants
        private float curFontSize = 0;                                      // current font size
        private Color UnselectedColor = Color.LightBlue;                    // the UnselectedColor of button
        private Color SelectedColor = Color.DodgerBlue;                     // the SelectedColor of button
        private bool bInputComboBoxClicked = false;                         // is input combo box clicked
        private bool flgMouseDown = false;                                  // is mouse down flag
        private decimal KnobControlOldValue = new decimal(0);               // knob control old value
        private double UnitOffset = 0;                                      // unit offset when a unit is changed
        private bool bFastScan = false;                                     // is Fast scan
        private bool bSingleScan = false;                                   // is single scan
        private bool bPointsChanged = false;                                // is Points Changed

        private bool bDongleCaptureThreadRunning = false;               // is dongle capture thread running
        private List<USBDongleInfo> USBDongle = new List<USBDongleInfo>();        // storages all the dongle connected
        // DORMEVAN2012
        private bool bDORMEVAN2012ReceivingData = false;                     // is DORMEVAN2012 Receiving data
        /// <summary>
        /// Grows with the longest data array received so far, starting at zero.
        /// </summary>
        private int DataArrayMaxLength = 0;                             // data array maximum length
        private List<UInt64> FrequencyArray = new List<UInt64>();                // frequency array
        private Thread DongleCaptureThread;                             // dongle capture thread
        private Thread DORMEVAN2012ReceivingDataThread;                      // DORMEVAN2012 Receiving Data Thread
        private Thread RecordThread;                                    // record thread
        // rules
        private bool[] SpectralAnalysisNormalSeriesActiveFlag = new Boolean[Constant.SpectralAnalysisNormalSeriesAmount];      // flag to record the series which is fill color, true for active, false for inactive
        private Constant.SpectralAnalysisMode CurrentSpectralAnalysisMode = Constant.SpectralAnalysisMode.Normal;    // current spectral analysis mode

        #region Chart Axis Parameter Array
        /// <summary>
        /// All the axis arrays below get one slot per value of their chart-type enum, and are
        /// indexed by casting that enum to int; adding an enum member grows them with no other
        /// change.
        /// </summary>
        private double[] LeftAxisMaxValueOfDigitalDemodulation
            = new double[Enum.GetValues(typeof(Constant.DigitalDemodulationChartType)).Length];     // maximum value on left axis of a chart for digital demodulation, for reset the value if auto scale function is called.
        private double[] LeftAxisIncrementOfDigitalDemodulation
            = new double[Enum.GetValues(typeof(Constant.DigitalDemodulationChartType)).Length];     // increment on left axis of a chart for digital demodulation, for reset the value if auto scale function is called.
        private double[] LeftAxisGridPenCountOfDigitalDemodulation
            = new double[Enum.GetValues(typeof(Constant.DigitalDemodulationChartType)).Length];     // grid pen count on left axis of a chart for digital demodulation, for cahcel optimization to manual mode.
        private double[] BottomAxisMinValueOfDigitalDemodulation
            = new double[Enum.GetValues(typeof(Constant.DigitalDemodulationChartType)).Length];     // minimum value on bottom axis of a chart for digital demodulation, for cahcel optimization to manual mode.
        private double[] BottomAxisIncrementOfDigitalDemodulation
            = new double[Enum.GetValues(typeof(Constant.DigitalDemodulationChartType)).Length];     // increment on bottom axis of a chart for digital demodulation, for reset the value if auto scale function is called.
        private double[] BottomAxisGridPenCountOfDigitalDemodulation
            = new double[Enum.GetValues(typeof(Constant.DigitalDemodulationChartType)).Length];     // grid pen count on bottom axis of a chart for digital demodulation, for cahcel optimization to manual mode.
        private double[] LeftAxisMaxValueOfSpectralAnalysis
            = new double[Enum.GetValues(typeof(Constant.SpectralAnalysisChartType)).Length];     // maximum value on left axis of a chart for spectral analysis, for reset the value if auto scale function is called.
        private double[] LeftAxisIncrementOfSpectralAnalysis
            = new double[Enum.GetValues(typeof(Constant.SpectralAnalysisChartType)).Length];     // increment on left axis of a chart for spectral analysis, for reset the value if auto scale function is called.        
        private double[] LeftAxisGridPenCountOfSpectralAnalysis
            = new double[Enum.GetValues(typeof(Constant.SpectralAnalysisChartType)).Length];     // grid pen count on left axis of a chart for spectral analysis, for cahcel optimization to manual mode.
        private double[] LeftAxisMaxValueOfAnalogDemodulation
            = new double[Enum.GetValues(typeof(Constant.AnalogDemodulationChartType)).Length];     // maximum value on left axis of a chart for analog demodulation, for reset the value if auto scale function is called.
        private double[] LeftAxisIncrementOfAnalogDemodulation
            = new double[Enum.GetValues(typeof(Constant.AnalogDemodulationChartType)).Length];     // increment on left axis of a chart for analog demodulation, for reset the value if auto scale function is called.        
        private double[] LeftAxisGridPenCountOfAnalogDemodulation
            = new double[Enum.GetValues(typeof(Constant.AnalogDemodulationChartType)).Length];     // grid pen count on left axis of a chart for analog demodulation, for cahcel optimization to manual mode.
        private double[] BottomAxisMinValueOfAnalogDemodulation
            = new double[Enum.GetValues(typeof(Constant.AnalogDemodulationChartType)).Length];     // minimum value on bottom axis of a chart for analog demodulation, for cahcel optimization to manual mode.
        private double[] BottomAxisIncrementOfAnalogDemodulation
            = new double[Enum.GetValues(typeof(Constant.AnalogDemodulationChartType)).Length];     // increment on bottom axis of a chart for analog demodulation, for reset the value if auto scale function is called.        
        private double[] BottomAxisGridPenCountOfAnalogDemodulation
            = new double[Enum.GetValues(typeof(Constant.AnalogDemodulationChartType)).Length];     // grid pen count on bottom axis of a chart for analog demodulation, for cahcel optimization to manual mode.
        #endregion

        #region ReferenceLine
        private ReferenceLineInfo RefLine = new ReferenceLineInfo();                      // reference line information, for operation of reference line
        #endregion

        #region Mark
        private int CurrentMarksIndex = 0;                                                // current mark(s) index, some times, there are some markers moving along with a trace, or tracess
        /// <summary>
        /// Indexed as [series where a marker can live, marker]; both sizes come from MarkFunction,
        /// so adding a marker or a series resizes this table automatically.
        /// </summary>
        private int[,] Peak = new int[MarkFunction.SeriesNameWhereMarkerCanLive.GetLength(0), MarkFunction.MarkerOfSpectrumAnalyzer.Length];   // int value for storaging peak index on a series, a series include three traces, maximum storage, average storage and actual data trace
        private List<Tuple<int, double>> PeakOfCurrent = new List<Tuple<int, double>>();
        private List<Tuple<int, double>> PeakOfAverage = new List<Tuple<int, double>>();
        private List<Tuple<int, double>> PeakOfMax = new List<Tuple<int, double>>();
        private List<Tuple<int, double>> PeakOfRef = new List<Tuple<int, double>>();
        /// <summary>
        /// Fraction used as the peak threshold, referred to here as the 3 dB down point.
        /// </summary>
        private double PeakCoff = 0.3;                                                    // the standard of peak, or 3dB down point
        private bool bAlarmSoundRunning = false;                                          // is alarm sound running
        #endregion

        #region Limit
        private string LimitLineFailInfoString = String.Empty;
        #endregion

        #region Record
        private bool bRecordSwitch = false;                                 // record switch
        private string RecordPath = String.Empty;                                         // record path
        private int RecordSequence = 0;                                                   // the sequence of data to be record or to be play
        private bool bRecordReady = false;                                                // is record ready for dongle
        private int PlaySpeedIndex = 0;                                                   // the index of play speed
        private bool bBackward = false;                                                   // is play backward
        private List<FileInfo> PlayFileList = new List<FileInfo>();                       // storages the data file(s) to be played
        private int PlayFileIndex = 0;                                                    // the current played data file index
        private bool bRecordWhileRunning = false;                                         // record while running
        #endregion

        #region Save and Recall
        private bool bLastSetting = false;                                                // memory last setting
        private SaveConfigInfo SaveOption = new SaveConfigInfo();                         // storages the save configure information
        private bool bAllOption = false;                                                  // is all option
        /// <summary>
        /// File name with no path; it is resolved against the process's current directory.
        /// </summary>
        private readonly string AdapterSettingsFileName = "settings.dat";                // settings.dat for saving adapter settings
        #endregion

        #region Command from Remote
        private bool bRemote = false;                                      // remote mode is on or not
        private System.IO.Ports.SerialPort serialPort = new System.IO.Ports.SerialPort();  //serial port receive remote commands
        /// <summary>
        /// Builds up characters from the serial port until a full command is assembled.
        /// </summary>
        private String CommandString = String.Empty;                                      // inpute command frome Serial Port
        private int resendCount = 0;
        #endregion
        private List<byte> UartTxBuffer = new List<byte>();                               // TX buffer
        private List<byte> UartRxBuffer = new List<byte>();                               // RX buffer
        /// <summary>
        /// Time of the last received byte; compared with the current time to tell gaps between
        /// frames.
        /// </summary>
        private DateTime PreviousRxTime = DateTime.Now;                                   // Previous receive time point
        private int VerticalScrollButtonIndex = 0;                                        // the vertical scroll button index
        private bool SingleScanSwitchOn = false;                                          // the single scan switch is on or not
        
        #region DORMEVAN2017
        private GCHandle hRxDataBufferObject;
        private GCHandle hIPointObject;
        private GCHandle hQPointObject;
        /// <summary>
        /// Zero until the matching handle is allocated; check this before passing it to native
        /// code.
        /// </summary>
        private IntPtr pRxDataBufferObject = IntPtr.Zero;  //Receiving DataBufferObject pointer
        private IntPtr pIPointObject = IntPtr.Zero;        //Receiving iPointObject pointer
        private IntPtr pQPointObject = IntPtr.Zero;        //Receiving qPointObject pointer

        private bool bCaptureIQThread = false;             //Run DORMEVAN2017 GetData Thread or not
        private bool bRefreshChart = false;                //Run DORMEVAN2017 RefreshChart or not
        private Thread DORMEVAN2017RefreshChartThread;          // DORMEVAN2017 RereshChart Thread
        private Thread DORMEVAN2017CaptureIQThread;             // DORMEVAN2017 CaptureIQ Thread
        private Int16[] iPoint = new Int16[VSA2017.PointsMaxValue];
        private Int16[] qPoint = new Int16[VSA2017.PointsMaxValue];
        private double[] iPhaseShiftPoint = new double[VSA2017.PointsMaxValue];
        private double[] qPhaseShiftPoint = new double[VSA2017.PointsMaxValue];
        /// <summary>
        /// These arrays use FFTCaculationPoints rather than PointsMaxValue, so they must not be
        /// indexed with a raw-sample index.
        /// </summary>
        private double[] AnalogDemodulationData = new double[VSA2017.FFTCaculationPoints];
        private double[] EVM = new double[VSA2017.FFTCaculationPoints];
        private bool[] EVMPointVisible = new bool[VSA2017.FFTCaculationPoints];
        private double[] EVM_AVE = new double[VSA2017.FFTCaculationPoints];
        private double phase = 0.0;

        /// <summary>
        /// One block of the receive buffer, sized to match a single transfer.
        /// </summary>
        private byte[] SingleDataBuffer = new byte[Protocol.VSA2017VirtualCOM.SingleRxBufferMaxSize];   //single receive buffer
        private bool bRefreshChartThread = false;                     // Refresh Chart Screen
        private DateTime oldTime = DateTime.Now;
        #endregion

        #region Draw Array

        private double[] dblRBW = new double[DongleParameter.VSA2017.FFTCaculationPoints];
        private double[] dblRawData =
            new double[DongleParameter.VSA2017.PointsMaxValue];                 //Raw buffer data

        //For Trace2,trace3
        private double[] dblAverageData =
            new double[DongleParameter.VSA2017.PointsMaxValue];                  //Average data
        private double[] dblMaxData =
            new double[DongleParameter.VSA2017.PointsMaxValue];                  //Maximum data
        /// <summary>
        /// Holds up to 16 past samples per point for averaging; intAverageArrayDPTR gives, for each
        /// point, how many of those 16 slots are filled, so the average stays correct before the
        /// buffer is full.
        /// </summary>
        private double[,] dblAverageArray =
           new double[DongleParameter.VSA2017.PointsMaxValue, Constant.AverageArrayLength];   //Average Array storage data
        /// <summary>
        /// One count per point, kept within 0..16 to index the second dimension of dblAverageArray.
        /// </summary>
        private int[] intAverageArrayDPTR =
           new int[DongleParameter.VSA2017.PointsMaxValue];  //The number avereage array of each point

        #endregion

        /// <summary>
        /// Total receive storage is RxBufferTotal blocks, each SingleRxBufferMaxSize bytes long, so
        /// one block can be handed over while another is being filled.
        /// </summary>
        private byte[] rxBuffer =
           new byte[(Protocol.VSA2017VirtualCOM.SingleRxBufferMaxSize *
                     Protocol.VSA2017VirtualCOM.RxBufferTotal)];   //receive buffer
        private byte[] txBuffer =
            new byte[Protocol.VSA2017VirtualCOM.txBufferMaxSize];  //transmit buffer

        private byte ID = 0;
        private ushort SubID = 0;
        /// <summary>
        /// One visibility flag per digital demodulation chart type, indexed by casting that enum to
        /// int.
        /// </summary>
        private bool[] DemodulationSeriesActiveFlag =
            new Boolean[Enum.GetValues(typeof(Constant.DigitalDemodulationChartType)).Length];      // flag to record the series(s) which is(are) visible, true for visible, false for invisible

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// the constructor of main form
        /// </summary>
        public MainForm()
        {
            // Only the designer setup runs here; the layout methods in this class are separate and
            // must be called afterwards.
            InitializeComponent();
        }

        //
        // Summary:
        //     Reset the FormBorder, set Start position, Configure the form content sizes and configure the others
        private void MainForm_Initialize()
        {

            #region ===== Form =====
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.Icon = Properties.Resources.Zenverix;
            // Key events reach the form before the focused control, so keyboard shortcuts work
            // whichever button or box has focus.
            this.KeyPreview = true;
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            // Caps resizing and maximizing at the primary screen's working area, so the layout
            // computed from that area is never exceeded.
            this.MaximumSize = new System.Drawing.Size(Screen.PrimaryScreen.WorkingArea.Width,
                Screen.PrimaryScreen.WorkingArea.Height);
            // The form handles the wheel itself, as MouseWheel is not offered in the designer
            // event list.
            this.MouseWheel += new MouseEventHandler(this.MainForm_MouseWheel);
            // Manual start position is required, otherwise Windows would ignore the Location set
            // below.
            this.StartPosition = FormStartPosition.Manual;
            this.Text = Common.Constant.MainFormTitle;

            // Must be Normal, not Maximized, for the computed Location and Size to take effect.
            this.WindowState = FormWindowState.Normal;
            // Placed at the top-left of the primary screen's working area, so the window starts
            // below or beside any taskbar instead of at 0,0.
            Location = new Point(Screen.PrimaryScreen.WorkingArea.X, Screen.PrimaryScreen.WorkingArea.Y);
            int Height;
            // Keep the window at a 16:9 aspect ratio where the screen allows it: height is
            // working-area width * 9 / 16, capped at the working-area height. Example: a 1920 x
            // 1040 working area gives 1920 * 9 / 16 = 1080, which exceeds 1040, so the height
            // becomes 1040; a 1280 x 1000 working area gives 720, which fits and is used.
            if (Screen.PrimaryScreen.WorkingArea.Width * 9 / 16 < Screen.PrimaryScreen.WorkingArea.Height)
            {
                // Integer arithmetic: multiplying by 9 before dividing by 16 keeps the fraction
                // from truncating to zero, and the product stays well inside int range for any
                // real screen width.
                Height = Screen.PrimaryScreen.WorkingArea.Width * 9 / 16;
            }
            else
            {
                Height = Screen.PrimaryScreen.WorkingArea.Height;
            }
            // Width always fills the working area; only the height is limited by the 16:9 rule
            // above.
            Size = new System.Drawing.Size(Screen.PrimaryScreen.WorkingArea.Width, Height);

            #endregion
        }
        //
        // Summary:
        //     Create and configure each panel and add it to its parent control
        private void Panel_Initialize()
        {
            #region ===== Panel =====

            // Panels use no AutoSize and no docking, so each bound must be set by the layout code;
            // until then they have zero size.
            pnlFunctionButtons.AutoSize = false;
            pnlFunctionButtons.BorderStyle = BorderStyle.None;
            pnlFunctionButtons.Dock = DockStyle.None;
            pnlFunctionButtons.Enabled = true;
            pnlFunctionButtons.Visible = true;
            // Top-level panels go on the form; the summary and center panels go inside
            // pnlMainDisplay, and the rest inside pnlCenterDisplay, so moving pnlMainDisplay moves
            // all of them.
            this.Controls.Add(pnlFunctionButtons);

            pnlKeyButtons.AutoSize = false;
            pnlKeyButtons.BorderStyle = BorderStyle.None;
            pnlKeyButtons.Dock = DockStyle.None;
            pnlKeyButtons.Enabled = true;
            pnlKeyButtons.Visible = true;
            this.Controls.Add(pnlKeyButtons);

            // The panel arrays hold only nulls until this point; a fresh Panel is created per
            // slot, so no other code may touch these slots before this method runs.
            for (int i = pnlDeviceStatus.GetLowerBound(0); i < pnlDeviceStatus.GetLength(0); i++)
            {
                pnlDeviceStatus[i] = new Panel();
                pnlDeviceStatus[i].AutoSize = false;
                pnlDeviceStatus[i].BorderStyle = BorderStyle.None;
                pnlDeviceStatus[i].Dock = DockStyle.None;
                pnlDeviceStatus[i].Enabled = true;
                pnlDeviceStatus[i].Visible = true;
                this.Controls.Add(pnlDeviceStatus[i]);
            }

            pnlMainDisplay.AutoSize = false;
            pnlMainDisplay.BorderStyle = BorderStyle.None;
            pnlMainDisplay.Dock = DockStyle.None;
            pnlMainDisplay.Enabled = true;
            pnlMainDisplay.Visible = true;
            this.Controls.Add(pnlMainDisplay);

            for (int i = pnlSystemButtons.GetLowerBound(0); i < pnlSystemButtons.GetLength(0); i++)
            {
                pnlSystemButtons[i] = new Panel();
                pnlSystemButtons[i].AutoSize = false;
                pnlSystemButtons[i].BorderStyle = BorderStyle.None;
                pnlSystemButtons[i].Dock = DockStyle.None;
                pnlSystemButtons[i].Enabled = true;
                pnlSystemButtons[i].Visible = true;
                this.Controls.Add(pnlSystemButtons[i]);
            }

            pnlMessageDisplay.AutoSize = false;
            pnlMessageDisplay.BorderStyle = BorderStyle.None;
            pnlMessageDisplay.Dock = DockStyle.None;
            pnlMessageDisplay.Enabled = true;
            pnlMessageDisplay.Visible = true;
            this.Controls.Add(pnlMessageDisplay);

            pnlSummaryDisplay.AutoSize = false;
            pnlSummaryDisplay.BorderStyle = BorderStyle.None;
            // Only this panel is docked, so it takes the top strip of pnlMainDisplay;
            // pnlCenterDisplay is not docked and must be placed below it by hand.
            pnlSummaryDisplay.Dock = DockStyle.Top;
            pnlSummaryDisplay.Enabled = true;
            pnlSummaryDisplay.Visible = true;
            pnlMainDisplay.Controls.Add(pnlSummaryDisplay);

            pnlCenterDisplay.AutoSize = false;
            pnlCenterDisplay.BorderStyle = BorderStyle.Fixed3D;
            pnlCenterDisplay.Dock = DockStyle.None;
            pnlCenterDisplay.Enabled = true;
            pnlCenterDisplay.Visible = true;
            pnlMainDisplay.Controls.Add(pnlCenterDisplay);

            pnlBottomDisplay.AutoSize = false;
            pnlBottomDisplay.BorderStyle = BorderStyle.None;
            pnlBottomDisplay.Dock = DockStyle.None;
            pnlBottomDisplay.Enabled = true;
            pnlBottomDisplay.Visible = true;
            // The bottom display is nested in the center display, so its coordinates are relative
            // to pnlCenterDisplay, not to the form.
            pnlCenterDisplay.Controls.Add(pnlBottomDisplay);

            pnlAuxiliaryFuctionButtons.AutoSize = false;
            pnlAuxiliaryFuctionButtons.BorderStyle = BorderStyle.None;
            pnlAuxiliaryFuctionButtons.Dock = DockStyle.None;
            pnlAuxiliaryFuctionButtons.Enabled = true;
            pnlAuxiliaryFuctionButtons.Visible = true;
            pnlCenterDisplay.Controls.Add(pnlAuxiliaryFuctionButtons);

            pnlSecondFunctionButtons.AutoSize = false;
            pnlSecondFunctionButtons.BorderStyle = BorderStyle.None;
            pnlSecondFunctionButtons.Dock = DockStyle.None;
            pnlSecondFunctionButtons.Enabled = true;
            // A panel Tag starting as an empty marker string, which code can compare against later
            // to see which menu the second-level buttons show.
            pnlSecondFunctionButtons.Tag = Constant.EmptyString;
            pnlSecondFunctionButtons.Visible = true;
            pnlCenterDisplay.Controls.Add(pnlSecondFunctionButtons);

            pnlCornerUnit.AutoSize = false;
            pnlCornerUnit.BorderStyle = BorderStyle.None;
            pnlCornerUnit.Dock = DockStyle.None;
            pnlCornerUnit.Enabled = true;
            pnlCornerUnit.Visible = true;
            pnlCenterDisplay.Controls.Add(pnlCornerUnit);

            for (int i = pnlDiagramDisplay.GetLowerBound(0); i < pnlDiagramDisplay.GetLength(0); i++)
            {
                pnlDiagramDisplay[i] = new Panel();
                pnlDiagramDisplay[i].AutoSize = false;
                pnlDiagramDisplay[i].BorderStyle = BorderStyle.None;
                pnlDiagramDisplay[i].Dock = DockStyle.None;
                pnlDiagramDisplay[i].Enabled = true;
                pnlDiagramDisplay[i].Visible = true;
                pnlCenterDisplay.Controls.Add(pnlDiagramDisplay[i]);
            }
            #endregion
        }

        #region SpectralAnalysis

        //
        // Summary:
        //     Configure the spectral analysis chart control's format
        private void SpectralAnalysis_TeeChart_Initialize(AxTChart _TeeChart)
        {
            // The ActiveX chart is added to the form before any property is set, since an AxHost
            // must have its control created before those properties can be read or written.
            this.Controls.Add(_TeeChart);
            // 3D Setting, Default mode is 2D
            _TeeChart.Aspect.View3D = false;
            // Only matters when View3D is switched on, as it is off by default.
            _TeeChart.Aspect.Chart3DPercent = 100;

            //Frame Option
            _TeeChart.Frame.EndStyle = TeeChart.EPenEndStyle.esSquare;
            _TeeChart.Frame.Style = TeeChart.EChartPenStyle.psSolid;
            _TeeChart.Frame.Visible = false;
            _TeeChart.Frame.Width = 1;

            //Wall Option
            _TeeChart.Walls.Back.Gradient.Visible = false;
            _TeeChart.Walls.Back.Size = 1;
            _TeeChart.Walls.Back.Transparent = false;
            _TeeChart.Walls.Back.Visible = true;
            _TeeChart.Walls.Visible = true;

            //Panel(Diagram)Option
            _TeeChart.Panel.MarginTop = 2;
            _TeeChart.Panel.MarginBottom = 2;
            _TeeChart.Panel.MarginLeft = 1;
            _TeeChart.Panel.MarginRight = 3;

            // 開啟在鑑識軸之前繪製
            _TeeChart.Axis.DrawAxesBeforeSeries = true;

            //Axis Option
            _TeeChart.Axis.Visible = true;

            //Axis(Left)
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
            // Automatic scaling is off on both axes; the range comes only from the code, which is
            // why the axis arrays store values to restore.
            _TeeChart.Axis.Left.Automatic = false;
            _TeeChart.Axis.Left.AutomaticMaximum = false;
            _TeeChart.Axis.Left.AutomaticMinimum = false;
            _TeeChart.Axis.Left.Title.Caption = "";
            _TeeChart.Axis.Left.Title.Visible = false;
            // Title size zero lets the chart size the title itself; the left title is hidden and
            // the amplitude unit is shown in the SubHeader instead.
            _TeeChart.Axis.Left.TitleSize = 0;
            _TeeChart.Axis.Left.Labels.Angle = 0;
            _TeeChart.Axis.Left.Labels.Align = TeeChart.EAxisLabelAlign.alDefault;
            _TeeChart.Axis.Left.Labels.OnAxis = true;
            // Left labels show the numeric value, while bottom labels use talText, so frequency
            // labels come from the point labels and not from X values.
            _TeeChart.Axis.Left.Labels.Style = TeeChart.EAxisLabelStyle.talValue;
            _TeeChart.Axis.Left.Labels.Visible = true;
            _TeeChart.Axis.Left.Otherside = false;
            _TeeChart.Axis.Left.TickOnLabelsOnly = true;
            _TeeChart.Axis.Left.Inverted = false;
            _TeeChart.Axis.Left.Visible = true;

            //Axis(Bottom)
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
            // The bottom title uses frequency unit index 1 when it is built; changing the display
            // unit means rewriting this caption.
            _TeeChart.Axis.Bottom.Title.Caption = Constant.SpectralAnalysisAxisTitle[(int)Constant.SpectralAnalysisAxisTitleIndex.Frequency] + "[" + UnitConversion.FrequencyUnit[1] + "]";
            _TeeChart.Axis.Bottom.Title.Visible = true;
            _TeeChart.Axis.Bottom.TitleSize = 0;
            _TeeChart.Axis.Bottom.Labels.Angle = 0;
            _TeeChart.Axis.Bottom.Labels.Align = TeeChart.EAxisLabelAlign.alDefault;
            _TeeChart.Axis.Bottom.Labels.OnAxis = true;
            _TeeChart.Axis.Bottom.Labels.Style = TeeChart.EAxisLabelStyle.talText;
            _TeeChart.Axis.Bottom.Labels.Visible = true;
            _TeeChart.Axis.Bottom.Otherside = false;
            _TeeChart.Axis.Bottom.TickOnLabelsOnly = true;
            _TeeChart.Axis.Bottom.Inverted = false;
            _TeeChart.Axis.Bottom.Visible = true;

            //Header Option
            _TeeChart.Header.Text.Clear();
            _TeeChart.Header.Visible = true;

            //SubHeader Option
            _TeeChart.SubHeader.Text.Clear();
            // The amplitude title is drawn as a left-aligned SubHeader in dBm, because the
            // left-axis title is hidden.
            _TeeChart.SubHeader.Text.Add(Constant.SpectralAnalysisAxisTitle[(int)Constant.SpectralAnalysisAxisTitleIndex.Amplitude] + "[" + UnitConversion.AmplitudeUnit[(int)UnitIndex.AmplitudeIndex.dBm] + "]");
            _TeeChart.SubHeader.Alignment = TeeChart.ETitleAlignment.taLeftJustify;
            _TeeChart.SubHeader.Visible = true;
            //Footer Option
            _TeeChart.Footer.Text.Clear();
            _TeeChart.Footer.Visible = false;
            //SubFooter Option
            _TeeChart.SubFooter.Text.Clear();
            _TeeChart.SubFooter.Visible = false;

            //Zoom Option
            _TeeChart.Scroll.Enable = TeeChart.EChartScroll.pmVertical;
            _TeeChart.Scroll.MouseButton = TeeChart.EMouseButton.mbRight;
            _TeeChart.Zoom.Enable = false;

            // Clips points to the chart area, so values outside the fixed axis range do not draw
            // over margins or labels.
            _TeeChart.ClipPoints = true;
            // A 1200 ms interval, left disabled; the chart's own timer does nothing until
            // TimerEnabled is set.
            _TeeChart.TimerInterval = Constant.RecordTimerMaxInterval;
            _TeeChart.TimerEnabled = false;
        }
        #endregion
    }
}
