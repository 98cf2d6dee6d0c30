/*
 * Lays out the main window's child controls from the screen working area and measured label sizes,
 * picks a font size, and positions the zoom rectangles drawn as shape series on the charts. It
 * also sets the default enabled and visible state, runs the form's load, close and mouse-wheel
 * handlers, and rebuilds the serial-number combo box from the detected dongles. On load the order
 * is fixed: create controls, colour them, choose a font size, apply fonts, lay everything out,
 * reset variables and defaults, and only then start the dongle capture thread. Layout is a chain
 * in which each Locate_ method reads the sizes and positions of panels placed before it, so
 * reordering the calls gives wrong geometry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Common;
using DeviceManagement;
using DongleParameter;
using CustomizeButtons;
using SystemFolder;
using SpectrumAnalyzer;

namespace DORMEVAN
{
    public partial class MainForm : Form
    {
        #region Locate All Child Controls
        // 需要以master control加上其他變數做計算 才能得出其他地方的位置
        private void Locate_Diagram_Display_Panel()
        {
            // All diagram panels get the same bounds and sit on top of one another just below the
            // auxiliary function buttons panel, so the buttons panels and the bottom display must
            // already be located.
            for (int i = pnlDiagramDisplay.GetLowerBound(0); i < pnlDiagramDisplay.GetLength(0); i++)
            {
                // Height is the second function buttons panel less the bottom display; e.g. a
                // panel 600 high with a bottom display 100 high gives diagram panels 500 high.
                pnlDiagramDisplay[i].Size = new Size(pnlAuxiliaryFuctionButtons.Width, pnlSecondFunctionButtons.Height - pnlBottomDisplay.Height);
                pnlDiagramDisplay[i].Location = new Point(pnlAuxiliaryFuctionButtons.Left, pnlAuxiliaryFuctionButtons.Top + pnlAuxiliaryFuctionButtons.Height);
            }
        }

        private void Locate_Summary_Display_Panel()
        {
            // The height is what is left of the main display under the centre block, which is the
            // bottom of the second function buttons plus the auxiliary panel's top offset; e.g.
            // main height 900, buttons top 50, height 700, auxiliary top 10 gives 900 - 760 = 140.
            pnlSummaryDisplay.Size = new Size(0, pnlMainDisplay.Height - (pnlSecondFunctionButtons.Top + pnlSecondFunctionButtons.Height + pnlAuxiliaryFuctionButtons.Top));
            lblSummary.Size = pnlSummaryDisplay.Size;
        }

        private void Locate_Center_Panel()
        {
            // Border thickness for the centre panel's style is added on both sides so the inner
            // panels keep their computed room.
            Size siBorderStyle = Return_Border_Size(pnlCenterDisplay.BorderStyle);

            // The auxiliary panel's left offset is reused as the right margin; e.g. buttons left
            // 800, width 100, auxiliary left 10, border 1 gives a width of 800 + 100 + 10 + 2 =
            // 912.
            pnlCenterDisplay.Size = new Size(pnlSecondFunctionButtons.Left + pnlSecondFunctionButtons.Width + pnlAuxiliaryFuctionButtons.Left + siBorderStyle.Width * 2,
                                             pnlSecondFunctionButtons.Top + pnlSecondFunctionButtons.Height + pnlAuxiliaryFuctionButtons.Top + siBorderStyle.Height * 2);
            // Centred horizontally in the main display and placed right under the summary panel,
            // so Locate_Summary_Display_Panel has to run first.
            pnlCenterDisplay.Location = new Point((pnlMainDisplay.Width - pnlCenterDisplay.Width) / 2,
                                                  pnlSummaryDisplay.Top + pnlSummaryDisplay.Height);
        }

        /// <summary>
        /// The spectral chart fills its parent less the given margin on each side, and every other
        /// chart copies its bounds, so all of them cover exactly the same rectangle.
        /// </summary>
        private void Locate_TeeChart(int _HSpace, int _VSpace)
        {
            tchSpectralAnalysis.Location = new Point(_HSpace, _VSpace);
            // E.g. a parent of 800x500 with both margins 5 puts the chart at (5,5) with a size of
            // 790x490.
            tchSpectralAnalysis.Size = new Size(tchSpectralAnalysis.Parent.Width - _HSpace * 2, tchSpectralAnalysis.Parent.Height - _VSpace * 2);

            tchWaterfallSpectralAnalysis.Location = tchSpectralAnalysis.Location;
            tchWaterfallSpectralAnalysis.Size = tchSpectralAnalysis.Size;

            tchIQRawData.Location = tchSpectralAnalysis.Location;
            tchIQRawData.Size = tchSpectralAnalysis.Size;

            tchIQPhaseShift.Location = tchSpectralAnalysis.Location;
            tchIQPhaseShift.Size = tchSpectralAnalysis.Size;

            tchEVM.Location = tchSpectralAnalysis.Location;
            tchEVM.Size = tchSpectralAnalysis.Size;

            tchEye.Location = tchSpectralAnalysis.Location;
            tchEye.Size = tchSpectralAnalysis.Size;

            tchConstellation.Location = tchSpectralAnalysis.Location;
            tchConstellation.Size = tchSpectralAnalysis.Size;

            tchAnalogDemodulationData.Location = tchSpectralAnalysis.Location;
            tchAnalogDemodulationData.Size = tchSpectralAnalysis.Size;
        }

        private void Locate_All_Controls(float _FontSize)
        {
            // Spacing is a fraction of the primary screen's working width, truncated by the cast;
            // e.g. with a factor of 0.01 a width of 1920 gives 19 pixels.
            int iHorizontalSpace = (int)(Screen.PrimaryScreen.WorkingArea.Width * Common.Constant.WindowFormStructurePara[5]);

            Size siDeviceDescriptionMinSize = Return_Device_Description_Label_MinSize(new Font(Common.Constant.DefaultFontName, _FontSize));
            Size siDeviceContentMinSize = Return_Device_Content_Label_MinSize(new Font(Common.Constant.DefaultFontName, _FontSize));

            // The right-hand spacing of the device status area is derived from the minimum sizes
            // of the description and content labels, measured at the chosen font.
            int iDeviceStatusRightHorizontalSpace = Return_Right_Panel_Controls_VSpace(siDeviceDescriptionMinSize, siDeviceContentMinSize, iHorizontalSpace, 0, 0, Common.Constant.WindowFormStructurePara[0]);

            Locate_Device_Status_Panel(siDeviceDescriptionMinSize, siDeviceContentMinSize, iHorizontalSpace, iDeviceStatusRightHorizontalSpace);
            // 必須再cboDeviceSerialNumber resize and relocating後 才能正確計算 Function Button 的 Panel.
            Locate_Function_Buttons_Panel(pnlDeviceStatus[0].Width, iHorizontalSpace, iDeviceStatusRightHorizontalSpace, Common.Constant.WindowFormStructurePara[0]);
            // The key buttons take the width of the function buttons panel, so that panel must be
            // located first.
            Locate_Key_Buttons_Panel(pnlFunctionButtons.Width, 0, 0, iHorizontalSpace);
            // The system buttons copy the size and offset of the first function button, which is
            // only final after the function buttons panel is located.
            Locate_System_Buttons_Panel(btnFunction[0].Size, btnFunction[0].Left, btnFunction[0].Top);

            // The main display is located after the side panels, and every control placed after
            // this point is positioned relative to it.
            Locate_Main_Display_Panel();

            // Except Main Display Panel // 所有controls都以相對Main Display Panel為基準，即都相對其父Control而言.
            Size siSecondFuncButtonsSize = btnFunction[0].Size;
            // Both counts start at zero and are filled in through ref by the next two Return_
            // calls.
            int iAuxiliaryFuButtonVNum = 0, iSecondFuButtonHNum = 0;

            Size siSignalDescriptionMinSize = Return_Signal_Description_Label_MinSize(new Font(Common.Constant.DefaultFontName, _FontSize));
            Size siSignalContentMinSize = Return_Signal_Content_Label_MinSize(new Font(Common.Constant.DefaultFontName, _FontSize));
            Size siSummaryMinSize = Return_Summary_Label_MinSize(new Font(Common.Constant.DefaultFontName, _FontSize));

            // 進行後兩項的調整，才能使已知的參數(按鈕最小尺寸、兩按鈕之間的水平與垂直間隔、控制項左右或上下間隔)使Main Display Panel填滿
            Return_AuxiliaryFuctionButtons_Size_And_Number(pnlMainDisplay.Width, iHorizontalSpace, iHorizontalSpace, Common.Constant.WindowFormStructurePara[2], Common.Constant.WindowFormStructurePara[1], ref siSecondFuncButtonsSize, ref iAuxiliaryFuButtonVNum);
            // This uses the button size that the previous call may have changed through ref, so
            // the two calls cannot be swapped.
            Return_SecondFunctionButtons_Number(pnlMainDisplay.Height, iHorizontalSpace, iHorizontalSpace, Common.Constant.WindowFormStructurePara[3], Common.Constant.WindowFormStructurePara[4], siSecondFuncButtonsSize, ref iSecondFuButtonHNum);

            // The button panels are sized from the button size and counts computed above.
            Locate_AuxiliaryFuctionButtons_Panel(siSecondFuncButtonsSize, Common.Constant.WindowFormStructurePara[2], iAuxiliaryFuButtonVNum, iHorizontalSpace, iHorizontalSpace);
            Locate_SecondFunctionButtons_Panel(siSecondFuncButtonsSize, Common.Constant.WindowFormStructurePara[3], iSecondFuButtonHNum);
            // The corner panel is placed after both button panels.
            Locate_Corner_Panel();

            // The bottom display takes the auxiliary panel's width, and the diagram panels below
            // it depend on that height.
            Locate_Bottom_Display_Panel(pnlAuxiliaryFuctionButtons.Width, siSignalDescriptionMinSize, siSignalContentMinSize, iHorizontalSpace, iHorizontalSpace);
            Locate_Diagram_Display_Panel();

            // The summary must come before the centre panel, because the centre panel is placed
            // directly under it.
            Locate_Summary_Display_Panel();
            Locate_Center_Panel();

            // The chart's parent's left offset is used as both the horizontal and the vertical
            // margin.
            Locate_TeeChart(tchSpectralAnalysis.Parent.Left, tchSpectralAnalysis.Parent.Left);
            Locate_Knob();
        }
        #endregion
        #region Functions about Initialize
        /// <summary>
        /// Steps the font size up from 1pt until the right panel group measured at that font
        /// reaches 26% of the client width.
        /// </summary>
        private float Return_Best_FontSize()
        {
            // Clinet area width vs Right BlackSection width/WindowsForms width : 0.26
            float curFontSize = 1f;
            int iHorizontalSpace, iRightPanelGroupWidth;
            Size siDeviceDescriptionMinSize, siDeviceContentMinSize;
            Rectangle rectangle = Screen.PrimaryScreen.WorkingArea;

            iHorizontalSpace = (int)(rectangle.Width * Common.Constant.WindowFormStructurePara[5]);
            iRightPanelGroupWidth = 0;

            do
            {
                using (Font font = new Font(Common.Constant.DefaultFontName, curFontSize))
                {
                    siDeviceDescriptionMinSize = Return_Device_Description_Label_MinSize(font);
                    siDeviceContentMinSize = Return_Device_Content_Label_MinSize(font);
                }
                // Two description/content label pairs plus five gaps; e.g. labels 60 and 80 wide
                // with a gap of 10 give 140*2 + 50 = 330, which ends the loop once the client
                // width is 1270 or less (26% of 1270 is 330.2, but 26% of 1269 is 329.94).
                iRightPanelGroupWidth = (siDeviceDescriptionMinSize.Width + siDeviceContentMinSize.Width) * 2 + iHorizontalSpace * 5;
                curFontSize++;
            } while (iRightPanelGroupWidth < this.ClientRectangle.Width * 0.26);

            // The loop has already incremented one step past the size that crossed the limit, so
            // subtract 2 to return the last size that stayed under it. It is never below 5pt, the
            // least that Set_Controls_Font can take, as it makes the Enter keys' font 4pt smaller.
            return Math.Max(5f, curFontSize - 2);
        }

        /// <summary>
        /// Depends on pnlCenterDisplay already being located, since its left offset sets the
        /// label's padding on all sides.
        /// </summary>
        private void Locate_Message_Display_Panel()
        {
            lblMessage.Padding = new Padding(pnlCenterDisplay.Left);
            pnlMessageDisplay.Size = lblMessage.Size;
            // The panel takes the label's size and is centred in the form's client area.
            pnlMessageDisplay.Location = new Point((this.ClientRectangle.Size.Width - pnlMessageDisplay.Size.Width) / 2, (this.ClientRectangle.Size.Height - pnlMessageDisplay.Size.Height) / 2);
            // Refresh repaints the panel at once instead of waiting for the next paint message.
            pnlMessageDisplay.Refresh();
        }
        #endregion
        #region Demod TeeChart Display Area about

        /// <summary>
        /// Moves one shape series to the top-right corner of the chart's axes. A size of 0x0 means
        /// wheel mode, which keeps the shape's current size; any other size resets the shape to
        /// that size.
        /// </summary>
        private void Locate_Demod_DisplayArea(AxTeeChart.AxTChart _TeeChart, Size _DisplayAreasSize, int _seriesIndex)
        {
            Size siDisplayAreasSize; // 要移動的距離

            // 取目前縮放大小
            siDisplayAreasSize = new Size();

            if (_DisplayAreasSize == new Size(0, 0)) // Wheel
            {
                // Y0 is the top edge and Y1 the bottom, so height is Y0 - Y1; Convert.ToInt32
                // rounds the double differences to whole units.
                siDisplayAreasSize = new Size(Convert.ToInt32(_TeeChart.Series(_seriesIndex).asShape.X1 - _TeeChart.Series(_seriesIndex).asShape.X0),
                                              Convert.ToInt32(_TeeChart.Series(_seriesIndex).asShape.Y0 - _TeeChart.Series(_seriesIndex).asShape.Y1));
            }
            else// Reset
            {
                siDisplayAreasSize = _DisplayAreasSize;
            }

            double dMarginRight;
            double dMarginUp;

            // The axis maxima give the right and top edges that the shape is anchored to.
            dMarginRight = _TeeChart.Axis.Bottom.Maximum;
            dMarginUp = _TeeChart.Axis.Left.Maximum;

            // E.g. bottom maximum 100, left maximum 50 and size 30x20 give X0 70, X1 100, Y0 50
            // and Y1 30.
            _TeeChart.Series(_seriesIndex).asShape.X0 = dMarginRight - siDisplayAreasSize.Width;
            _TeeChart.Series(_seriesIndex).asShape.Y0 = dMarginUp;

            _TeeChart.Series(_seriesIndex).asShape.X1 = dMarginRight;
            _TeeChart.Series(_seriesIndex).asShape.Y1 = _TeeChart.Series(_seriesIndex).asShape.Y0 - siDisplayAreasSize.Height;
        }

        /// <summary>
        /// Lays out four groups of five shape series each, starting at series index
        /// SpectralAnalysisNormalSeriesAmount. The first group sits top-right, the second just left
        /// of it, the third at X 0, and the fourth just right of the third; the other four series
        /// of each group stack below the first.
        /// </summary>
        private void Locate_TeeChart_DisplayArea(AxTeeChart.AxTChart _TeeChart, Size[] _DisplayAreasSize)
        {
            // There is one size per group, taken from the group's first series.
            Size[] siDisplayAreasSize = new Size[4];
            int iseriesIndex = Constant.SpectralAnalysisNormalSeriesAmount;
            // 取目前縮放大小

            if (_DisplayAreasSize == null) // Wheel
            {
                // In wheel mode each group keeps its current size, read from its first series,
                // five series apart.
                for (int i = siDisplayAreasSize.GetLowerBound(0); i < siDisplayAreasSize.Length; i++)
                {
                    siDisplayAreasSize[i] = new Size(Convert.ToInt32(_TeeChart.Series(iseriesIndex).asShape.X1 - _TeeChart.Series(iseriesIndex).asShape.X0),
                                                  Convert.ToInt32(_TeeChart.Series(iseriesIndex).asShape.Y0 - _TeeChart.Series(iseriesIndex).asShape.Y1));

                    iseriesIndex += 5;
                }
            }
            else// Reset
            {
                // A caller's array replaces the local one, and the loop below runs over its
                // length, although only indices 0 to 3 get a group position.
                siDisplayAreasSize = _DisplayAreasSize;
            }

            double dMarginRight;
            double dMarginUp;

            dMarginRight = _TeeChart.Axis.Bottom.Maximum;
            dMarginUp = _TeeChart.Axis.Left.Maximum;

            iseriesIndex = Constant.SpectralAnalysisNormalSeriesAmount;

            for (int i = siDisplayAreasSize.GetLowerBound(0); i < siDisplayAreasSize.Length; i++)
            {
                // TeeChart Horizontal and Vertical axis
                if (i == 0)
                {
                    // The first group is anchored to the top-right corner given by the axis
                    // maxima.
                    _TeeChart.Series(iseriesIndex).asShape.X0 = dMarginRight - siDisplayAreasSize[0].Width;
                    _TeeChart.Series(iseriesIndex).asShape.Y0 = dMarginUp;

                    _TeeChart.Series(iseriesIndex).asShape.X1 = dMarginRight;
                    _TeeChart.Series(iseriesIndex).asShape.Y1 = _TeeChart.Series(iseriesIndex).asShape.Y0 - siDisplayAreasSize[0].Height;
                }
                else if (i == 1)
                {
                    // The second group ends where the first group begins; e.g. a first group at X0
                    // 70 with a width of 25 gives X0 45 and X1 70.
                    _TeeChart.Series(iseriesIndex).asShape.X0 = _TeeChart.Series(iseriesIndex - 5).asShape.X0 - siDisplayAreasSize[1].Width;
                    _TeeChart.Series(iseriesIndex).asShape.Y0 = dMarginUp;

                    _TeeChart.Series(iseriesIndex).asShape.X1 = _TeeChart.Series(iseriesIndex).asShape.X0 + siDisplayAreasSize[1].Width;
                    _TeeChart.Series(iseriesIndex).asShape.Y1 = _TeeChart.Series(iseriesIndex).asShape.Y0 - siDisplayAreasSize[1].Height;
                }
                else if (i == 2)
                {
                    // The third group starts at the left edge, X 0.
                    _TeeChart.Series(iseriesIndex).asShape.X0 = 0d;
                    _TeeChart.Series(iseriesIndex).asShape.Y0 = dMarginUp;

                    _TeeChart.Series(iseriesIndex).asShape.X1 = _TeeChart.Series(iseriesIndex).asShape.X0 + siDisplayAreasSize[2].Width;
                    _TeeChart.Series(iseriesIndex).asShape.Y1 = _TeeChart.Series(iseriesIndex).asShape.Y0 - siDisplayAreasSize[2].Height;
                }
                else if (i == 3)
                {
                    // The fourth group begins at the third group's right edge.
                    _TeeChart.Series(iseriesIndex).asShape.X0 = _TeeChart.Series(iseriesIndex - 5).asShape.X1;
                    _TeeChart.Series(iseriesIndex).asShape.Y0 = dMarginUp;

                    _TeeChart.Series(iseriesIndex).asShape.X1 = _TeeChart.Series(iseriesIndex).asShape.X0 + siDisplayAreasSize[3].Width;
                    _TeeChart.Series(iseriesIndex).asShape.Y1 = _TeeChart.Series(iseriesIndex).asShape.Y0 - siDisplayAreasSize[3].Height;
                }

                // Each following series keeps the previous series' X range and starts at its
                // bottom. Because Y1 - Y0 is negative, adding it gives the same height going down;
                // e.g. Y0 50, Y1 40 is followed by Y0 40, Y1 30.
                for (int j = 1; j < 5; j++)
                {
                    _TeeChart.Series(iseriesIndex + j).asShape.X0 = _TeeChart.Series(iseriesIndex + j - 1).asShape.X0;
                    _TeeChart.Series(iseriesIndex + j).asShape.Y0 = _TeeChart.Series(iseriesIndex + j - 1).asShape.Y1;

                    _TeeChart.Series(iseriesIndex + j).asShape.X1 = _TeeChart.Series(iseriesIndex + j - 1).asShape.X1;
                    _TeeChart.Series(iseriesIndex + j).asShape.Y1 = _TeeChart.Series(iseriesIndex + j).asShape.Y0 + (_TeeChart.Series(iseriesIndex + j - 1).asShape.Y1 - _TeeChart.Series(iseriesIndex + j - 1).asShape.Y0);
                }

                // The stride of 5 matches the five series per group that the inner loop fills.
                iseriesIndex += 5;
            }
        }

        #endregion
        #region Set_Controls_State_Default

        /// <summary>
        /// The main display and the first system buttons panel stay enabled whatever the flag, so
        /// some system buttons remain usable with no dongle.
        /// </summary>
        private void Set_Panel_State(Boolean _bEnable)
        {
            pnlMainDisplay.Enabled = true;
            pnlFunctionButtons.Enabled = _bEnable;
            pnlKeyButtons.Enabled = _bEnable;

            for (int i = pnlDeviceStatus.GetLowerBound(0); i < pnlDeviceStatus.GetLength(0); i++)
            {
                pnlDeviceStatus[i].Enabled = _bEnable;
            }

            pnlSystemButtons[0].Enabled = true;
            pnlSystemButtons[1].Enabled = _bEnable;
            // Each button in the first system panel follows the flag.
            foreach (Button btn in pnlSystemButtons[0].Controls)
            {
                btn.Enabled = _bEnable;
            }

            // These three are set last, so they end up enabled whatever the loop above did.
            btnSystem[2].Enabled = true;

            btnSystem[3].Enabled = true;
            btnSystem[5].Enabled = true;
        }

        private void Set_All_SecondFunctionButtons_Invisible()
        {
            for (int i = btnSecondFunction.GetLowerBound(0); i < btnSecondFunction.Length; i++)
            {
                btnSecondFunction[i].Visible = false;
            }
            // The panel's Tag and the corner unit label are cleared together with hiding the
            // buttons.
            pnlSecondFunctionButtons.Tag = Constant.EmptyString;
            lblCornerUnit.Text = Constant.EmptyString;
        }

        private void Set_All_Controls_Default()
        {
            // Panels are disabled before the buttons are hidden and the chart is rebuilt from
            // default dongle values.
            Set_Panel_State(false);
            // Controls Text Array Parameter or others Initialize.
            Set_All_SecondFunctionButtons_Invisible();
            Set_Input_Controls_Invisible();
            // Set InitialSA_DongleInfo as Default
            DORMEVANDongleInfo InitialSA_DongleInfo = new DORMEVANDongleInfo();
            // A fresh info object is filled with default values and used to build the spectral
            // chart's normal-mode structure.
            VSA2017.Set_Default_Value(ref InitialSA_DongleInfo, null);
            Update_Spectral_Analysis_TeeChart_Structure(tchSpectralAnalysis, Constant.SpectralAnalysisMode.Normal, InitialSA_DongleInfo);
            // The scroll buttons' state is updated after the button visibility above has changed.
            Set_ScrollButton_EnableStatus(btnSecondFunction, ref btnVerticalScroll);
            Set_ScrollButton_EnableStatus(btnAuxiliaryFuction, ref btnHorizontalScroll);
        }

        private void Variable_Initialize()
        {
            // Clears the scan and flash flags and resets the markers, lines, records, axis and
            // display areas.
            bFlashSwitch = false;
            bFastScan = false;
            bSingleScan = false;
            LimitLineFailInfoString = string.Empty;
            Set_SaveOption(false);
            Series_Active_Flag_Initialize();
            ReferenceLine_Initialize();
            SpectrumAnalyzer.Marker.MarkFunction.Marker_Initialize();
            LimitLine_Initialize();
            ChannelPower_Initialize();
            Record_Initialize();
            TeeChart_Left_Axis_Initialize();
            Spectral_Analysis_TeeChart_DisplayArea_Initialize(tchSpectralAnalysis);
            Update_Header_Text();
            // The serial port is opened last, with a name read from a file.
            SerialPort_Initialize(Get_SerialPort_Name_From_File());
        }

        /// <summary>        
        /// Reinitialize all parameters that may be difference between last session and this one.
        /// </summary>
        private void New_Dongle_Initialize()
        {
            // Fast scan is derived from the current dongle's point count, so curDORMEVANDongle
            // must already hold the new dongle.
            bFastScan = DORMEVAN2012.IsFastScan(curDORMEVANDongle.DORMEVAN2012Para.Points);
            bSingleScan = false;
            // Marks the point count as changed for the new dongle, which Variable_Initialize does
            // not do.
            bPointsChanged = true;
            LimitLineFailInfoString = string.Empty;

            Spectral_Analysis_TeeChart_DisplayArea_Initialize(tchSpectralAnalysis);
            Update_Header_Text();
            SpectrumAnalyzer.Marker.MarkFunction.Marker_Initialize();
            Record_Initialize();
            ChannelPower_Initialize();
        }
        #endregion
        #region Form Events

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Folder Initialize
            FoldersOperation.Directories_Initialize();

            // Controls must exist before they are coloured, sized with fonts and located.
            All_Controls_Initialize();
            Set_Controls_Color();
            // The size is measured against the form's ClientRectangle, and it must be set before
            // Locate_All_Controls, which measures labels at this size.
            curFontSize = Return_Best_FontSize();
            Set_Controls_Font(curFontSize);
            Locate_All_Controls(curFontSize);

            // Variables and defaults are set after layout, because Set_All_Controls_Default
            // rebuilds the already placed spectral chart.
            Variable_Initialize();
            Set_All_Controls_Default();

            // The capture thread starts only once the controls are in their default state.
            Start_Dongle_Capture_Thread();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Series 1 is deactivated before the worker threads are closed.
            Set_Series_Active_And_Flag(1, false);

            // The receive, capture, receiving and record threads are all closed before the handles
            // are released.
            Close_DORMEVAN2015_Receive_Data_Thread(255);
            Close_Dongle_Capture_Thread();
            Close_DORMEVAN2012_Receiving_Data_Thread();
            Close_Record_Thread();

            Close_All_Handle();
            // Settings are saved as the last step of closing.
            Save_LastSetting_File();
        }

        private void MainForm_MouseWheel(object sender, MouseEventArgs e)
        {
            // Only the focused chart reacts; for any other focused control the wheel does nothing.
            if (tchSpectralAnalysis.Focused) // Curve Mode
            {
                // A null size array selects wheel mode, which re-anchors the four groups at their
                // current sizes.
                Locate_TeeChart_DisplayArea(tchSpectralAnalysis, null);
            }
            else if (tchEVM.Focused)
            {
                // Shape series 2 is re-anchored at its current size, which a 0x0 size selects.
                Locate_Demod_DisplayArea(tchEVM, new Size(0, 0), 2);
            }
            else if (tchConstellation.Focused)
            {
                Locate_Demod_DisplayArea(tchConstellation, new Size(0, 0), 2);
            }
        }
        #endregion
        #region Update Serial Number ComboBox from dongle info
        /// <param name="_DORMEVANDongle">All detecting dongle from "Dongle Capture Thread"</param>
        private void Refresh_DORMEVAN_SerialNumber_ComboBox(List<DORMEVANDongleInfo> _DORMEVANDongle)
        {
            // Rebuilds the combo from the capture thread's list, keeping the earlier selection
            // when the same serial number is still present.
            string strBeforeRefreshText;
            int iBeforeRSelectedIndex;

            // 保留之前的東西是在想要是正在使用中突然公司插入其他台機子的話 才不致於讓已經做到一半的東西不見.
            strBeforeRefreshText = cboDeviceSerialNumber[0].Text;
            iBeforeRSelectedIndex = -1;
            // Clearing the items drops the old selection, so its text was saved first.
            cboDeviceSerialNumber[0].Items.Clear();

            for (int i = 0; i < _DORMEVANDongle.Count; i++)
            {
                // make sure new dongle exist (not empty)
                if (!DeviceManagement.USBDongle.Is_USBDongle_Same(_DORMEVANDongle[i].USBDongleInfo, new USBDongleInfo()))
                {
                    // Only the first 10 characters are listed, so each serial number must have at
                    // least 10 characters or Substring throws.
                    cboDeviceSerialNumber[0].Items.Add(_DORMEVANDongle[i].USBDongleInfo.SerialNumber.Substring(0, 10));
                    // Each listed dongle gets its subdirectories prepared, using the full serial
                    // number.
                    FoldersOperation.Dongle_SubDirectories_Initialize(_DORMEVANDongle[i].USBDongleInfo.SerialNumber);

                    // The earlier selection is kept by serial number when the list is rebuilt, at
                    // the combo position of the entry just added; skipped empty entries have none.
                    if (strBeforeRefreshText == _DORMEVANDongle[i].USBDongleInfo.SerialNumber.Substring(0, 10))
                    {
                        iBeforeRSelectedIndex = cboDeviceSerialNumber[0].Items.Count - 1;
                    }
                }
            }

            // With at least one dongle, the panels are enabled and the earlier selection is
            // restored, or the first entry is selected if it is gone.
            if (cboDeviceSerialNumber[0].Items.Count != 0)
            {
                Set_Panel_State(true);

                if (iBeforeRSelectedIndex == -1)
                {
                    iBeforeRSelectedIndex = 0;
                }

                cboDeviceSerialNumber[0].SelectedIndex = iBeforeRSelectedIndex;
            }
            else // No Dongle
            {
                // Set controls as default
                Set_Input_Controls_Invisible();
                Set_All_SecondFunctionButtons_Invisible();
                Set_Panel_State(false);
                // Force to Save setting
                Save_LastSetting_File();

                // Initialize DORMEVANDongleInfo as empty
                curDORMEVANDongle = new DORMEVANDongleInfo();

                lblDeviceName[0].Text = Constant.EmptyString;
                lblDeviceStatus[0].Text = Constant.EmptyString;
                lblSummary.Text = Model.Return_Product_Description(null);
                // The last system button shows the master switch text for the off state.
                btnSystem[btnSystem.Length - 1].Text = AllButtons.Return_Master_Switch_Button_Text(false);
            }
        }

        /// <param name="_SerialNumber"></param>
        /// <returns>New Dongle Selected Index to compare with curSelectedIndex </returns>
        private int Return_DORMEVANDongle_SelectedIndex(string _SerialNumber)
        {
            // Return Selected Index
            for (int i = 0; i < DORMEVANDongle.Count; i++)
            {
                // Entries with no serial number are skipped. The search uses the DORMEVANDongle
                // field, not a parameter.
                if (DORMEVANDongle[i].USBDongleInfo.SerialNumber != null)
                {
                    // This is a prefix match over the length of the given text, so a 10-character
                    // combo entry matches the full serial. Substring throws if a stored serial is
                    // shorter than _SerialNumber.
                    if (_SerialNumber == DORMEVANDongle[i].USBDongleInfo.SerialNumber.Substring(0, _SerialNumber.Length))
                    {
                        // The first match wins.
                        return i;
                    }
                }
            }

            // -1 means no dongle in the list has this serial prefix.
            return -1;
        }
        #endregion
    }
}
