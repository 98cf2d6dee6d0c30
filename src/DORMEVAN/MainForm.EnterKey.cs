/*
 * Takes the number typed into txtInput and applies it to the setting named by txtInput.Tag. Where
 * the setting has a unit, the number is first converted by the unit of the pressed key. The value
 * is written into the current dongle's DORMEVAN2012 or VSA2017 parameters, the channel-power or
 * occupied-bandwidth settings, or the form's chart-axis arrays. Each branch only sets four
 * follow-up flags; after the branch, the method relabels and repositions the input controls, then
 * refreshes the panel, reopens the box, redraws the chart and sends the parameters, in that order.
 * Frequency changes pass through DORMEVAN2012.Calculate_Frequency or
 * VSA2017.Set_Parameter_from_Frequency, which may change what is kept; comparing the kept value
 * with the typed one decides whether the box is reopened.
 */
using System;



using System.Windows.Forms;

using DongleParameter;



namespace DORMEVAN
{
    public partial class MainForm
    {
        /// <summary>
        /// Applies a typed value to whichever setting opened the input box. The setting is
        /// identified by the ID in txtInput.Tag, and the unit comes from the text of the key that
        /// was pressed. A text box that holds no number (empty, or only a sign or a dot) does
        /// nothing. A combo-box input only hides the input controls.
        /// </summary>
        private void btnEnter_Click(object sender, EventArgs e)
        {
            // These flags decide the follow-up work after the value is applied.
            // updateSecondFunctionPanel refreshes the second-function panel, sendCommand sends the
            // parameters to the dongle, updateSpectralAnalysisChart redraws the chart area, and
            // resetInputTextBox reopens the input box so it shows the value that was actually kept.
            bool updateSecondFunctionPanel = false;
            bool sendCommand = false;
            bool updateSpectralAnalysisChart = false;
            bool resetInputTextBox = false;

            // Only the text-box path parses and applies a value. When neither the text box nor the
            // combo box is visible, pressing Enter does nothing at all.
            if (txtInput.Visible == true)
            {
                double inputValue;
                // double.TryParse uses the current culture, so the decimal and group separators
                // follow the system settings. It also accepts the culture's NaN and infinity
                // symbols, which reach the branches below as non-finite values; the
                // Convert.ToUInt64, ToUInt32 and ToInt32 calls throw OverflowException on such
                // values.
                if (double.TryParse(txtInput.Text, out inputValue))
                {
                    // The caption of the pressed key is mapped to an index. Each unit branch below
                    // checks that index against the bounds of its own unit array before using it.
                    // The cast requires the sender to be a Button, so this handler can only be
                    // wired to buttons.
                    int unitIndex = Return_Enter_Button_Index(((Button)sender).Text);
                    // UnitStr starts as the unit shown in the label and is written back to the
                    // label after the branches. A unit chosen by the pressed key therefore stays
                    // on display for the next entry, and settings without unit conversion keep
                    // their label unchanged.
                    string UnitStr = lblInputUnit.Text;
                    // txtInput.Tag must hold the SecondFunctionButtonInfo of the setting being
                    // edited when the box is opened. Every branch is chosen by comparing this ID
                    // with entries of the SecondFunctionButtonsDefine tables, so adding a setting
                    // means adding its ID to the right list.
                    int functionID = ((CustomizeButtons.SecondFunctionButtonInfo)txtInput.Tag).ID;

                    // Every setting in this list is entered as a frequency and converted through
                    // FrequencyUnit.
                    if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons[0].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons[1].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons[2].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SpanSecondFunctionButtons[0].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.ChannelPowerSecondFunctionButtons[2].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.ChannelPowerSecondFunctionButtons[3].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FrequencySecondFunctionButtons[0].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FrequencySecondFunctionButtons[1].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SpanSecondFunctionButtons[0].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[1].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[2].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[6].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[1].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[2].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.GeneralSettingsSecondFunctionButtons[2].ID)
                    {
                        // The bounds check keeps the lookup inside the array. A key whose index
                        // falls outside the frequency units keeps the label's current unit instead
                        // of throwing IndexOutOfRangeException.
                        if (unitIndex >= Unit.UnitConversion.FrequencyUnit.GetLowerBound(0) && unitIndex <= Unit.UnitConversion.FrequencyUnit.GetUpperBound(0))
                        {
                            UnitStr = Unit.UnitConversion.FrequencyUnit[unitIndex];
                        }

                        // convertedValue is the typed number restated without its unit. Every
                        // frequency branch below stores a rounded form of it and later compares
                        // what was kept against this value to decide whether to reopen the box.
                        double convertedValue = Unit.UnitConversion.ReturnValueWithoutUnit(inputValue, UnitStr);

                        // Only start (in 10 Hz units), step and points are written back for
                        // DORMEVAN2012. An edit of end, start, center or span is therefore turned
                        // into those three values through Calculate_Frequency, and the edited
                        // value itself is not stored directly.
                        if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons[0].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons[1].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons[2].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SpanSecondFunctionButtons[0].ID)
                        {
                            // DORMEVAN2012Para.StartFrequency is stored in units of 10 Hz. It is
                            // multiplied by 10 here and divided by 10 again when written back. For
                            // example, a stored 240000000 becomes 2400000000 for the calculation.
                            ulong startFrequency = Convert.ToUInt64(curDORMEVANDongle.DORMEVAN2012Para.StartFrequency) * Convert.ToUInt64(10);
                            // Only the variable for the edited setting is overwritten below. The
                            // others keep these starting values, 0 for center and end and
                            // UInt64.MaxValue for span, when Calculate_Frequency receives all of
                            // them by reference.
                            ulong centerFrequency = 0;
                            ulong endFrequency = 0;
                            ulong spanFrequency = Convert.ToUInt64(UInt64.MaxValue);
                            // Step and points enter with their current values and are written back
                            // after the calculation, so the calculation may change them too.
                            ulong stepFrequency = Convert.ToUInt64(curDORMEVANDongle.DORMEVAN2012Para.Step);
                            uint points = curDORMEVANDongle.DORMEVAN2012Para.Points;

                            // Convert.ToUInt64 rounds to the nearest integer, sending halves to
                            // the even neighbour, so 1.5 becomes 2 and 2.5 becomes 2. It throws
                            // OverflowException for NaN and for values outside the ulong range,
                            // such as a negative frequency.
                            if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons[0].ID)
                                endFrequency = Convert.ToUInt64(convertedValue);
                            else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons[1].ID)
                                startFrequency = Convert.ToUInt64(convertedValue);
                            else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons[2].ID)
                            {
                                centerFrequency = Convert.ToUInt64(convertedValue);
                                // Editing the center frequency turns channel power off. The span
                                // edit below does the same, while start and end edits leave
                                // channel power as it was.
                                SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.Enable = false;
                            }
                            else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SpanSecondFunctionButtons[0].ID)
                            {
                                spanFrequency = Convert.ToUInt64(convertedValue);
                                SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.Enable = false;
                            }

                            // Calculate_Frequency receives all six values by reference together
                            // with DORMEVAN2012.FrequencyBand. Afterwards start, step and points
                            // are stored, and the four frequencies are read for the reset checks
                            // that follow.
                            DORMEVAN2012.Calculate_Frequency(ref startFrequency, ref centerFrequency, ref endFrequency, ref spanFrequency, ref stepFrequency, ref points, DORMEVAN2012.FrequencyBand);

                            // Integer division drops the last digit before storage: a computed
                            // 2400000005 is stored as 240000000, which reads back as 2400000000.
                            // Convert.ToUInt32 throws OverflowException if the quotient exceeds
                            // uint.MaxValue.
                            curDORMEVANDongle.DORMEVAN2012Para.StartFrequency = Convert.ToUInt32(startFrequency / Convert.ToUInt64(10));
                            curDORMEVANDongle.DORMEVAN2012Para.Step = Convert.ToUInt32(stepFrequency);
                            curDORMEVANDongle.DORMEVAN2012Para.Points = points;

                            // The amplitude array is built from curDORMEVANDongle, so it has to
                            // come after the write-back above to use the new start, step and
                            // points. Adjust_Amplitude_Index then receives the dongle by
                            // reference.
                            DORMEVAN2012.AmplitudeArray = DORMEVAN2012.Make_Amplitude_Array(curDORMEVANDongle);
                            DORMEVAN2012.Adjust_Amplitude_Index(ref curDORMEVANDongle);

                            // Only the value that was edited is compared, so a change the
                            // calculation makes to another value does not reopen the box by
                            // itself.
                            if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons[0].ID)
                            {
                                // The ulong is widened to double for the comparison. A ulong can
                                // never equal a fraction, so a typed end of 1.5 always reopens the
                                // box, as does any value the calculation moved.
                                if (endFrequency != convertedValue)
                                    resetInputTextBox = true;
                            }
                            else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons[1].ID)
                            {
                                if (startFrequency != convertedValue)
                                    resetInputTextBox = true;
                            }
                            else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012FrequencySecondFunctionButtons[2].ID)
                            {
                                if (centerFrequency != convertedValue)
                                    resetInputTextBox = true;
                            }
                            else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012SpanSecondFunctionButtons[0].ID)
                            {
                                if (spanFrequency != convertedValue)
                                    resetInputTextBox = true;
                            }

                            // DORMEVAN2012 frequency edits always refresh the panel and send the
                            // parameters, whether or not the value was adjusted.
                            updateSecondFunctionPanel = true;
                            sendCommand = true;
                        }
                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FrequencySecondFunctionButtons[0].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FrequencySecondFunctionButtons[1].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[1].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[2].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[1].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[2].ID)
                        {
                            // CenterFreq is the default. The three start-frequency settings switch
                            // it to StartFreq, and SetSpanWithCenterFrequency is stored to match
                            // the edited setting before the parameters are rebuilt.
                            VSA2017.UpdatedFrequencyType updatedFrequencyType = VSA2017.UpdatedFrequencyType.CenterFreq;

                            if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FrequencySecondFunctionButtons[0].ID ||
                                functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[2].ID ||
                                functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[2].ID)
                            {
                                // The center-frequency setting of the frequency, digital and
                                // analog setup menus all share this path.
                                curDORMEVANDongle.VSA2017Para.CenterFrequency = Convert.ToUInt64(convertedValue);
                                curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = true;
                            }
                            else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FrequencySecondFunctionButtons[1].ID ||
                                functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[1].ID ||
                                functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[1].ID)
                            {
                                curDORMEVANDongle.VSA2017Para.StartFrequency = Convert.ToUInt64(convertedValue);
                                curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = false;
                                updatedFrequencyType = VSA2017.UpdatedFrequencyType.StartFreq;
                            }

                            // Set_Parameter_from_Frequency rebuilds the dongle's parameters from
                            // the frequency that changed. Set_Amplitude then reapplies the current
                            // amplitude so that it fits the rebuilt parameters.
                            VSA2017.Set_Parameter_from_Frequency(ref curDORMEVANDongle, updatedFrequencyType);
                            VSA2017.Set_Amplitude(ref curDORMEVANDongle, curDORMEVANDongle.VSA2017Para.Amplitude);

                            if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FrequencySecondFunctionButtons[0].ID ||
                                functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[2].ID ||
                                functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[2].ID)
                            {
                                // The stored value is read after the rebuild, so any limit applied
                                // by Set_Parameter_from_Frequency shows up here as a difference
                                // and reopens the box.
                                if (curDORMEVANDongle.VSA2017Para.CenterFrequency != convertedValue)
                                    resetInputTextBox = true;
                            }
                            else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017FrequencySecondFunctionButtons[1].ID ||
                                functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[1].ID ||
                                functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[1].ID)
                            {
                                if (curDORMEVANDongle.VSA2017Para.StartFrequency != convertedValue)
                                    resetInputTextBox = true;
                            }

                            updateSecondFunctionPanel = true;
                            sendCommand = true;
                        }
                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SpanSecondFunctionButtons[0].ID)
                        {
                            // The span is stored first because Update_Span and
                            // Return_Updated_Frequency_Type below both read it from the dongle.
                            curDORMEVANDongle.VSA2017Para.SpanFrequency = Convert.ToUInt64(convertedValue);

                            // Update_Span runs on the newly stored span first.
                            // Return_Updated_Frequency_Type then picks the frequency type from the
                            // dongle's current state rather than from the edited setting.
                            VSA2017.Update_Span(ref curDORMEVANDongle);
                            VSA2017.Set_Parameter_from_Frequency(ref curDORMEVANDongle, VSA2017.Return_Updated_Frequency_Type(curDORMEVANDongle));

                            // A span changed by Update_Span or by the rebuild no longer equals the
                            // typed value, so the box is reopened to show the span that was kept.
                            if (curDORMEVANDongle.VSA2017Para.SpanFrequency != convertedValue)
                                resetInputTextBox = true;

                            updateSecondFunctionPanel = true;
                            sendCommand = true;
                        }
                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.ChannelPowerSecondFunctionButtons[2].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.ChannelPowerSecondFunctionButtons[3].ID)
                        {
                            // Both values are rounded to whole numbers by Convert.ToUInt32, which
                            // throws OverflowException for negative values or values above
                            // uint.MaxValue.
                            if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.ChannelPowerSecondFunctionButtons[2].ID)
                                SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.ChannelBandWidth = Convert.ToUInt32(convertedValue);
                            else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.ChannelPowerSecondFunctionButtons[3].ID)
                                SpectrumAnalyzer.ChannelPower.ChannelPowerFunction.ChannelPower.SignalSpace = Convert.ToUInt32(convertedValue);

                            updateSecondFunctionPanel = true;
                            // Control_ChannelPower's result picks one of two follow-ups. When it
                            // returns true the parameters are sent; otherwise only the
                            // spectral-analysis chart is redrawn, so exactly one of the two
                            // happens.
                            sendCommand = Control_ChannelPower(tchSpectralAnalysis, ref curDORMEVANDongle);
                            updateSpectralAnalysisChart = !sendCommand;
                        }
                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[6].ID)
                        {
                            curDORMEVANDongle.VSA2017Para.SymbolRate = Convert.ToUInt64(convertedValue);
                            // SamplesDividedBySymbol is a double, so the product is a double
                            // rounded back to ulong. For example 1000000 × 4 gives a span of
                            // 4000000, and 1000000 × 2.5 gives 2500000.
                            curDORMEVANDongle.VSA2017Para.SpanFrequency = Convert.ToUInt64(curDORMEVANDongle.VSA2017Para.SymbolRate * curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol);

                            VSA2017.UpdatedFrequencyType updatedFrequencyType = VSA2017.UpdatedFrequencyType.CenterFreq;

                            // FrequencyOfDigitalDemodulationIsCenterFrequency decides from the
                            // dongle's state whether the span is anchored on the center or on the
                            // start frequency.
                            if (VSA2017.FrequencyOfDigitalDemodulationIsCenterFrequency(curDORMEVANDongle) == true)
                            {
                                curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = true;
                            }
                            else
                            {
                                curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = false;
                                updatedFrequencyType = VSA2017.UpdatedFrequencyType.StartFreq;
                            }

                            VSA2017.Set_Parameter_from_Frequency(ref curDORMEVANDongle, updatedFrequencyType);

                            updateSecondFunctionPanel = true;
                            sendCommand = true;
                        }
                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.GeneralSettingsSecondFunctionButtons[2].ID)
                        {
                            // Convert.ToInt32 rounds, and throws outside the int range.
                            curDORMEVANDongle.VSA2017Para.FrequencyOffset = Convert.ToInt32(convertedValue);
                            updateSecondFunctionPanel = true;
                            sendCommand = true;
                        }
                    }
                    else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[6].ID)
                    {
                        // This setting converts through the time-unit list rather than the
                        // frequency list. An out-of-range key index again falls back to the
                        // label's unit.
                        if (unitIndex >= Unit.UnitConversion.TimeUnit.GetLowerBound(0) && unitIndex <= Unit.UnitConversion.TimeUnit.GetUpperBound(0))
                        {
                            UnitStr = Unit.UnitConversion.TimeUnit[unitIndex];
                        }

                        double convertedValue = Unit.UnitConversion.ReturnValueWithoutUnit(inputValue, UnitStr);

                        curDORMEVANDongle.VSA2017Para.SymbolRate = VSA2017.Get_SymbolRate_Value(convertedValue, 10);

                        // The upper bound is checked first. A rate above
                        // SampleRateOfAnalogDemodulation[1] or below [0] is clamped to that bound,
                        // and the box is reopened to show it. For example, with bounds of 1000 and
                        // 50000, a rate of 60000 is stored as 50000.
                        if (curDORMEVANDongle.VSA2017Para.SymbolRate > VSA2017.SampleRateOfAnalogDemodulation[1])
                        {
                            curDORMEVANDongle.VSA2017Para.SymbolRate = VSA2017.SampleRateOfAnalogDemodulation[1];
                            resetInputTextBox = true;
                        }
                        else if (curDORMEVANDongle.VSA2017Para.SymbolRate < VSA2017.SampleRateOfAnalogDemodulation[0])
                        {
                            curDORMEVANDongle.VSA2017Para.SymbolRate = VSA2017.SampleRateOfAnalogDemodulation[0];
                            resetInputTextBox = true;
                        }

                        // The span is recomputed after clamping, so it always uses the symbol rate
                        // that was kept, not the one that was typed.
                        curDORMEVANDongle.VSA2017Para.SpanFrequency = Convert.ToUInt64(curDORMEVANDongle.VSA2017Para.SymbolRate * curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol);

                        VSA2017.UpdatedFrequencyType updatedFrequencyType = VSA2017.UpdatedFrequencyType.CenterFreq;

                        // AM and FM anchor the span on the center and PM on the start. Any other
                        // mode keeps the CenterFreq type and leaves SetSpanWithCenterFrequency as
                        // it was.
                        if (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode.AM) ||
                            curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode.FM))
                        {
                            curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = true;
                        }
                        else if (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode.PM))
                        {
                            curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = false;
                            updatedFrequencyType = VSA2017.UpdatedFrequencyType.StartFreq;
                        }

                        VSA2017.Set_Parameter_from_Frequency(ref curDORMEVANDongle, updatedFrequencyType);

                        updateSecondFunctionPanel = true;
                        sendCommand = true;
                    }
                    else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SweepTimeSecondFunctionButtons[0].ID)
                    {
                        if (unitIndex >= Unit.UnitConversion.TimeUnit.GetLowerBound(0) && unitIndex <= Unit.UnitConversion.TimeUnit.GetUpperBound(0))
                        {
                            UnitStr = Unit.UnitConversion.TimeUnit[unitIndex];
                        }

                        double convertedValue = Unit.UnitConversion.ReturnValueWithoutUnit(inputValue, UnitStr);

                        // Set_RBW runs before Get_Main_Period, so the period is computed from a
                        // dongle that already carries the updated RBW.
                        VSA2017.Set_RBW(ref curDORMEVANDongle);

                        uint mainPeriod = VSA2017.Get_Main_Period(curDORMEVANDongle, convertedValue);

                        // The main period is only ever raised here. With a stored 100 and a
                        // computed 80, 100 stays; a computed 150 replaces it.
                        if (mainPeriod > curDORMEVANDongle.VSA2017Para.ptlMainPeriod)
                        {
                            curDORMEVANDongle.VSA2017Para.ptlMainPeriod = mainPeriod;
                        }

                        // The box is always reopened for this setting, because the kept sweep time
                        // depends on the computed main period rather than on the typed value.
                        resetInputTextBox = true;
                        updateSecondFunctionPanel = true;
                        sendCommand = true;
                    }
                    else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[7].ID ||
                        functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[7].ID)
                    {
                        if (unitIndex >= Unit.UnitConversion.TimeUnit.GetLowerBound(0) && unitIndex <= Unit.UnitConversion.TimeUnit.GetUpperBound(0))
                        {
                            UnitStr = Unit.UnitConversion.TimeUnit[unitIndex];
                        }
                        // Convert.ToUInt32 rounds the converted frame period to a whole number and
                        // throws for a negative one. The parameters are then rebuilt anchored on
                        // the start frequency.
                        curDORMEVANDongle.VSA2017Para.FramePeriod = Convert.ToUInt32(Unit.UnitConversion.ReturnValueWithoutUnit(inputValue, UnitStr));
                        VSA2017.Set_Parameter_from_Frequency(ref curDORMEVANDongle, VSA2017.UpdatedFrequencyType.StartFreq);
                        updateSecondFunctionPanel = true;
                        sendCommand = true;
                    }
                    else
                    {
                        // From here on, every setting uses inputValue exactly as typed. No unit
                        // conversion is applied, and UnitStr keeps the label's unit.
                        if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons[2].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons[3].ID)
                        {
                            // double.MaxValue fills whichever of factor and gain was not typed.
                            double antennaFactor = double.MaxValue;
                            double antennaGain = double.MaxValue;

                            if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons[2].ID)
                            {
                                antennaFactor = inputValue;
                            }
                            else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.DORMEVAN2012AmplitudeSecondFunctionButtons[3].ID)
                            {
                                // The DORMEVAN2012 frequency plan is recomputed only to get the end
                                // frequency, which the antenna gain-to-factor conversion depends
                                // on. The results are not stored.
                                ulong startFrequency = Convert.ToUInt64(curDORMEVANDongle.DORMEVAN2012Para.StartFrequency) * Convert.ToUInt64(10);
                                ulong centerFrequency = 0;
                                ulong endFrequency = 0;
                                ulong spanFrequency = Convert.ToUInt64(UInt64.MaxValue);
                                ulong stepFrequency = Convert.ToUInt64(curDORMEVANDongle.DORMEVAN2012Para.Step);
                                uint points = curDORMEVANDongle.DORMEVAN2012Para.Points;

                                DORMEVAN2012.Calculate_Frequency(ref startFrequency, ref centerFrequency, ref endFrequency, ref spanFrequency, ref stepFrequency, ref points, DORMEVAN2012.FrequencyBand);

                                antennaGain = inputValue;

                                // Calculate_Antenna_Parameter receives both values by reference.
                                // Only the factor it leaves in antennaFactor is stored below; the
                                // typed gain itself is not kept.
                                Unit.UnitConversion.Calculate_Antenna_Parameter(ref antennaFactor, ref antennaGain, endFrequency);
                            }

                            // For a typed factor, the value is stored unchanged; for a typed gain,
                            // the computed factor is stored.
                            curDORMEVANDongle.DORMEVAN2012Para.AntennaFactor = antennaFactor;

                            // Only the DORMEVAN2012 product rebuilds its amplitude
                            // array after the antenna factor changes.
                            if (SpectrumAnalyzer.Model.Return_Product_Name(curDORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                            {
                                DORMEVAN2012.AmplitudeArray = DORMEVAN2012.Make_Amplitude_Array(curDORMEVANDongle);
                                DORMEVAN2012.Adjust_Amplitude_Index(ref curDORMEVANDongle);
                            }

                            updateSecondFunctionPanel = true;
                            sendCommand = true;
                        }

                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AmplitudeSecondFunctionButtons[0].ID)
                        {
                            // AdditionalValueForUnit is subtracted before Set_Amplitude, so the
                            // stored amplitude excludes it.
                            inputValue = inputValue - curDORMEVANDongle.VSA2017Para.AdditionalValueForUnit;

                            VSA2017.Set_Amplitude(ref curDORMEVANDongle, inputValue);

                            // This check compares text, not numbers. Typing 10.0 when 10 is stored
                            // compares "10.0" with "10" and reopens the box, even though the value
                            // is the same.
                            if (txtInput.Text != Convert.ToString(curDORMEVANDongle.VSA2017Para.Amplitude))
                                resetInputTextBox = true;

                            updateSecondFunctionPanel = true;
                            sendCommand = true;
                        }
                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AmplitudeSecondFunctionButtons[4].ID)
                        {
                            // The increment is rounded and clamped to the range 1 to 10: 12
                            // becomes 10, 0 becomes 1 and 3.6 becomes 4. Convert.ToInt32 throws
                            // OverflowException for values outside the int range.
                            LeftAxisIncrementOfSpectralAnalysis[(int)Constant.SpectralAnalysisChartType.SA] = Math.Min(10, Math.Max(1, Convert.ToInt32(inputValue)));
                            // Axis-only changes redraw the chart locally and leave sendCommand
                            // false, so nothing is sent to the dongle.
                            Set_Spectral_Analysis_Left_Axis(tchSpectralAnalysis, curDORMEVANDongle);

                            // As with the amplitude, the comparison is textual, so any input that
                            // is not already a whole number from 1 to 10 reopens the box.
                            if (txtInput.Text != Convert.ToString(Convert.ToInt32(LeftAxisIncrementOfSpectralAnalysis[(int)Constant.SpectralAnalysisChartType.SA])))
                                resetInputTextBox = true;

                            updateSecondFunctionPanel = true;
                        }

                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AmplitudeSecondFunctionButtons[2].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AmplitudeSecondFunctionButtons[3].ID)
                        {
                            double antennaFactor = double.MaxValue;
                            double antennaGain = double.MaxValue;

                            if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AmplitudeSecondFunctionButtons[2].ID)
                            {
                                antennaFactor = inputValue;
                            }
                            else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AmplitudeSecondFunctionButtons[3].ID)
                            {
                                antennaGain = inputValue;
                            }

                            // Set_AntennaFactor receives both values and the dongle by reference.
                            // Only the left axis is redrawn afterwards, and sendCommand stays
                            // false, so nothing is sent.
                            VSA2017.Set_AntennaFactor(ref antennaFactor, ref antennaGain, ref curDORMEVANDongle);
                            Set_Spectral_Analysis_Left_Axis(tchSpectralAnalysis, curDORMEVANDongle);

                            updateSecondFunctionPanel = true;
                        }
                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[1].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[2].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[3].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[4].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[5].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[6].ID)
                        {
                            // The six axis settings write into separate arrays for analog modes
                            // (AM, PM, FM) and digital modes (BPSK, QPSK, 8PSK, GMSK, MSK). Each
                            // is indexed by CurrentChartIndexOfDemodulation. In any other mode
                            // nothing is stored, but the panel is still refreshed.
                            if (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode.AM) ||
                                curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode.PM) ||
                                curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode.FM))
                            {
                                // Maximum and minimum values keep their sign. Increments take
                                // Math.Abs, and grid pen counts take Math.Abs and are then rounded
                                // by Convert.ToUInt32, so -3.6 becomes 4.
                                if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[1].ID)
                                    LeftAxisMaxValueOfAnalogDemodulation[curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation] = inputValue;
                                else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[2].ID)
                                    LeftAxisIncrementOfAnalogDemodulation[curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation] = Math.Abs(inputValue);
                                else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[3].ID)
                                    LeftAxisGridPenCountOfAnalogDemodulation[curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation] = Convert.ToUInt32(Math.Abs(inputValue));
                                else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[4].ID)
                                    BottomAxisMinValueOfAnalogDemodulation[curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation] = inputValue;
                                else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[5].ID)
                                    BottomAxisIncrementOfAnalogDemodulation[curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation] = Math.Abs(inputValue);
                                else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[6].ID)
                                    BottomAxisGridPenCountOfAnalogDemodulation[curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation] = Convert.ToUInt32(Math.Abs(inputValue));
                            }
                            else if (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode.BPSK) ||
                                curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode.QPSK) ||
                                curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode._8PSK) ||
                                curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode.GMSK) ||
                                curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode.MSK))
                            {
                                if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[1].ID)
                                    LeftAxisMaxValueOfDigitalDemodulation[curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation] = inputValue;
                                else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[2].ID)
                                    LeftAxisIncrementOfDigitalDemodulation[curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation] = Math.Abs(inputValue);
                                else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[3].ID)
                                    LeftAxisGridPenCountOfDigitalDemodulation[curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation] = Convert.ToUInt32(Math.Abs(inputValue));
                                else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[4].ID)
                                    BottomAxisMinValueOfDigitalDemodulation[curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation] = inputValue;
                                else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[5].ID)
                                    BottomAxisIncrementOfDigitalDemodulation[curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation] = Math.Abs(inputValue);
                                else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017SetAxisSecondFunctionButtons[6].ID)
                                    BottomAxisGridPenCountOfDigitalDemodulation[curDORMEVANDongle.VSA2017Para.CurrentChartIndexOfDemodulation] = Convert.ToUInt32(Math.Abs(inputValue));
                            }

                            // Axis edits only change the form's arrays, so the panel is refreshed
                            // but nothing is sent.
                            updateSecondFunctionPanel = true;
                        }

                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[5].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[5].ID)
                        {
                            // The raw input becomes the samples-per-symbol ratio, and the span is
                            // recomputed from it and the current symbol rate in the same way as in
                            // the symbol-rate branches.
                            curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol = inputValue;
                            curDORMEVANDongle.VSA2017Para.SpanFrequency = Convert.ToUInt64(curDORMEVANDongle.VSA2017Para.SymbolRate * curDORMEVANDongle.VSA2017Para.SamplesDividedBySymbol);

                            VSA2017.UpdatedFrequencyType updatedFrequencyType = VSA2017.UpdatedFrequencyType.CenterFreq;

                            // The analog setting chooses its anchor from the demodulation mode,
                            // with AM and FM on the center and PM on the start. The digital
                            // setting asks FrequencyOfDigitalDemodulationIsCenterFrequency
                            // instead.
                            if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[5].ID)
                            {
                                if (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode.AM) ||
                                    curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode.FM))
                                {
                                    curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = true;
                                }
                                else if (curDORMEVANDongle.VSA2017Para.DemodulationMode == Convert.ToByte(VSA2017.DemodulationMode.PM))
                                {
                                    curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = false;
                                    updatedFrequencyType = VSA2017.UpdatedFrequencyType.StartFreq;
                                }
                            }
                            else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[5].ID)
                            {
                                updatedFrequencyType = VSA2017.UpdatedFrequencyType.CenterFreq;

                                if (VSA2017.FrequencyOfDigitalDemodulationIsCenterFrequency(curDORMEVANDongle) == true)
                                {
                                    curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = true;
                                }
                                else
                                {
                                    curDORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = false;
                                    updatedFrequencyType = VSA2017.UpdatedFrequencyType.StartFreq;
                                }
                            }

                            VSA2017.Set_Parameter_from_Frequency(ref curDORMEVANDongle, updatedFrequencyType);

                            updateSecondFunctionPanel = true;
                            sendCommand = true;
                        }
                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[8].ID)
                        {
                            // Convert.ToInt32 rounds the display count to a whole number. The
                            // parameters are then rebuilt anchored on the start frequency, so the
                            // new count takes effect before sending.
                            curDORMEVANDongle.VSA2017Para.SymbolDisplayNumberOfDigitalDemodulation = Convert.ToInt32(inputValue);

                            VSA2017.Set_Parameter_from_Frequency(ref curDORMEVANDongle, VSA2017.UpdatedFrequencyType.StartFreq);

                            updateSecondFunctionPanel = true;
                            sendCommand = true;
                        }

                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017DigitalDemodulationSetupSecondFunctionButtons[4].ID ||
                            functionID == CustomizeButtons.SecondFunctionButtonsDefine.VSA2017AnalogDemodulationSetupSecondFunctionButtons[4].ID)
                        {
                            // The phase shift is only stored. It refreshes the panel but sets no
                            // send or redraw flag.
                            curDORMEVANDongle.VSA2017Para.ShiftPhase = inputValue;

                            updateSecondFunctionPanel = true;
                        }

                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.GeneralSettingsSecondFunctionButtons[3].ID)
                        {
                            // The amplitude offset is likewise only stored and refreshed on the
                            // panel, without sending.
                            curDORMEVANDongle.VSA2017Para.AmplitudeOffset = inputValue;

                            updateSecondFunctionPanel = true;
                        }

                        else if (functionID == CustomizeButtons.SecondFunctionButtonsDefine.OccupiedBandwidthSecondFunctionButtons[2].ID)
                        {
                            // The ratio is kept within 0 to 100. Values inside that range are
                            // stored as typed, and the box is not reopened.
                            if (inputValue >= 0 && inputValue <= 100)
                            {
                                SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Ratio = inputValue;
                            }
                            else
                            {
                                // The comparison uses the ratio held before clamping. With a
                                // stored 90 and an input of 150, the box is reopened and 100 is
                                // stored. A NaN input fails both range tests, so it reopens the
                                // box and leaves the ratio unchanged.
                                if (inputValue != SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Ratio)
                                    resetInputTextBox = true;

                                if (inputValue > 100)
                                    SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Ratio = 100;
                                else if (inputValue < 0)
                                    SpectrumAnalyzer.OccupiedBandwidth.OccupiedBandwidthFunction.OccupiedBandwidth.Ratio = 0;
                            }

                            updateSecondFunctionPanel = true;
                        }
                    }

                    // Every path that parsed a number reaches this point, including settings whose
                    // branch stored nothing, so the label and input controls are always updated.
                    lblInputUnit.Text = UnitStr;

                    // The input controls are repositioned next to the button found in
                    // btnSecondFunction for the edited setting's ID, using that setting's
                    // ButtonFunction.
                    Locate_Input_Controls(CustomizeButtons.SecondFunctionButtons.Get_Second_Function_Button(btnSecondFunction, ((CustomizeButtons.SecondFunctionButtonInfo)txtInput.Tag).ID), ((CustomizeButtons.SecondFunctionButtonInfo)txtInput.Tag).ButtonFunction);

                    txtInput.Focus(); // if reset second function data, input textbox will be locate error position, refocus input textbox to relocate

                    // The follow-ups run in a fixed order: panel refresh, reopening the box, chart
                    // redraw, then sending. The box is reopened after the panel is rebuilt, so it
                    // is opened against the refreshed panel.
                    if (updateSecondFunctionPanel == true)
                    {
                        // The panel to rebuild is named by pnlSecondFunctionButtons.Tag, read as a
                        // string.
                        Update_Second_Function_Panel(Convert.ToString(pnlSecondFunctionButtons.Tag));
                    }

                    if (resetInputTextBox == true)
                    {
                        // functionID & 0xff keeps the low 8 bits of the ID as the index into
                        // btnSecondFunction. For example, an ID of 0x0305 selects element 5.
                        Open_Input_TextBox(btnSecondFunction[functionID & 0xff]); // if reset second function data, input textbox will be locate error position
                    }

                    if (updateSpectralAnalysisChart == true)
                    {
                        // Set only by the channel-power branch, and only when Control_ChannelPower
                        // returned false.
                        Update_Spectral_Analysis_TeeChart_Display_Area();
                    }

                    if (sendCommand == true)
                    {
                        // Sending comes last, so the dongle receives its parameters after every
                        // adjustment and clamp above has been applied.
                        Send_Command_Process(curDORMEVANDongle);
                    }
                }
            }
            else if (cboInput.Visible == true)
            {
                // No value is applied from the combo box here; the input controls are only hidden.
                Set_Input_Controls_Invisible();
            }
        }
    }
}
