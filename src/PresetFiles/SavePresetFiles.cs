/*
 * Saves one preset as a set of text files inside a single folder. General.Save_Preset_Files first
 * calls FoldersOperation.Delete_All_Folders_And_Files on that folder. It then builds one file path
 * for each entry in Constant.PresetFileNameSuffix. For each section of the PresetFilesOption that
 * isn't null, it hands the matching path to a writer. Each writer opens a StreamWriter, writes
 * lines whose fields are joined by Common.Constant.SplitChar, and closes it. Device settings go to
 * the DORMEVAN2012 or the VSA2017 writer, chosen from the product name that the dongle serial
 * number maps to.
 */
using System;
using DongleParameter;
using CustomizeButtons;
using SpectrumAnalyzer;
using SpectrumAnalyzer.LimitLine;
using SpectrumAnalyzer.Marker;
using SystemFolder;
using System.IO;
using Common;

namespace PresetFiles
{
    /// <summary>
    /// Groups the shared preset writers (General) and one settings writer per analyzer model as
    /// nested classes, so General can reach the model writers even though they aren't public.
    /// </summary>
    class SavePresetFiles
    {
       
        /// <summary>
        /// Save_Preset_Files is the only public entry point here; the file writers below are
        /// private helpers it calls.
        /// </summary>
        public class General
        {
            /// <summary>
            /// Writes one line per marker, in array order. Each line holds the name, tracking
            /// function index, enable flag, series index and value index, separated by
            /// Common.Constant.SplitChar. An empty array gives an empty file.
            /// </summary>
            static void Write_Markers_File(MarkerInfo[] _Marker, string _FilePath)
            {
                // The StreamWriter(string) constructor creates the file or overwrites an existing
                // one, using UTF-8 by default, and it throws if the folder in the path doesn't
                // exist.
                StreamWriter Markers_File = new StreamWriter(_FilePath);

                // For a one-dimensional C# array GetLowerBound(0) is 0, so the loop covers every
                // element from 0 to Length - 1.
                for (int i = _Marker.GetLowerBound(0); i < _Marker.Length; i++)
                {
                    // The field order on a line is fixed. For example, an enabled marker with
                    // tracking index 2, series 0 and value index 150 gives Name, 2, 1, 0, 150
                    // joined by SplitChar, since Convert.ToInt32 turns a true flag into 1 and
                    // false into 0.
                    Markers_File.WriteLine(_Marker[i].Name + Common.Constant.SplitChar + _Marker[i].AutomaticTrackingFunctionIndex + Common.Constant.SplitChar + Convert.ToInt32(_Marker[i].Enable) + Common.Constant.SplitChar + _Marker[i].SeriesIndex + Common.Constant.SplitChar + _Marker[i].ValueIndex);
                }
                // Close flushes the buffered text to disk and releases the file handle; without it
                // the file can stay empty or locked.
                Markers_File.Close();
            }//Write_Markers_File

            /// <summary>
            /// Writes one line per delta marker, in array order: a generated name, the enable flag
            /// as a number, and the start and end marker indexes, separated by SplitChar. An empty
            /// array gives an empty file.
            /// </summary>
            static void Write_DeltaMarkers_File(DeltaMarkerInfo[] _DeltaMarker, string _FilePath)
            {
                StreamWriter DeltaMarkers_File = new StreamWriter(_FilePath);

                for (int i = _DeltaMarker.GetLowerBound(0); i < _DeltaMarker.Length; i++)
                {
                    // The name comes from the position in the array, not from the element: the
                    // DeltaMarker1 button description followed by 1 for the first entry, 2 for the
                    // second, and so on. Reordering the array renames the entries in the file.
                    DeltaMarkers_File.WriteLine(AllButtons.FunctionButtonsDescription[(int)Buttons.DeltaMarker1] + Convert.ToString(i + 1) + Common.Constant.SplitChar +
                                                Convert.ToInt32(_DeltaMarker[i].Enable) + Common.Constant.SplitChar +
                                                _DeltaMarker[i].StartMarkerIndex + Common.Constant.SplitChar +
                                                _DeltaMarker[i].EndMarkerIndex);
                }
                // Flushes and releases the file so the delta-marker lines are actually on disk.
                DeltaMarkers_File.Close();
            }//Write_DeltaMarkers_File

            /// <summary>
            /// Writes exactly one line describing the limit-line settings. The bound arrays go to
            /// separate files through Write_LimitLine_Array_File.
            /// </summary>
            static void Write_LimitLine_File(LimitLineInfo _LimitLine, string _FilePath)
            {
                StreamWriter LimitLine_File = new StreamWriter(_FilePath);
                // Fields in order: LimitLine button description, Enable, lower-limit enable,
                // upper-limit enable, AlarmSound, AutoStop, each through Convert.ToInt32, then
                // DetectorMode in its default string form.
                LimitLine_File.WriteLine(AllButtons.FunctionButtonsDescription[(int)Buttons.LimitLine] + Common.Constant.SplitChar +
                                         Convert.ToInt32(_LimitLine.Enable) + Common.Constant.SplitChar +
                                         Convert.ToInt32(_LimitLine.LimitLineLowerLimitEnable) + Common.Constant.SplitChar +
                                         Convert.ToInt32(_LimitLine.LimitLineUpperLimitEnable) + Common.Constant.SplitChar +
                                         Convert.ToInt32(_LimitLine.AlarmSound) + Common.Constant.SplitChar +
                                         Convert.ToInt32(_LimitLine.AutoStop) + Common.Constant.SplitChar +
                                         _LimitLine.DetectorMode);
                // Flushes and releases the single-line file.
                LimitLine_File.Close();
            }//Write_LimitLine_File

            /// <summary>
            /// Writes one value per line, and every line ends with Common.Constant.SplitChar, for example
            /// "-30.5" followed by the separator. An empty array gives an empty file.
            /// </summary>
            static void Write_LimitLine_Array_File(double[] _LimitLineArray, string _FilePath)
            {
                StreamWriter LimitLineArray_File = new StreamWriter(_FilePath);
                for (int i = _LimitLineArray.GetLowerBound(0); i < _LimitLineArray.Length; i++)
                {
                    // Convert.ToString(double) uses the current culture, so the decimal separator
                    // written (for example a point or a comma) depends on the machine's regional
                    // settings.
                    LimitLineArray_File.WriteLine(Convert.ToString(_LimitLineArray[i]) + Common.Constant.SplitChar);
                }
                // Flushes and releases the file after the last value.
                LimitLineArray_File.Close();
            }//Write_LimitLine_Array_File

            /// <summary>
            /// Writes every non-null section of _SavePresetFilesOption to its own file in
            /// _FolderPath. A null section produces no file. A section that throws while writing
            /// stops the sections after it.
            /// </summary>
            public static void Save_Preset_Files(PresetFilesOption _SavePresetFilesOption, string _FolderPath)
            {
                // Runs before any file is opened. Each StreamWriter below needs _FolderPath to
                // exist, so after this call the folder itself must still be present or be
                // recreated.
                FoldersOperation.Delete_All_Folders_And_Files(_FolderPath);

                // The last path segment becomes the file-name prefix. For example,
                // "D:\Presets\Run1" gives "Run1", and each file becomes
                // "D:\Presets\Run1\Run1_<suffix>.txt". A path ending in a backslash gives an empty
                // prefix, so names start with "_". A path with no separator gives the whole path.
                string FolderName = Path.GetFileName(_FolderPath);
                // One path per suffix; PresetFilesDescriptionList values are used as indexes into
                // this array, so each one cast to int must be below the suffix count and line up
                // with the suffix order.
                string[] PresetFilePath = new string[Constant.PresetFileNameSuffix.Length];
                // Every path is built even for sections that end up null and are never written.
                for (int i = PresetFilePath.GetLowerBound(0); i < PresetFilePath.Length; i++)
                {
                    // The separator is a literal backslash, so the paths follow Windows
                    // conventions.
                    PresetFilePath[i] = _FolderPath + "\\" + FolderName + "_" + Constant.PresetFileNameSuffix[i] + ".txt";
                }

                // Only a DORMEVAN2012 or a VSA2017 serial number produces a settings file. Any other
                // product name writes nothing here. Both models use the same
                // FrequencySweptAnalysisParameter file name, and the file's content depends on the
                // model.
                if (_SavePresetFilesOption.DORMEVANDongle != null)
                {
                    // Return_Product_Name is evaluated again in the else-if for the same serial
                    // number, and each result is compared by string equality with an entry of
                    // Model.ProductName.
                    if (Model.Return_Product_Name(_SavePresetFilesOption.DORMEVANDongle.USBDongleInfo.SerialNumber) == Model.ProductName[(int)Model.AnalyzerName.DORMEVAN2012])
                    {
                        // The SavePresetFiles prefix selects the nested writer class below, not
                        // DongleParameter.DORMEVAN2012, which only supplies the description table
                        // that the writer uses.
                        SavePresetFiles.DORMEVAN2012.Write_Parameter_to_File(_SavePresetFilesOption.DORMEVANDongle, PresetFilePath[(int)PresetFilesDescriptionList.FrequencySweptAnalysisParameter]);
                    }
                    else if (Model.Return_Product_Name(_SavePresetFilesOption.DORMEVANDongle.USBDongleInfo.SerialNumber) == Model.ProductName[(int)Model.AnalyzerName.VSA2017])
                    {
                        // Writes to the same FrequencySweptAnalysisParameter path as the branch
                        // above, but in the VSA2017 line layout.
                        SavePresetFiles.VSA2017.Write_Parameter_to_File(_SavePresetFilesOption.DORMEVANDongle, PresetFilePath[(int)PresetFilesDescriptionList.FrequencySweptAnalysisParameter]);
                    }
                }

                // A null Marker array skips the markers file, while an empty array still creates
                // an empty one.
                if (_SavePresetFilesOption.Marker != null)
                {
                    Write_Markers_File(_SavePresetFilesOption.Marker, PresetFilePath[(int)PresetFilesDescriptionList.Markers]);
                }

                // Same rule as for markers: null skips the delta-markers file, and empty writes an
                // empty file.
                if (_SavePresetFilesOption.DeltaMarker != null)
                {
                    Write_DeltaMarkers_File(_SavePresetFilesOption.DeltaMarker, PresetFilePath[(int)PresetFilesDescriptionList.DeltaMarkers]);
                }

                // The two bound arrays are only looked at when LimitLine itself isn't null.
                if (_SavePresetFilesOption.LimitLine != null)
                {
                    // The settings line is written before the arrays, and regardless of whether
                    // either array is present.
                    Write_LimitLine_File(_SavePresetFilesOption.LimitLine, PresetFilePath[(int)PresetFilesDescriptionList.LimitLine]);
                    // Each bound array is checked on its own, so only the lower or only the upper
                    // file can be written.
                    if (_SavePresetFilesOption.LimitLine.LimitLineLowerLimitSourceArray != null)
                    {
                        Write_LimitLine_Array_File(_SavePresetFilesOption.LimitLine.LimitLineLowerLimitSourceArray, PresetFilePath[(int)PresetFilesDescriptionList.LimitLineLowerLimitSourceArray]);
                    }
                    if (_SavePresetFilesOption.LimitLine.LimitLineUpperLimitSourceArray != null)
                    {
                        // Upper bound values go to their own file, in the same one-value-per-line
                        // format as the lower bound.
                        Write_LimitLine_Array_File(_SavePresetFilesOption.LimitLine.LimitLineUpperLimitSourceArray, PresetFilePath[(int)PresetFilesDescriptionList.LimitLineUpperLimitSourceArray]);
                    }
                }
            }//Save_Preset_Files
        }//General

        /// <summary>
        /// Holds the DORMEVAN2012 settings writer.
        /// </summary>
        class DORMEVAN2012
        {
            /// <summary>
            /// Writes the DORMEVAN2012 settings as "description + SplitChar + value", one per line, in
            /// this fixed order. ExternalAttenuator and Run are written as 0 or 1. The other values
            /// are written with their default string form.
            /// </summary>
            public static void Write_Parameter_to_File(DORMEVANDongleInfo _DORMEVANDongle, string _FilePath)
            {
                // Fully qualified because the enclosing class and the DongleParameter type share
                // the name DORMEVAN2012.
                System.IO.StreamWriter DORMEVAN2012_File = new System.IO.StreamWriter(_FilePath);
                DORMEVAN2012_File.WriteLine(DongleParameter.DORMEVAN2012.ParameterTableDescription[(int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.StartFrequency] + Common.Constant.SplitChar + _DORMEVANDongle.DORMEVAN2012Para.StartFrequency);
                DORMEVAN2012_File.WriteLine(DongleParameter.DORMEVAN2012.ParameterTableDescription[(int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.Step] + Common.Constant.SplitChar + _DORMEVANDongle.DORMEVAN2012Para.Step);
                DORMEVAN2012_File.WriteLine(DongleParameter.DORMEVAN2012.ParameterTableDescription[(int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.Points] + Common.Constant.SplitChar + _DORMEVANDongle.DORMEVAN2012Para.Points);
                DORMEVAN2012_File.WriteLine(DongleParameter.DORMEVAN2012.ParameterTableDescription[(int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.Amplitude] + Common.Constant.SplitChar + _DORMEVANDongle.DORMEVAN2012Para.Amplitude);
                // The RBW description is paired with the ResolutionBandWidth field; when editing,
                // keep each description index with its own field.
                DORMEVAN2012_File.WriteLine(DongleParameter.DORMEVAN2012.ParameterTableDescription[(int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.RBW] + Common.Constant.SplitChar + _DORMEVANDongle.DORMEVAN2012Para.ResolutionBandWidth);
                DORMEVAN2012_File.WriteLine(DongleParameter.DORMEVAN2012.ParameterTableDescription[(int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.SweepTime] + Common.Constant.SplitChar + _DORMEVANDongle.DORMEVAN2012Para.SweepTime);
                // Writes the unit as an index number (AmplitudeUnitIndex), not as a unit name.
                DORMEVAN2012_File.WriteLine(DongleParameter.DORMEVAN2012.ParameterTableDescription[(int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.AmplitudeUnit] + Common.Constant.SplitChar + _DORMEVANDongle.DORMEVAN2012Para.AmplitudeUnitIndex);
                DORMEVAN2012_File.WriteLine(DongleParameter.DORMEVAN2012.ParameterTableDescription[(int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.AntennaFactor] + Common.Constant.SplitChar + _DORMEVANDongle.DORMEVAN2012Para.AntennaFactor);
                DORMEVAN2012_File.WriteLine(DongleParameter.DORMEVAN2012.ParameterTableDescription[(int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.ExternalAttenuator] + Common.Constant.SplitChar + Convert.ToInt32(_DORMEVANDongle.DORMEVAN2012Para.ExternalAttenuator));
                DORMEVAN2012_File.WriteLine(DongleParameter.DORMEVAN2012.ParameterTableDescription[(int)DongleParameter.DORMEVAN2012.DORMEVANParameterList.Run] + Common.Constant.SplitChar + Convert.ToInt32(_DORMEVANDongle.DORMEVAN2012Para.Run));
                // Flushes all ten lines and releases the file.
                DORMEVAN2012_File.Close();
            }//Write_Parameter_to_File
        }//DORMEVAN2012

        /// <summary>
        /// Holds the writer for the VSA2017 model's settings, which uses a different description
        /// table and a longer list than the DORMEVAN2012 writer.
        /// </summary>
        class VSA2017
        {
            /// <summary>
            /// Writes thirty "description + SplitChar + value" lines in this fixed order: PLL
            /// registers, detector and bandwidth settings, frequencies, amplitude, demodulation,
            /// trigger, offsets and ExternalIQ. No value goes through Convert.ToInt32, so any bool
            /// field is written as True or False, not 0 or 1.
            /// </summary>
            public static void Write_Parameter_to_File(DORMEVANDongleInfo _DORMEVANDongle, string _FilePath)
            {
                // Creates or overwrites the file at _FilePath; the folder must already exist.
                System.IO.StreamWriter VSA2017_File = new System.IO.StreamWriter(_FilePath);
                // The description table and enum are taken from DongleParameter.VSA2017, even
                // though the enum is also named DORMEVANParameterList.
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.PLL_XTAL_DividerRegister] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.ptlMax2112XTALDividerRegister);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.PLL_LowpassFilterRegister] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.ptlMax2112LowpassFilterRegister);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.PLL_ControlRegister] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.ptlMax2112ControlRegister);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.DetectorType] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.DetectorType);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.AutoRBW_PLL] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.AutoRBWOfPLL);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.AutoRBW_FFT] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.AutoRBWOfFFT);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.AutoVBW] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.AutoVBW);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.RBWIndex_PLL] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.RBWIndexOfPLL);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.FFT_RBW_WindowParameter] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.RBWWindowParameterOfFFT);
                // The FFT_VBWFilterLength description is paired with the VBWIndex field; the
                // description and field names don't always match, so keep each pair together when
                // reordering.
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.FFT_VBWFilterLength] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.VBWIndex);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.StartFrequency] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.StartFrequency);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.CenterFrequency] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.CenterFrequency);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.SpanFrequency] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.SpanFrequency);
                // CenterFrequencyIsKey and SetSpanWithCenterFrequency follow the three frequency
                // lines, and all of them are written whatever their values.
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.CenterFrequencyIsKey] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.CenterFrequencyIsKey);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.SetSpanWithCenterFrequency] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.SetSpanWithCenterFrequency);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.Amplitude] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.Amplitude);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.AmplitudeUnit] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.AmplitudeUnitIndex);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.AntennaFactor] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.AntennaFactor);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.DemodulationMode] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.DemodulationMode);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.SamplesDividedBySymbol] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.SamplesDividedBySymbol);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.SymbolRate] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.SymbolRate);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.FramePeriod] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.FramePeriod);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.AutoPhaseShift] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.AutoPhaseShift);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.ShiftPhase] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.ShiftPhase);
                // The SymbolDisplayNum description carries
                // SymbolDisplayNumberOfDigitalDemodulation.
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.SymbolDisplayNum] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.SymbolDisplayNumberOfDigitalDemodulation);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.TriggerIsOn] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.TriggerIsOn);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.DensityEscapeFactorCoefficientIndex] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.DensityEscapeFactorCoefficientIndex);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.FrequencyOffset] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.FrequencyOffset);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.AmplitudeOffset] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.AmplitudeOffset);
                VSA2017_File.WriteLine(DongleParameter.VSA2017.ParameterTableDescription[(int)DongleParameter.VSA2017.DORMEVANParameterList.ExternalIQ] + Common.Constant.SplitChar + _DORMEVANDongle.VSA2017Para.ExternalIQ);
                // Flushes all thirty lines and releases the file.
                VSA2017_File.Close();
            }//Write_Parameter_to_File
        }//VSA2017
    }//SavePresetFiles
}//PresetFiles
