/*
 * Loads a saved preset folder back into a PresetFilesOption. Read_Preset_File builds one file path
 * per entry of Constant.PresetFileNameSuffix and hands each existing file to its reader: the
 * dongle parameters, the markers, the delta markers, the limit line or one of the two limit
 * arrays. Each reader fills the option fields passed by ref. If any line fails its check or
 * throws, the reader puts that whole section back to defaults and returns false. The parameter
 * file goes to the DORMEVAN2012 or VSA2017 reader, chosen by the product name derived from the
 * dongle serial number. The point count taken at that step feeds the later limit-array reads, and
 * the caller gets back the number of files that were read successfully.
 */
using System;
using System.Windows.Forms;
using System.IO;
using DongleParameter;

namespace PresetFiles
{
    /// <summary>
    /// Groups the preset readers; of these, only General.Read_Preset_File is public, and the
    /// per-product parameter readers are private nested classes.
    /// </summary>
    class LoadPresetFiles
    {
        /// <summary>
        /// Holds the section readers for markers, delta markers and the limit line, which are
        /// private and reached only through Read_Preset_File.
        /// </summary>
        public class General
        {
            /// <summary>
            /// 讀Marker檔
            /// </summary>
            /// <param name="_FilePath">要讀得檔名與路徑</param>
            /// <param name="_Marker">讀完後要寫入裡面的struct array</param>
            private static bool Read_Markers_File(string _FilePath, ref SpectrumAnalyzer.Marker.MarkerInfo[] _Marker)
            {
                // Parses one line per marker, in array order. Field 0 must equal the Name already
                // held by the element at that position; then come the tracking function index,
                // enable as an integer, series index and value index. A failed check does not stop
                // the loop, which ends only at end of stream or on an exception; either way a
                // single failure resets the whole array below.
                bool proceed_reading = true;
                using (StreamReader flReader = new StreamReader(_FilePath))
                {
                    try
                    {
                        int marker_count = 0;
                        // A do-while runs the body once even for an empty file; ReadLine then
                        // yields null, the Split throws, and the catch turns that into a failure
                        // and a full reset.
                        do
                        {
                            //解讀說明: eg. a + SplitChar + b + SplitChar + c + SplitChar + d ...
                            //        _NameAndValue[0]  _NameAndValue[1]  _NameAndValue[2]  _NameAndValue[3]
                            string read_string = flReader.ReadLine();
                            // A line with fewer than five fields makes one of the field reads
                            // below throw IndexOutOfRangeException, which lands in the catch.
                            string[] _NameAndValue = read_string.Split(Common.Constant.SplitChar);
                            // Matching against the element's current Name means the file must list
                            // markers in array order, e.g. the second line must start with the
                            // Name held by _Marker[1], which the reset below sets to Marker2.
                            if (_Marker[marker_count].Name == _NameAndValue[0])
                            {
                                //ParameterString內容判斷是否正確

                                _Marker[marker_count].AutomaticTrackingFunctionIndex = Convert.ToInt32(_NameAndValue[1]);
                                // Enable is stored as an integer, so "0" gives false and any other
                                // integer true; text such as True fails Convert.ToInt32 and sends
                                // control to the catch.
                                _Marker[marker_count].Enable = Convert.ToBoolean(Convert.ToInt32(_NameAndValue[2]));
                                _Marker[marker_count].SeriesIndex = Convert.ToInt32(_NameAndValue[3]);
                                _Marker[marker_count].ValueIndex = Convert.ToInt32(_NameAndValue[4]);
                                // The fields are written before these range checks, so a value
                                // that fails a check stays in place only until the reset below
                                // replaces every element.
                                if (_Marker[marker_count].AutomaticTrackingFunctionIndex >= SpectrumAnalyzer.Marker.MarkFunction.MarkerAutomaticTrackingFunctionDescription.Length)
                                {
                                    proceed_reading = false;
                                }
                                // SeriesNameWhereMarkerCanLive holds four names, so a series index
                                // of 4 or more fails the read.
                                if (_Marker[marker_count].SeriesIndex >= SpectrumAnalyzer.Marker.MarkFunction.SeriesNameWhereMarkerCanLive.Length)
                                {
                                    proceed_reading = false;
                                }
                            }
                            else
                            {
                                proceed_reading = false;
                            }
                            // A file with more lines than the array has markers makes the next
                            // pass index past the end; the exception is caught and the whole array
                            // is reset. Fewer lines leave the remaining markers as they were and
                            // still return true.
                            ++marker_count;
                        }
                        while (!flReader.EndOfStream);
                    }
                    catch
                    {
                        // Format and overflow errors from Convert end up here as well and count as
                        // a failed read.
                        proceed_reading = false;
                    }
                }
                //若有問題則將ParameterTable內容清除 並重設Default內容
                if (!proceed_reading)
                {
                    //读取预设档后异常则 全部Marker复位
                    for (int i = _Marker.GetLowerBound(0); i < _Marker.Length; ++i)
                    {
                        // Each element is replaced by a new disabled MarkerInfo with its 1-based
                        // name, e.g. index 0 becomes Marker1, which is the name the next read of
                        // this file will expect on its first line.
                        _Marker[i] = new SpectrumAnalyzer.Marker.MarkerInfo("Marker" + Convert.ToString(i + 1));
                    }
                }
                // True only when every line matched its marker by name and passed both range
                // checks.
                return proceed_reading;
            }

            /// <summary>
            /// 讀DeltaMarker檔
            /// </summary>
            /// <param name="_FilePath">要讀得檔名與路徑</param>
            /// <param name="_DeltaMarker">讀完後要寫入裡面的struct array</param>
            private static bool Read_DeltaMarkers_File(string _FilePath, ref SpectrumAnalyzer.Marker.DeltaMarkerInfo[] _DeltaMarker)
            {
                // Same scheme as the marker reader, but the expected name is built rather than
                // taken from the element: the DeltaMarker1 button description followed by the
                // 1-based line number, so the third line must start with that description plus 3.
                // The fields after the name are enable as an integer, start marker index and end
                // marker index.
                bool proceed_reading = true;
                using (StreamReader flReader = new StreamReader(_FilePath))
                {
                    try
                    {
                        int marker_count = 0;
                        do
                        {
                            string read_string = flReader.ReadLine();
                            string[] _NameAndValue = read_string.Split(Common.Constant.SplitChar);
                            if (_NameAndValue[0] == CustomizeButtons.AllButtons.FunctionButtonsDescription[(int)CustomizeButtons.Buttons.DeltaMarker1] + Convert.ToString(marker_count + 1))
                            {
                                _DeltaMarker[marker_count].Enable = Convert.ToBoolean(Convert.ToInt32(_NameAndValue[1]));
                                _DeltaMarker[marker_count].StartMarkerIndex = Convert.ToInt32(_NameAndValue[2]);
                                _DeltaMarker[marker_count].EndMarkerIndex = Convert.ToInt32(_NameAndValue[3]);
                                // Both indexes point into MarkFunction.MarkerOfSpectrumAnalyzer,
                                // which holds five markers, so a value of 5 or more fails the
                                // read.
                                if (_DeltaMarker[marker_count].StartMarkerIndex >= SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer.Length)
                                {
                                    proceed_reading = false;
                                }
                                if (_DeltaMarker[marker_count].EndMarkerIndex >= SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer.Length)
                                {
                                    proceed_reading = false;
                                }
                            }
                            else
                            {
                                proceed_reading = false;
                            }
                            // As with markers, more lines than the passed array holds throw on the
                            // next pass and reset everything, while fewer lines leave the rest
                            // unchanged.
                            ++marker_count;
                        }
                        while (!flReader.EndOfStream);
                    }
                    catch
                    {
                        proceed_reading = false;
                    }
                }
                //若有問題則將ParameterTable內容清除 並重設Default內容
                if (!proceed_reading)
                {
                    //读取预设档后异常则 全部DeltaMarker复位
                    for (int i = _DeltaMarker.GetLowerBound(0); i < _DeltaMarker.Length; ++i)
                    {
                        // A fresh DeltaMarkerInfo is disabled, with both marker indexes at 0.
                        _DeltaMarker[i] = new SpectrumAnalyzer.Marker.DeltaMarkerInfo();
                    }
                }
                return proceed_reading;
            }

            /// <summary>
            /// 讀LimitLine檔(不包含讀資料)
            /// </summary>
            /// <param name="_FilePath">要讀得檔名與路徑</param>
            /// <param name="_LimitLine">讀完後要寫入裡面的struct</param>
            private static bool Read_LimitLine_File(string _FilePath, ref SpectrumAnalyzer.LimitLine.LimitLineInfo _LimitLine)
            {
                // Every line must start with the LimitLine button description and carry seven
                // values: five integer flags (enable, lower limit enable, upper limit enable,
                // alarm sound, auto stop) and then the detector mode index. Each matching line
                // overwrites the same fields, so with several lines the last one wins. The limit
                // arrays themselves come from separate files that Read_Preset_File passes to
                // Make_LimitLine_Array_From_File.
                bool proceed_reading = true;
                using (StreamReader flReader = new StreamReader(_FilePath))
                {
                    try
                    {
                        int line_count = 0;
                        do
                        {
                            string read_string = flReader.ReadLine();
                            string[] _NameAndValue = read_string.Split(Common.Constant.SplitChar);
                            if (_NameAndValue[0] == CustomizeButtons.AllButtons.FunctionButtonsDescription[(int)CustomizeButtons.Buttons.LimitLine])
                            {
                                _LimitLine.Enable = Convert.ToBoolean(Convert.ToInt32(_NameAndValue[1]));
                                _LimitLine.LimitLineLowerLimitEnable = Convert.ToBoolean(Convert.ToInt32(_NameAndValue[2]));
                                _LimitLine.LimitLineUpperLimitEnable = Convert.ToBoolean(Convert.ToInt32(_NameAndValue[3]));
                                _LimitLine.AlarmSound = Convert.ToBoolean(Convert.ToInt32(_NameAndValue[4]));
                                _LimitLine.AutoStop = Convert.ToBoolean(Convert.ToInt32(_NameAndValue[5]));
                                _LimitLine.DetectorMode = Convert.ToInt32(_NameAndValue[6]);
                                // A failed detector-mode check still lets later lines be read, but
                                // the result stays false and the reset below runs.
                                if (_LimitLine.DetectorMode >= SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLineDetectorMode.Length)
                                {
                                    proceed_reading = false;
                                }
                            }
                            else
                            {
                                proceed_reading = false;
                            }
                            ++line_count;
                        }
                        while (!flReader.EndOfStream);
                    }
                    catch
                    {
                        proceed_reading = false;
                    }
                }
                //若有問題則將ParameterTable內容清除 並重設Default內容
                if (!proceed_reading)
                {
                    // Through ref, this replaces the caller's whole LimitLine value, including any
                    // limit arrays it already held.
                    _LimitLine = new SpectrumAnalyzer.LimitLine.LimitLineInfo();
                }
                return proceed_reading;
            }

            /// <summary>
            /// 讀取所有預設檔(Preset)<br/>
            /// </summary>
            /// <param name="_FolderPath">要讀取的資料夾路徑與名稱</param>
            /// <param name="_LoadPresetFilesOption">預設檔內容會被讀到此class中</param>
            /// <returns>傳回成功讀取的檔案數</returns>
            static public int Read_Preset_File(string _FolderPath, ref PresetFilesOption _LoadPresetFilesOption)
            {
                // Counts the files that exist and whose reader returned true; missing files are
                // not counted.
                int reading_file_number = 0;
                // The point count handed to the limit-array reads. It stays 0 until the loop has
                // passed the frequency-parameter index, so that index must come before both
                // limit-array indexes in PresetFilesDescriptionList for the arrays to be built
                // with the loaded count.
                uint freqLength = 0;
                {
                    // Path.GetFileName on a folder path returns its last segment, and every preset
                    // file name starts with it: for the folder Presets\Set1 and the suffix S, the
                    // path is Presets\Set1\Set1_S.txt.
                    string file_name = Path.GetFileName(_FolderPath);
                    // The loop index is used both as a suffix position and as a
                    // PresetFilesDescriptionList value, so the suffix table and that enumeration
                    // must list their entries in the same order.
                    string[] full_path_and_name_array = new string[Constant.PresetFileNameSuffix.Length];
                    bool _ReadingPreset = false;
                    for (int i = full_path_and_name_array.GetLowerBound(0); i < full_path_and_name_array.Length; ++i)
                    {
                        //讀預設檔
                        full_path_and_name_array[i] = _FolderPath + @"\" + file_name + "_" + Constant.PresetFileNameSuffix[i] + ".txt";
                        if (File.Exists(full_path_and_name_array[i]))
                        {
                            if (i == (int)PresetFilesDescriptionList.FrequencySweptAnalysisParameter)
                            {
                                // The product is derived from the serial number already held in
                                // the option's dongle info, so that number must be set before this
                                // call; a product matching neither name leaves the parameter file
                                // unread.
                                if (SpectrumAnalyzer.Model.Return_Product_Name(_LoadPresetFilesOption.DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                                {
                                    _ReadingPreset = DORMEVAN2012.Read_Parameter_File(full_path_and_name_array[(int)PresetFilesDescriptionList.FrequencySweptAnalysisParameter], ref _LoadPresetFilesOption.DORMEVANDongle);
                                }
                                else if (SpectrumAnalyzer.Model.Return_Product_Name(_LoadPresetFilesOption.DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
                                {
                                    _ReadingPreset = VSA2017.Read_Parameter_File(full_path_and_name_array[(int)PresetFilesDescriptionList.FrequencySweptAnalysisParameter], ref _LoadPresetFilesOption.DORMEVANDongle);
                                }
                            }
                            else if (i == (int)PresetFilesDescriptionList.Markers)
                            {
                                // Each reader resets its own section to defaults when it returns
                                // false, so a failed file still leaves that section in a defined
                                // state.
                                _ReadingPreset = Read_Markers_File(full_path_and_name_array[(int)PresetFilesDescriptionList.Markers], ref _LoadPresetFilesOption.Marker);
                            }
                            else if (i == (int)PresetFilesDescriptionList.DeltaMarkers)
                            {
                                _ReadingPreset = Read_DeltaMarkers_File(full_path_and_name_array[(int)PresetFilesDescriptionList.DeltaMarkers], ref _LoadPresetFilesOption.DeltaMarker);
                            }
                            else if (i == (int)PresetFilesDescriptionList.LimitLine)
                            {
                                _ReadingPreset = Read_LimitLine_File(full_path_and_name_array[(int)PresetFilesDescriptionList.LimitLine], ref _LoadPresetFilesOption.LimitLine);
                            }
                            else if (i == (int)PresetFilesDescriptionList.LimitLineUpperLimitSourceArray)
                            {
                                // The source array and the destination array are both filled
                                // through ref, using the point count set earlier in the loop.
                                _ReadingPreset = SpectrumAnalyzer.LimitLine.LimitLineFunction.Make_LimitLine_Array_From_File(full_path_and_name_array[(int)PresetFilesDescriptionList.LimitLineUpperLimitSourceArray], ref _LoadPresetFilesOption.LimitLine.LimitLineUpperLimitSourceArray, ref _LoadPresetFilesOption.LimitLine.LimitLineUpperLimitDestinationArray, freqLength);
                            }
                            else if (i == (int)PresetFilesDescriptionList.LimitLineLowerLimitSourceArray)
                            {
                                _ReadingPreset = SpectrumAnalyzer.LimitLine.LimitLineFunction.Make_LimitLine_Array_From_File(full_path_and_name_array[(int)PresetFilesDescriptionList.LimitLineLowerLimitSourceArray], ref _LoadPresetFilesOption.LimitLine.LimitLineLowerLimitSourceArray, ref _LoadPresetFilesOption.LimitLine.LimitLineLowerLimitDestinationArray, freqLength);
                            }

                            if (_ReadingPreset)
                            {
                                ++reading_file_number;
                            }
                        }
                        else
                        {
                            // A missing file clears the Enable flag on the shared static markers,
                            // delta markers or limit line held by MarkFunction and
                            // LimitLineFunction, not on the fields of the option being loaded, and
                            // adds nothing to the count.
                            if (i == (int)PresetFilesDescriptionList.Markers)
                            {
                                // MarkerInfo and DeltaMarkerInfo are classes, so setting Enable on
                                // the foreach variable changes the array element itself.
                                foreach (SpectrumAnalyzer.Marker.MarkerInfo _Marker in SpectrumAnalyzer.Marker.MarkFunction.MarkerOfSpectrumAnalyzer)
                                {
                                    _Marker.Enable = false;
                                }
                            }
                            else if (i == (int)PresetFilesDescriptionList.DeltaMarkers)
                            {
                                foreach (SpectrumAnalyzer.Marker.DeltaMarkerInfo _DeltaMarker in SpectrumAnalyzer.Marker.MarkFunction.DeltaMarkerOfSpectrumAnalyzer)
                                {
                                    _DeltaMarker.Enable = false;
                                }
                            }
                            else if (i == (int)PresetFilesDescriptionList.LimitLine)
                            {
                                SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.Enable = false;
                            }
                            else if (i == (int)PresetFilesDescriptionList.LimitLineUpperLimitSourceArray)
                            {
                                SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.LimitLineUpperLimitEnable = false;
                            }
                            else if (i == (int)PresetFilesDescriptionList.LimitLineLowerLimitSourceArray)
                            {
                                SpectrumAnalyzer.LimitLine.LimitLineFunction.LimitLines.LimitLineLowerLimitEnable = false;
                            }
                        }

                        // Runs at the frequency-parameter index whether or not that file existed.
                        // freqLength therefore reflects the loaded parameters, the defaults set
                        // after a failed read, or, when the file is missing, the values the option
                        // already held.
                        if (i == (int)PresetFilesDescriptionList.FrequencySweptAnalysisParameter)
                        {
                            if (SpectrumAnalyzer.Model.Return_Product_Name(_LoadPresetFilesOption.DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.DORMEVAN2012])
                            {

                                // DORMEVAN2012 stores the point count directly; VSA2017 derives it from
                                // its parameters.
                                freqLength = _LoadPresetFilesOption.DORMEVANDongle.DORMEVAN2012Para.Points;
                            }
                            else if (SpectrumAnalyzer.Model.Return_Product_Name(_LoadPresetFilesOption.DORMEVANDongle.USBDongleInfo.SerialNumber) == SpectrumAnalyzer.Model.ProductName[(int)SpectrumAnalyzer.Model.AnalyzerName.VSA2017])
                            {
                                freqLength = DongleParameter.VSA2017.Get_Points(_LoadPresetFilesOption.DORMEVANDongle);
                            }
                        }
                    }
                }
                return reading_file_number;
            }
        }

        /// <summary>
        /// Reads the parameter file of the DORMEVAN2012 product into DORMEVAN2012Para, checking
        /// each value's text before converting it and checking the whole set afterwards.
        /// </summary>
        private class DORMEVAN2012
        {
            /// <summary>
            /// 讀參數檔
            /// </summary>
            /// <param name="_FilePath">要讀得檔名與路徑</param>
            /// <param name="_DORMEVANDongle">讀完後要寫入裡面的class</param>
            static public bool Read_Parameter_File(string _FilePath, ref DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
            {
                // A file that cannot be opened, or a value too large for its field, lands in the
                // catch and resets the parameters as a failed check does.
                bool proceed_reading = true;
                // Line n of the file must hold exactly the n-th name of ParameterTableDescription
                // and one value. Unlike the marker readers, this loop stops at the first failure,
                // because its condition also tests proceed_reading.
                int parameter_table_count = 0;
                try
                {
                    using (StreamReader flReader = new StreamReader(_FilePath))
                    {
                        do
                        {
                            string read_string = flReader.ReadLine();
                            // An empty line fails the read instead of being skipped, so a blank
                            // line anywhere before the end of the stream resets all parameters.
                            if (!string.IsNullOrEmpty(read_string))
                            {
                                string[] _NameAndValue = read_string.Split(Common.Constant.SplitChar);
                                // A file with more lines than the table has entries fails as well.
                                if (parameter_table_count < DongleParameter.DORMEVAN2012.ParameterTableDescription.Length)
                                {
                                    // A value that itself contains SplitChar splits into more than
                                    // two fields and fails the read.
                                    if (_NameAndValue[0] == DongleParameter.DORMEVAN2012.ParameterTableDescription[parameter_table_count] && _NameAndValue.Length == 2)
                                    {
                                        // Every value except AntennaFactor must pass
                                        // Common.Function.IsUnsign; AntennaFactor is checked with
                                        // IsNumber instead and parsed as a double.
                                        if (parameter_table_count != (int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.AntennaFactor)
                                        {
                                            if (!Common.Function.IsUnsign(_NameAndValue[1]))
                                            {
                                                proceed_reading = false;
                                            }
                                        }
                                        else
                                        {
                                            if (!Common.Function.IsNumber(_NameAndValue[1]))
                                            {
                                                proceed_reading = false;
                                            }
                                        }
                                        // Once the name has matched, the value goes into a field
                                        // chosen by its position in the table, not by the name
                                        // text.
                                        if (proceed_reading)
                                        {
                                            if (parameter_table_count == (int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.StartFrequency)
                                            {
                                                _DORMEVANDongle.DORMEVAN2012Para.StartFrequency = Convert.ToUInt32(_NameAndValue[1]);
                                            }
                                            else if (parameter_table_count == (int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.Step)
                                            {
                                                _DORMEVANDongle.DORMEVAN2012Para.Step = Convert.ToUInt32(_NameAndValue[1]);
                                            }
                                            else if (parameter_table_count == (int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.Points)
                                            {
                                                // Points is the value Read_Preset_File later takes
                                                // as freqLength for the limit arrays.
                                                _DORMEVANDongle.DORMEVAN2012Para.Points = Convert.ToUInt32(_NameAndValue[1]);
                                            }
                                            else if (parameter_table_count == (int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.Amplitude)
                                            {
                                                _DORMEVANDongle.DORMEVAN2012Para.Amplitude = Convert.ToInt32(_NameAndValue[1]);
                                            }
                                            else if (parameter_table_count == (int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.RBW)
                                            {
                                                _DORMEVANDongle.DORMEVAN2012Para.ResolutionBandWidth = Convert.ToUInt32(_NameAndValue[1]);
                                            }
                                            else if (parameter_table_count == (int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.SweepTime)
                                            {
                                                _DORMEVANDongle.DORMEVAN2012Para.SweepTime = Convert.ToUInt32(_NameAndValue[1]);
                                            }
                                            else if (parameter_table_count == (int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.AmplitudeUnit)
                                            {
                                                _DORMEVANDongle.DORMEVAN2012Para.AmplitudeUnitIndex = Convert.ToInt32(_NameAndValue[1]);
                                            }
                                            else if (parameter_table_count == (int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.AntennaFactor)
                                            {
                                                _DORMEVANDongle.DORMEVAN2012Para.AntennaFactor = Convert.ToDouble(_NameAndValue[1]);
                                            }
                                            else if (parameter_table_count == (int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.ExternalAttenuator)
                                            {
                                                // Flags are stored as integers: 0 gives false and
                                                // any other integer true.
                                                _DORMEVANDongle.DORMEVAN2012Para.ExternalAttenuator = Convert.ToBoolean(Convert.ToInt32(_NameAndValue[1]));
                                            }
                                            else if (parameter_table_count == (int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.Run)
                                            {
                                                _DORMEVANDongle.DORMEVAN2012Para.Run = Convert.ToBoolean(Convert.ToInt32(_NameAndValue[1]));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        proceed_reading = false;
                                    }
                                }
                                else
                                {
                                    proceed_reading = false;
                                }
                            }
                            else
                            {
                                proceed_reading = false;
                            }
                            // A file with fewer lines than the table leaves the remaining fields
                            // as they were, and IsParameterValid then judges the whole set,
                            // including those untouched fields.
                            ++parameter_table_count;
                        } while (!flReader.EndOfStream && proceed_reading);
                    }
                }
                catch
                {
                    proceed_reading = false;
                }
                if (proceed_reading)
                {
                    proceed_reading = DongleParameter.DORMEVAN2012.IsParameterValid(_DORMEVANDongle);
                }
                //若有問題則將Para_Points內容清除 並重設Default內容
                if (!proceed_reading)
                {
                    // The dongle's current USBDongleInfo is passed back in when the defaults are
                    // rebuilt.
                    DongleParameter.DORMEVAN2012.Set_Default_Value(ref _DORMEVANDongle, _DORMEVANDongle.USBDongleInfo);
                }
                // True only when every line matched in order and IsParameterValid accepted the
                // result.
                return proceed_reading;
            }
        }

        /// <summary>
        /// Reads the parameter file of the VSA2017 product into VSA2017Para, using the same
        /// line-order rule as the DORMEVAN2012 reader.
        /// </summary>
        private class VSA2017
        {
            /// <summary>
            /// 讀參數檔
            /// </summary>
            /// <param name="_FilePath">要讀得檔名與路徑</param>
            /// <param name="_DORMEVANDongle">讀完後要寫入裡面的class</param>
            static public bool Read_Parameter_File(string _FilePath, ref DongleParameter.DORMEVANDongleInfo _DORMEVANDongle)
            {
                // Names must appear in ParameterTableDescription order, each with exactly one
                // value. There is no IsUnsign or IsNumber pre-check here, so a bad value shows up
                // as a FormatException or OverflowException from Convert and is handled by the
                // catch.
                bool proceed_reading = true;
                int parameter_table_count = 0;
                try
                {
                    using (StreamReader flReader = new StreamReader(_FilePath))
                    {
                        do
                        {
                            string read_string = flReader.ReadLine();
                            if (!string.IsNullOrEmpty(read_string))
                            {
                                string[] _NameAndValue = read_string.Split(Common.Constant.SplitChar);
                                if (parameter_table_count < DongleParameter.VSA2017.ParameterTableDescription.Length)
                                {
                                    if (_NameAndValue[0] == DongleParameter.VSA2017.ParameterTableDescription[parameter_table_count] && _NameAndValue.Length == 2)
                                    {
                                        if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.PLL_XTAL_DividerRegister)
                                        {
                                            // Register values go through Convert.ToByte, so
                                            // anything outside 0 to 255 throws OverflowException
                                            // and resets the parameters.
                                            _DORMEVANDongle.VSA2017Para.ptlMax2112XTALDividerRegister = Convert.ToByte(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.PLL_LowpassFilterRegister)
                                        {
                                            _DORMEVANDongle.VSA2017Para.ptlMax2112LowpassFilterRegister = Convert.ToByte(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.PLL_ControlRegister)
                                        {
                                            _DORMEVANDongle.VSA2017Para.ptlMax2112ControlRegister = Convert.ToByte(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.DetectorType)
                                        {
                                            _DORMEVANDongle.VSA2017Para.DetectorType = Convert.ToUInt16(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.AutoRBW_PLL)
                                        {
                                            // These flags use Convert.ToBoolean on text, so
                                            // "True"/"False" is expected here, not 0/1 as in the
                                            // DORMEVAN2012 file.
                                            _DORMEVANDongle.VSA2017Para.AutoRBWOfPLL = Convert.ToBoolean(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.AutoRBW_FFT)
                                        {
                                            _DORMEVANDongle.VSA2017Para.AutoRBWOfFFT = Convert.ToBoolean(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.AutoVBW)
                                        {
                                            _DORMEVANDongle.VSA2017Para.AutoVBW = Convert.ToBoolean(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.RBWIndex_PLL)
                                        {
                                            _DORMEVANDongle.VSA2017Para.RBWIndexOfPLL = Convert.ToInt32(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.FFT_RBW_WindowParameter)
                                        {
                                            _DORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT = Convert.ToDouble(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.FFT_VBWFilterLength)
                                        {
                                            _DORMEVANDongle.VSA2017Para.VBWIndex = Convert.ToInt32(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.StartFrequency)
                                        {
                                            // The frequencies are parsed as UInt64, so a negative
                                            // value throws and fails the read.
                                            _DORMEVANDongle.VSA2017Para.StartFrequency = Convert.ToUInt64(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.CenterFrequency)
                                        {
                                            _DORMEVANDongle.VSA2017Para.CenterFrequency = Convert.ToUInt64(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.SpanFrequency)
                                        {
                                            _DORMEVANDongle.VSA2017Para.SpanFrequency = Convert.ToUInt64(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.CenterFrequencyIsKey)
                                        {
                                            _DORMEVANDongle.VSA2017Para.CenterFrequencyIsKey = Convert.ToBoolean(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.SetSpanWithCenterFrequency)
                                        {
                                            _DORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency = Convert.ToBoolean(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.Amplitude)
                                        {
                                            _DORMEVANDongle.VSA2017Para.Amplitude = Convert.ToDouble(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.AmplitudeUnit)
                                        {
                                            _DORMEVANDongle.VSA2017Para.AmplitudeUnitIndex = Convert.ToInt32(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.AntennaFactor)
                                        {
                                            _DORMEVANDongle.VSA2017Para.AntennaFactor = Convert.ToDouble(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.DemodulationMode)
                                        {
                                            _DORMEVANDongle.VSA2017Para.DemodulationMode = Convert.ToByte(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.SamplesDividedBySymbol)
                                        {
                                            _DORMEVANDongle.VSA2017Para.SamplesDividedBySymbol = Convert.ToDouble(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.SymbolRate)
                                        {
                                            _DORMEVANDongle.VSA2017Para.SymbolRate = Convert.ToUInt64(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.FramePeriod)
                                        {
                                            _DORMEVANDongle.VSA2017Para.FramePeriod = Convert.ToUInt32(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.AutoPhaseShift)
                                        {
                                            _DORMEVANDongle.VSA2017Para.AutoPhaseShift = Convert.ToBoolean(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.ShiftPhase)
                                        {
                                            _DORMEVANDongle.VSA2017Para.ShiftPhase = Convert.ToDouble(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.SymbolDisplayNum)
                                        {
                                            _DORMEVANDongle.VSA2017Para.SymbolDisplayNumberOfDigitalDemodulation = Convert.ToInt32(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.TriggerIsOn)
                                        {
                                            _DORMEVANDongle.VSA2017Para.TriggerIsOn = Convert.ToBoolean(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.DensityEscapeFactorCoefficientIndex)
                                        {
                                            _DORMEVANDongle.VSA2017Para.DensityEscapeFactorCoefficientIndex = Convert.ToInt32(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.FrequencyOffset)
                                        {
                                            // FrequencyOffset is parsed as a signed Int32, so
                                            // unlike the frequencies above it may be negative.
                                            _DORMEVANDongle.VSA2017Para.FrequencyOffset = Convert.ToInt32(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.AmplitudeOffset)
                                        {
                                            _DORMEVANDongle.VSA2017Para.AmplitudeOffset = Convert.ToDouble(_NameAndValue[1]);
                                        }
                                        else if (parameter_table_count == (int)DongleParameter.VSA2017.DORMEVANParameterList.ExternalIQ)
                                        {
                                            _DORMEVANDongle.VSA2017Para.ExternalIQ = Convert.ToBoolean(_NameAndValue[1]);
                                        }
                                    }
                                    else
                                    {
                                        proceed_reading = false;
                                    }
                                }
                                else
                                {
                                    proceed_reading = false;
                                }
                            }
                            else
                            {
                                proceed_reading = false;
                            }
                            // As in the DORMEVAN2012 reader, the loop stops at the first failed
                            // line. A file with fewer lines than the table leaves the remaining
                            // fields unchanged and still counts as a success.
                            ++parameter_table_count;
                        } while (!flReader.EndOfStream && proceed_reading);
                    }
                }
                catch
                {
                    // No range validation follows; only format errors and a file that cannot be
                    // opened reset the parameters to defaults.
                    proceed_reading = false;
                }

                // The settings the dongle is sent (mode, step, points, RBW, attenuation) are
                // derived from the values read, as when they are entered.
                if (proceed_reading)
                {
                    // The frequency settings are applied first, with the frequency type returned
                    // for the values just read; the amplitude just read is then passed back
                    // through Set_Amplitude.
                    DongleParameter.VSA2017.Set_Parameter_from_Frequency(ref _DORMEVANDongle, DongleParameter.VSA2017.Return_Updated_Frequency_Type(_DORMEVANDongle));
                    DongleParameter.VSA2017.Set_Amplitude(ref _DORMEVANDongle, _DORMEVANDongle.VSA2017Para.Amplitude);
                }

                //若有問題則將Para_Points內容清除 並重設Default內容
                if (!proceed_reading)
                {
                    // The dongle's current USBDongleInfo is passed back in when the defaults are
                    // rebuilt.
                    DongleParameter.VSA2017.Set_Default_Value(ref _DORMEVANDongle, _DORMEVANDongle.USBDongleInfo);
                }
                return proceed_reading;
            }
        }
    }
}
