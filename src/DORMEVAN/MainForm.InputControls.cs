/*
 * Drives the on-screen input for a second-function panel: a main-panel button opens its row of
 * second-function buttons, and one of those buttons opens either a text box with a unit label or a
 * drop-down list placed over the button. For a text box, the button's two-line caption is split
 * into a number and a unit, and the controls are sized to fit inside the button. For a drop-down,
 * Make_Input_ComboBox fills the list for the button's ID, and Open_Input_ComboBox then selects the
 * item matching the current setting, so both must keep the same item order. Virtual key buttons
 * turn their captions into key codes and replay them as keystrokes into whichever input control is
 * visible. The clicked button's SecondFunctionButtonInfo is copied into the input control's Tag,
 * which later handlers use to learn which setting is being edited.
 */
namespace DORMEVAN
{
    #region reference
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing.Printing;
    using System.Management;
    using System.Drawing;
    #endregion
    public partial class MainForm : Form
    {
        #region Operate second function panel, input dialog chart and virtual key
        /// <summary>
        /// Display second function buttons under main panel
        /// </summary>
        /// <param name="sender">Buttons on main panel</param>
        private void Display_Second_Function_Panel(object sender)
        {
            // Clears the previous panel and any open input dialog first, so buttons or an edit box
            // from the last menu do not stay on screen over the new one.
            Set_All_SecondFunctionButtons_Invisible();
            Set_Input_Controls_Invisible();
            // The panel's Tag must hold the menu caption before Update_Second_Function_Panel runs,
            // because that call reads it back to decide which second-function buttons to build.
            pnlSecondFunctionButtons.Tag = ((Button)sender).Text;
            // The corner label shows the same caption, so the user can see which main menu is
            // open.
            lblCornerUnit.Text = ((Button)sender).Text;
            Update_Second_Function_Panel(Convert.ToString(pnlSecondFunctionButtons.Tag));
            // Scroll buttons are enabled or disabled against the rebuilt button collection, so
            // this must run after Update_Second_Function_Panel has produced it.
            Set_ScrollButton_EnableStatus(btnSecondFunction, ref btnVerticalScroll);
            // Every newly opened panel starts scrolled to its first button, whatever position the
            // previous panel was left at.
            VerticalScrollButtonIndex = (int)CustomizeButtons.ButtonIndex.FirstButtonInTheCollectionUsuallyIsUp;
            Relocate_SecondFunction_Button(VerticalScrollButtonIndex);
        }
        /// <summary>
        /// Input dialog chart include text box and combo box which only one of them could be visible
        /// </summary>
        private void Set_Input_Controls_Invisible()
        {
            // Hides all three input controls together; Locate_Input_Controls later shows only the
            // pair or the single control it needs.
            txtInput.Visible = false;
            lblInputUnit.Visible = false;
            cboInput.Visible = false;
        }
        /// <summary>
        /// Return virtual key code value
        /// </summary>
        private int Get_Virtual_Key_Code(string KeyString)
        {
            // Each branch compares the caption with the configured text of one virtual key, in a
            // fixed order, and returns the matching Windows Forms key code as an int; the first
            // match wins.
            if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Zero])
            {
                // Digit captions map to the top-row digit keys D0 to D9, not to numeric keypad
                // keys.
                return Convert.ToInt32(Keys.D0);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.One])
            {
                return Convert.ToInt32(Keys.D1);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Two])
            {
                return Convert.ToInt32(Keys.D2);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Three])
            {
                return Convert.ToInt32(Keys.D3);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Four])
            {
                return Convert.ToInt32(Keys.D4);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Five])
            {
                return Convert.ToInt32(Keys.D5);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Six])
            {
                return Convert.ToInt32(Keys.D6);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Seven])
            {
                return Convert.ToInt32(Keys.D7);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Eight])
            {
                return Convert.ToInt32(Keys.D8);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Nine])
            {
                return Convert.ToInt32(Keys.D9);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Dot])
            {
                // The decimal key caption may be either a period or a comma, so the code it sends
                // follows the caption; with any other caption, control falls through to the
                // not-found value at the end.
                if (CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Dot] == ".")
                {
                    return Convert.ToInt32(Keys.OemPeriod);
                }
                else if (CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Dot] == ",")
                {
                    return Convert.ToInt32(Keys.Oemcomma);
                }
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Negative])
            {
                // The negative key only yields a code when its caption is a minus sign; any other
                // caption reaches the not-found value.
                if (CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Negative] == "-")
                {
                    return Convert.ToInt32(Keys.OemMinus);
                }
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Esc])
            {
                // Escape, Backspace and the four arrow keys map to their standard key codes, so
                // the input control gets them as ordinary edit and navigation keys.
                return Convert.ToInt32(Keys.Escape);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Backspace])
            {
                return Convert.ToInt32(Keys.Back);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Up])
            {
                return Convert.ToInt32(Keys.Up);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Down])
            {
                return Convert.ToInt32(Keys.Down);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Left])
            {
                return Convert.ToInt32(Keys.Left);
            }
            else if (KeyString == CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Right])
            {
                return Convert.ToInt32(Keys.Right);
            }
            else if (KeyString == CustomizeButtons.AllButtons.EnterButtonsDescription[(int)CustomizeButtons.EnterButtonIndex.Enter])
            {
                // Enter is looked up in the Enter button captions rather than the key button
                // captions, because the Enter key belongs to that separate button group.
                return Convert.ToInt32(Keys.Enter);
            }
            // Int32.MaxValue is the not-found result, returned for a caption that matches no known
            // key; callers must check for it, since it cannot be turned into a real key code.
            return Int32.MaxValue;
        }
        /// <summary>
        /// Decide the location and size of the controls when they need to be display
        /// </summary>
        /// <param name="_ParentButton">One Corner Button that the input dialog belongs</param>
        /// <param name="_TypeOfButton">Decide the input dialog fuction</param>
        private void Locate_Input_Controls(Button _ParentButton, CustomizeButtons.SecondFunctionButtonInfo.Function _TypeOfButton)
        {
            // The input is inset by one 3D border width on each side, so it sits inside the parent
            // button's visible frame rather than on top of it.
            Size BorderLineSize = Return_Border_Size(BorderStyle.Fixed3D);
            if (_TypeOfButton == CustomizeButtons.SecondFunctionButtonInfo.Function.TextBox)
            {
                // Repainting the label before reading PreferredWidth lets its width follow the
                // unit text just set by Set_InputTextBox_Content; this is why Open_Input_TextBox
                // fills the content before it positions the controls.
                lblInputUnit.Refresh();
                // The label takes the text box's preferred height, so the two controls line up as
                // one row.
                lblInputUnit.Size = new Size(lblInputUnit.PreferredWidth, txtInput.PreferredHeight);
                // The text box gets the button's inner width minus the unit label. Example: button
                // width 120, border width 2 and label width 30 give a text box 120 - 4 - 30 = 86
                // pixels wide.
                txtInput.Size = new Size(_ParentButton.Size.Width - 2 * BorderLineSize.Width - lblInputUnit.Size.Width, 0);
                // The top edge starts halfway down the parent button, so the edit field covers the
                // lower half and leaves the caption's first line visible above it.
                txtInput.Location = new Point(_ParentButton.Location.X + BorderLineSize.Width, _ParentButton.Location.Y + _ParentButton.Size.Height / 2);
                // The unit label sits right after the text box and is centred on it vertically by
                // splitting the height difference in half.
                lblInputUnit.Location = new Point(txtInput.Location.X + txtInput.Size.Width, txtInput.Location.Y + (txtInput.Height - lblInputUnit.Height) / 2);
                txtInput.Visible = true;
                lblInputUnit.Visible = true;
                // BringToFront is needed because the controls are placed over the parent button;
                // without it the button could hide them.
                txtInput.BringToFront();
                lblInputUnit.BringToFront();
            }
            else if (_TypeOfButton == CustomizeButtons.SecondFunctionButtonInfo.Function.ComboBox)
            {
                // The combo box has no unit label, so it takes the full inner width of the button,
                // minus only the two border insets.
                cboInput.Size = new Size(_ParentButton.Size.Width - 2 * BorderLineSize.Width, 0);
                // Uses the same anchor as the text box: inset by one border width and starting
                // halfway down the button.
                cboInput.Location = new Point(_ParentButton.Location.X + BorderLineSize.Width, _ParentButton.Location.Y + _ParentButton.Size.Height / 2);
                cboInput.Visible = true;
                cboInput.BringToFront();
            }
        }
        /// <summary>
        /// Return the number value and unit value from parent button text property
        /// </summary>
        /// <param name="_Text">Text on the parent button</param>
        /// <param name="_TypeOfUnit">The possible unit on this second function button, which should be check first</param>
        /// <param name="_Number">Return buffer to store number value</param>
        /// <param name="_Unit">Return buffer to store unit value</param>
        private void Return_Value_And_Unit(string _Text, CustomizeButtons.SecondFunctionButtonInfo.Unit _TypeOfUnit, ref string _Number, ref string _Unit)
        {
            // The caption must hold a line break: the text before it is the caption line, and
            // everything after it is the value with its unit. With no line break, IndexOf returns
            // -1 and Substring throws ArgumentOutOfRangeException.
            String RefInText = _Text.Substring(0, _Text.IndexOf(Environment.NewLine));
            String RefValueWithUnit = _Text.Substring(_Text.IndexOf(Environment.NewLine) + Environment.NewLine.Length);
            // Each unit kind searches its own list of unit strings from UnitConversion. A match
            // anywhere in the value text is accepted, and the unit's length is then cut from the
            // end, so the unit is assumed to be a suffix.
            if (_TypeOfUnit == CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency)
            {
                for (int UnitIndex = Unit.UnitConversion.FrequencyUnit.GetLowerBound(0); UnitIndex < Unit.UnitConversion.FrequencyUnit.Length; UnitIndex++)
                {
                    // Because Contains matches anywhere, list order decides the result. For
                    // example, if "Hz" were checked before "MHz", the text "100MHz" would give the
                    // number "100M" and the unit "Hz".
                    if (RefValueWithUnit.Contains(Unit.UnitConversion.FrequencyUnit[UnitIndex]))
                    {
                        _Unit = Unit.UnitConversion.FrequencyUnit[UnitIndex];
                        // Example: a value text "2.5MHz" matched by a unit "MHz" gives a number of
                        // "2.5".
                        _Number = RefValueWithUnit.Substring(0, RefValueWithUnit.Length - _Unit.Length);
                        break;
                    }
                }
            }
            else if (_TypeOfUnit == CustomizeButtons.SecondFunctionButtonInfo.Unit.Time)
            {
                // The time units are searched in the same way, by taking each matched unit off the
                // end of the value text.
                for (int UnitIndex = Unit.UnitConversion.TimeUnit.GetLowerBound(0); UnitIndex < Unit.UnitConversion.TimeUnit.Length; UnitIndex++)
                {
                    if (RefValueWithUnit.Contains(Unit.UnitConversion.TimeUnit[UnitIndex]))
                    {
                        _Unit = Unit.UnitConversion.TimeUnit[UnitIndex];
                        _Number = RefValueWithUnit.Substring(0, RefValueWithUnit.Length - _Unit.Length);
                    }
                }
            }
            else if (_TypeOfUnit == CustomizeButtons.SecondFunctionButtonInfo.Unit.AntennaFactor)
            {
                // The antenna factor units follow the same rule: the first match in list order
                // sets both outputs and stops the search.
                for (int UnitIndex = Unit.UnitConversion.AntennaFactorUnit.GetLowerBound(0); UnitIndex < Unit.UnitConversion.AntennaFactorUnit.Length; UnitIndex++)
                {
                    if (RefValueWithUnit.Contains(Unit.UnitConversion.AntennaFactorUnit[UnitIndex]))
                    {
                        _Unit = Unit.UnitConversion.AntennaFactorUnit[UnitIndex];
                        _Number = RefValueWithUnit.Substring(0, RefValueWithUnit.Length - _Unit.Length);
                        break;
                    }
                }
            }
            else if (_TypeOfUnit == CustomizeButtons.SecondFunctionButtonInfo.Unit.AntennaGain)
            {
                // The antenna gain units are searched the same way, and the first one found in the
                // text wins.
                for (int UnitIndex = Unit.UnitConversion.AntennaGainUnit.GetLowerBound(0); UnitIndex < Unit.UnitConversion.AntennaGainUnit.Length; UnitIndex++)
                {
                    if (RefValueWithUnit.Contains(Unit.UnitConversion.AntennaGainUnit[UnitIndex]))
                    {
                        _Unit = Unit.UnitConversion.AntennaGainUnit[UnitIndex];
                        _Number = RefValueWithUnit.Substring(0, RefValueWithUnit.Length - _Unit.Length);
                        break;
                    }
                }
            }
            else if (_TypeOfUnit == CustomizeButtons.SecondFunctionButtonInfo.Unit.Gain)
            {
                // The gain units are searched the same way, and the search stops at the first
                // match.
                for (int UnitIndex = Unit.UnitConversion.GainUnit.GetLowerBound(0); UnitIndex < Unit.UnitConversion.GainUnit.Length; UnitIndex++)
                {
                    if (RefValueWithUnit.Contains(Unit.UnitConversion.GainUnit[UnitIndex]))
                    {
                        _Unit = Unit.UnitConversion.GainUnit[UnitIndex];
                        _Number = RefValueWithUnit.Substring(0, RefValueWithUnit.Length - _Unit.Length);
                        break;
                    }
                }
            }
            else
            {
                // With no unit kind, the whole second line is taken as the number, and the unit
                // buffer keeps whatever the caller passed in.
                _Number = RefValueWithUnit;
            }
        }
        /// <summary>
        /// Set TextBox text value and Label unit value
        /// </summary>
        /// <param name="_Text">Text on parent button text property</param>
        /// <param name="_TypeOfUnit">The possible unit on this second function button</param>
        private void Set_InputTextBox_Content(string _Text, CustomizeButtons.SecondFunctionButtonInfo.Unit _TypeOfUnit)
        {
            // Both buffers start empty, so if no unit string is found the text box and the unit
            // label are cleared instead of keeping text from an earlier dialog.
            String RefNumber = String.Empty;
            String RefUnit = String.Empty;
            Return_Value_And_Unit(_Text, _TypeOfUnit, ref RefNumber, ref RefUnit);
            // The number goes into the editable box and the unit into the read-only label, so the
            // user edits only the digits.
            txtInput.Text = RefNumber;
            lblInputUnit.Text = RefUnit;
        }
        /// <summary>
        /// Set and allocate data for input dialog chart
        /// </summary>
        private void Open_Input_TextBox(Button _senderButton)
        {
            // The button's SecondFunctionButtonInfo goes to the text box's Tag, so later handling
            // of the entry can tell which setting is being edited. The cast on the next lines
            // needs this Tag to be that type.
            txtInput.Tag = _senderButton.Tag;
            // Content is set before the controls are positioned, because Locate_Input_Controls
            // sizes the unit label from the text placed here.
            Set_InputTextBox_Content(_senderButton.Text, ((CustomizeButtons.SecondFunctionButtonInfo)_senderButton.Tag).InputUnit);
            Locate_Input_Controls(_senderButton, ((CustomizeButtons.SecondFunctionButtonInfo)_senderButton.Tag).ButtonFunction);
            // Focus goes to the text box so that keys sent by btnKey_Click, and real typing, reach
            // it.
            txtInput.Focus();
            // Putting the caret after the last character, with no selection, lets new digits be
            // added to the current value instead of replacing it.
            txtInput.Select(txtInput.Text.Length, 0);
        }
        /// <summary>
        /// Set and allocate data for input dialog chart
        /// </summary>
        /// <param name="_ButtonID">Which button is open</param>
        private void Make_Input_ComboBox(int _ButtonID)
        {
            // Each call rebuilds the list from scratch. The order of the items added here must
            // match the index that Open_Input_ComboBox selects for the same button ID.
            cboInput.Items.Clear();
            int RefIndex = 0;
            // The button is matched by its ID against fixed positions in the
            // SecondFunctionButtonsDefine arrays; an ID that matches none of them leaves the list
            // empty.
            if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012ResolutionBandWidthSecondFunctionButtons[0].ID)
            {
                for (RefIndex = DongleParameter.DORMEVAN2012.ResolutionBandWidth.GetLowerBound(0); RefIndex < DongleParameter.DORMEVAN2012.ResolutionBandWidth.Length; RefIndex++)
                {
                    cboInput.Items.Add(DongleParameter.DORMEVAN2012.ResolutionBandWidth[RefIndex]);
                }
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons[0].ID)
            {
                for (RefIndex = 0; RefIndex < DongleParameter.DORMEVAN2012.AmplitudeArray.Count; RefIndex++)
                {
                    // The "0.##" format shows at most two decimals and drops trailing zeros, so
                    // 3.0 is listed as "3" and -10.5 as "-10.5".
                    cboInput.Items.Add(DongleParameter.DORMEVAN2012.AmplitudeArray[RefIndex].ToString("0.##"));
                }
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SweepTimeSecondFunctionButtons[0].ID)
            {
                for (RefIndex = DongleParameter.DORMEVAN2012.SweepTime.GetLowerBound(0); RefIndex < DongleParameter.DORMEVAN2012.SweepTime.Length; RefIndex++)
                {
                    cboInput.Items.Add(DongleParameter.DORMEVAN2012.SweepTime[RefIndex]);
                }
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AdapterSecondFunctionButtons[1].ID)
            {
                // The list shows the serial port names present on the machine when the dialog
                // opens, so it changes as ports appear or disappear.
                String[] RefPortNameList = System.IO.Ports.SerialPort.GetPortNames();
                // With no ports found, the list stays empty, and Open_Input_ComboBox then makes no
                // selection for this button.
                if ((RefPortNameList != null) && (RefPortNameList.Length > 0))
                {
                    for (RefIndex = RefPortNameList.GetLowerBound(0); RefIndex < RefPortNameList.GetLength(0); RefIndex++)
                    {
                        cboInput.Items.Add(RefPortNameList[RefIndex]);
                    }
                }
            }
            else if ((_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons[1].ID) || (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AmplitudeSecondFunctionButtons[1].ID))
            {
                // The DORMEVAN2012 and VSA2017 amplitude-unit buttons share one list of unit
                // strings and differ only in which saved index gets selected.
                for (RefIndex = Unit.UnitConversion.AmplitudeUnit.GetLowerBound(0); RefIndex < Unit.UnitConversion.AmplitudeUnit.Length; RefIndex++)
                {
                    cboInput.Items.Add(Unit.UnitConversion.AmplitudeUnit[RefIndex]);
                }
            }
            else if ((_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[1].ID) || (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[2].ID) || (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[4].ID) || (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[5].ID) || (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[7].ID) || (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[8].ID) || (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[10].ID) || (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[11].ID))
            {
                // All eight delta marker start and end buttons list the same marker names, so a
                // marker's position in MarkerOfSpectrumAnalyzer is its list index.
                for (RefIndex = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer.GetLowerBound(0); RefIndex < SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer.Length; RefIndex++)
                {
                    cboInput.Items.Add(SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[RefIndex].Name);
                }
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017VideoBandWidthSecondFunctionButtons[1].ID)
            {
                // VBW is a two-dimensional table: the row comes from the dongle's current
                // VBWIndex, and the loop runs through that row's columns, so the choices depend on
                // the current setting.
                for (RefIndex = DongleParameter.VSA2017.VBW.GetLowerBound(1); RefIndex < DongleParameter.VSA2017.VBW.GetLength(1); RefIndex++)
                {
                    // Each frequency gets its own best-fitting unit, and the displayed text is the
                    // scaled value followed by that unit.
                    String RefUnit = Unit.UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, DongleParameter.VSA2017.VBW[curDORMEVANDongle.VSA2017Para.VBWIndex, RefIndex]);
                    cboInput.Items.Add(Unit.UnitConversion.ReturnValueWithUnit(Convert.ToUInt64(DongleParameter.VSA2017.VBW[curDORMEVANDongle.VSA2017Para.VBWIndex, RefIndex]), RefUnit) + RefUnit);
                }
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PLLResolutionBandWidthSecondFunctionButtons[1].ID)
            {
                // Each PLL RBW entry is shown as a scaled value with its best-fitting frequency
                // unit, in table order.
                for (RefIndex = DongleParameter.VSA2017.PLLRBW.GetLowerBound(0); RefIndex < DongleParameter.VSA2017.PLLRBW.Length; RefIndex++)
                {
                    String RefUnit = Unit.UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, DongleParameter.VSA2017.PLLRBW[RefIndex]);
                    cboInput.Items.Add(Unit.UnitConversion.ReturnValueWithUnit(Convert.ToUInt64(DongleParameter.VSA2017.PLLRBW[RefIndex]), RefUnit) + RefUnit);
                }
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FFTResolutionBandWidthSecondFunctionButtons[1].ID)
            {
                for (RefIndex = DongleParameter.VSA2017.FFTRBW.GetLowerBound(0); RefIndex < DongleParameter.VSA2017.FFTRBW.Length; RefIndex++)
                {
                    String RefUnit = Unit.UnitConversion.ReturnPerfertUnit(CustomizeButtons.SecondFunctionButtonInfo.Unit.Frequency, DongleParameter.VSA2017.FFTRBW[RefIndex]);
                    // Unlike the VBW and PLL lists, the FFT values are passed to
                    // ReturnValueWithUnit without converting them to UInt64 first.
                    cboInput.Items.Add(Unit.UnitConversion.ReturnValueWithUnit(DongleParameter.VSA2017.FFTRBW[RefIndex], RefUnit) + RefUnit);
                }
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[0].ID)
            {
                // Enum values are added as objects, so the list shows their names and the item
                // index equals the value's position in the enum.
                Array RefArray = Enum.GetValues(typeof(DORMEVAN.Constant.DigitalDemodulationChartType));
                for (RefIndex = 0; RefIndex < RefArray.Length; RefIndex++)
                {
                    cboInput.Items.Add(RefArray.GetValue(RefIndex));
                }
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[0].ID)
            {
                // The analog chart types are listed in enum order, so the selected index is the
                // value's position in the enum.
                Array RefArray = Enum.GetValues(typeof(DORMEVAN.Constant.AnalogDemodulationChartType));
                for (RefIndex = 0; RefIndex < RefArray.Length; RefIndex++)
                {
                    cboInput.Items.Add(RefArray.GetValue(RefIndex));
                }
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[0].ID)
            {
                // For the axis button, the chart list depends on the current demodulation mode:
                // AM, PM and FM get the analog chart types, and the listed PSK and MSK modes get
                // the digital ones. Any other mode leaves the list empty.
                if ((curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.AM)) ||
                    (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.PM)) ||
                    (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.FM)))
                {
                    Array RefArray = Enum.GetValues(typeof(DORMEVAN.Constant.AnalogDemodulationChartType));
                    for (RefIndex = 0; RefIndex < RefArray.Length; RefIndex++)
                    {
                        cboInput.Items.Add(RefArray.GetValue(RefIndex));
                    }
                }
                else if ((curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.BPSK)) ||
                    (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.QPSK)) ||
                    (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode._8PSK)) ||
                    (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.GMSK)) ||
                    (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(DongleParameter.VSA2017.DemodulationMode.MSK)))
                {
                    Array RefArray = Enum.GetValues(typeof(DORMEVAN.Constant.DigitalDemodulationChartType));
                    for (RefIndex = 0; RefIndex < RefArray.Length; RefIndex++)
                    {
                        cboInput.Items.Add(RefArray.GetValue(RefIndex));
                    }
                }
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.IQSelectionSecondFunctionButtons[0].ID)
            {
                // AddRange copies the description array in order, so item i stands for IQ mode i.
                cboInput.Items.AddRange(DongleParameter.VSA2017.IQModeDescription);
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.IQSelectionSecondFunctionButtons[1].ID)
            {
                // The list of low-pass filter bandwidths is produced by a call each time the
                // dialog opens, not read from a fixed array.
                cboInput.Items.AddRange(DongleParameter.VSA2017.Get_Lowpass_Filter_Bandwidth_Array());
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.ClockSelectionSecondFunctionButtons[0].ID)
            {
                // Both bounds are included. For example, a lower bound of 1 and an upper bound of
                // 4 give four items, one for each divider value from 1 to 4.
                for (byte RefItem = DongleParameter.VSA2017.XTALDividerValue[0]; RefItem <= DongleParameter.VSA2017.XTALDividerValue[1]; RefItem++)
                {
                    cboInput.Items.Add(DongleParameter.VSA2017.Get_XTAL_Divider_Setting_Description(RefItem));
                }
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.GeneralSettingsSecondFunctionButtons[1].ID)
            {
                // The density descriptions are added in array order, so the list index matches
                // DensityEscapeFactorCoefficientIndex.
                cboInput.Items.AddRange(SpectrumAnalyzer.Density.DensityFunction.DensityDescription);
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[0].ID)
            {
                // Lists every marker by name, in the same order as MarkerOfSpectrumAnalyzer, which
                // CurrentMarksIndex indexes.
                foreach (SpectrumAnalyzer.Marker.MarkerInfo RefMarker in SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer)
                {
                    cboInput.Items.Add(RefMarker.Name);
                }
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[2].ID ||
                _ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.OccupiedBandwidthSecondFunctionButtons[1].ID)
            {
                // The marker series button and the occupied-bandwidth series button share one list
                // of series names, and each selects its own SeriesIndex.
                cboInput.Items.AddRange(SpectrumAnalyzer.Marker.MarkFunction.SeriesNameWhereMarkerCanLive);
            }
            else if (_ButtonID == CustomizeButtons.SecondFunctionButtonsDefine.PeakSecondFunctionButtons[4].ID)
            {
                // The automatic tracking descriptions are listed in order, so the item index
                // matches the marker's AutomaticTrackingFunctionIndex.
                cboInput.Items.AddRange(SpectrumAnalyzer.Marker.MarkFunction.MarkerAutomaticTrackingFunctionDescription);
            }
        }
        /// <summary>
        /// Set and allocate data for input dialog chart
        /// </summary>
        private void Open_Input_ComboBox(Button _senderButton)
        {
            // The Tag must be a SecondFunctionButtonInfo; it is cast below and stored so that
            // handling of the choice knows which setting it belongs to.
            cboInput.Tag = _senderButton.Tag;
            Locate_Input_Controls(_senderButton, ((CustomizeButtons.SecondFunctionButtonInfo)_senderButton.Tag).ButtonFunction);
            int ClickedButtonID = ((CustomizeButtons.SecondFunctionButtonInfo)_senderButton.Tag).ID;
            // The list is filled before any SelectedIndex is set, because selecting an index needs
            // the items to exist already.
            Make_Input_ComboBox(ClickedButtonID);
            if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012ResolutionBandWidthSecondFunctionButtons[0].ID)
            {
                // The stored setting is used directly as the list index, so the enum order must
                // match the order of the ResolutionBandWidth array.
                cboInput.SelectedIndex = (int)curDORMEVANDongle.DORMEVAN2012Para.ResolutionBandWidth;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons[0].ID)
            {
                cboInput.SelectedIndex = curDORMEVANDongle.DORMEVAN2012Para.Amplitude;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SweepTimeSecondFunctionButtons[0].ID)
            {
                cboInput.SelectedIndex = (int)curDORMEVANDongle.DORMEVAN2012Para.SweepTime;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AdapterSecondFunctionButtons[1].ID)
            {
                // Serial port names vary from machine to machine, so the current port is looked up
                // by name. The -1 result leaves the list with no selection instead of setting an
                // index that does not exist.
                int RefIndex = Get_this_SerialPort_Name_Index(serialPort.PortName);
                if (RefIndex != -1)
                    cboInput.SelectedIndex = RefIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons[1].ID)
            {
                cboInput.SelectedIndex = curDORMEVANDongle.DORMEVAN2012Para.AmplitudeUnitIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AmplitudeSecondFunctionButtons[1].ID)
            {
                cboInput.SelectedIndex = curDORMEVANDongle.VSA2017Para.AmplitudeUnitIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[1].ID)
            {
                // Delta marker pairs take three button slots each: buttons 1 and 2 belong to pair
                // 0, 4 and 5 to pair 1, 7 and 8 to pair 2, and 10 and 11 to pair 3. The first
                // button of each pair is the start marker and the second the end marker.
                cboInput.SelectedIndex = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer[0].StartMarkerIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[2].ID)
            {
                cboInput.SelectedIndex = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer[0].EndMarkerIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[4].ID)
            {
                cboInput.SelectedIndex = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer[1].StartMarkerIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[5].ID)
            {
                cboInput.SelectedIndex = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer[1].EndMarkerIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[7].ID)
            {
                cboInput.SelectedIndex = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer[2].StartMarkerIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[8].ID)
            {
                cboInput.SelectedIndex = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer[2].EndMarkerIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[10].ID)
            {
                cboInput.SelectedIndex = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer[3].StartMarkerIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.DeltaMarkerSecondFunctionButtons[11].ID)
            {
                cboInput.SelectedIndex = SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer[3].EndMarkerIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017PLLResolutionBandWidthSecondFunctionButtons[1].ID)
            {
                cboInput.SelectedIndex = curDORMEVANDongle.VSA2017Para.RBWIndexOfPLL;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FFTResolutionBandWidthSecondFunctionButtons[1].ID)
            {
                // The stored FFT window parameter counts from 1 and list indexes count from 0, so
                // a parameter of 3 selects item 2.
                cboInput.SelectedIndex = Convert.ToInt32(curDORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT) - 1;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017VideoBandWidthSecondFunctionButtons[1].ID)
            {
                // The stored VBW table index is shifted by a fixed offset to line it up with the
                // first column of the VBW row listed for this button.
                cboInput.SelectedIndex = curDORMEVANDongle.VSA2017Para.ptlVBWTableIndex - DongleParameter.VSA2017.VBWTableIndexOffset;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[0].ID ||
                ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[0].ID ||
                ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[0].ID)
            {
                // The demodulation setup and axis buttons all select from the same saved chart
                // index, which must fit whichever enum list Make_Input_ComboBox built for them.
                cboInput.SelectedIndex = (int)curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.IQSelectionSecondFunctionButtons[0].ID)
            {
                // The external IQ flag is converted to an index, so off selects item 0 and on
                // selects item 1.
                cboInput.SelectedIndex = Convert.ToInt32(curDORMEVANDongle.VSA2017Para.ExternalIQ);
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.IQSelectionSecondFunctionButtons[1].ID)
            {
                // The register value minus its minimum gives the list index. For example, a
                // register equal to the minimum plus 5 selects item 5.
                cboInput.SelectedIndex = Convert.ToInt32(curDORMEVANDongle.VSA2017Para.ptlMax2112LowpassFilterRegister - DongleParameter.VSA2017.Max2112LPFMinValue);
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.ClockSelectionSecondFunctionButtons[0].ID)
            {
                cboInput.SelectedIndex = DongleParameter.VSA2017.Get_XTAL_Divider_Setting_Index(curDORMEVANDongle);
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.GeneralSettingsSecondFunctionButtons[1].ID)
            {
                cboInput.SelectedIndex = curDORMEVANDongle.VSA2017Para.DensityEscapeFactorCoefficientIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[0].ID)
            {
                // The marker list is selected from the form's current marker, and the next two
                // branches read that marker's series and tracking settings.
                cboInput.SelectedIndex = CurrentMarksIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.MarkerSecondFunctionButtons[2].ID)
            {
                cboInput.SelectedIndex = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].SeriesIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.PeakSecondFunctionButtons[4].ID)
            {
                cboInput.SelectedIndex = SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer[CurrentMarksIndex].AutomaticTrackingFunctionIndex;
            }
            else if (ClickedButtonID == CustomizeButtons.SecondFunctionButtonsDefine.OccupiedBandwidthSecondFunctionButtons[1].ID)
            {
                cboInput.SelectedIndex = SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.SeriesIndex;
            }
            // Focus goes to the list so that arrow keys from the virtual keypad or the keyboard
            // move its selection.
            cboInput.Focus();
        }
        /// <summary>
        /// Forbit use press ENTER to change soft selection on combo box
        /// </summary>
        private void cboInput_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyChar is a character, and it is compared with the numeric values of Keys.Escape
            // and Keys.Return, which equal the ESC and carriage-return character codes.
            if (e.KeyChar == Convert.ToInt32(Keys.Escape))
            {
                // Escape closes the dialog by hiding the input controls, without applying the
                // choice.
                Set_Input_Controls_Invisible();
            }
            // This is a separate check, not an else branch, but a single key press can match at
            // most one of the two.
            if (e.KeyChar == Convert.ToInt32(Keys.Return))
            {
                // Enter is sent to the virtual Enter button, so a keyboard Enter applies the
                // choice through the same handler as a click.
                btnEnter[(int)CustomizeButtons.EnterButtonIndex.Enter].PerformClick();
            }
        }
        /// <summary>
        /// Return virtual key to match the current unit
        /// </summary>
        private Button Get_Enter_Button(string _Unit)
        {
            // Returns the first Enter button that has the unit text as one of its caption lines.
            for (int ButtonIndex = btnEnter.GetLowerBound(0); ButtonIndex < btnEnter.Length; ButtonIndex++)
            {
                // The caption is split at each line break and compared line by line for an exact
                // match, so a unit matches only if it is a whole line and not part of one.
                if (Array.IndexOf(btnEnter[ButtonIndex].Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None), _Unit) != -1)
                    return btnEnter[ButtonIndex];
            }
            // If no caption contains the unit, the last Enter button is used, so the method never
            // returns null.
            return btnEnter[btnEnter.GetUpperBound(0)];
        }
        /// <summary>
        /// Press virtual key to control devices
        /// </summary>
        private void btnKey_Click(object sender, EventArgs e)
        {
            // The visible input control gets focus before the keystroke is sent, because the
            // synthesized key goes to whichever control has focus.
            if (txtInput.Visible == true)
            {
                txtInput.Focus();
            }
            else if (cboInput.Visible == true)
            {
                cboInput.Focus();
            }
            // The button's Tag must convert to a byte from 0 to 255; a larger value, such as the
            // Int32.MaxValue not-found code, makes Convert.ToByte throw OverflowException.
            Win32.User.keybd_event(Convert.ToByte(((Button)sender).Tag), 0, 0, 0);
            // A key-up must follow the key-down so that the system sees a full press and release;
            // without it the key would seem to stay held.
            Win32.User.keybd_event(Convert.ToByte(((Button)sender).Tag), 0, Win32.User.KEYEVENTF_KEYUP, 0);
        }
        #endregion
    }
}
