using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SpectrumAnalyzer.Marker
{
    /// <summary>
    /// Static marker state shared by the whole analyser: five trace markers, four delta markers and
    /// one marker for the demodulation diagram. A marker's SeriesIndex indexes
    /// SeriesNameWhereMarkerCanLive, so it must stay in 0..3.
    /// </summary>
    public class MarkFunction
    {//--------------------Public function--------------------
        //In Summary Series, the markers only can live in "Current", because it has the different Value format with other four series.
        public static MarkerInfo[] MarkerOfSpectrumAnalyzer = new MarkerInfo[5];
        public static DeltaMarkerInfo[] DeltaMarkerOfSpectrumAnalyzer = new DeltaMarkerInfo[4];
        public static MarkerInfo MarkerOfDemodulationDiagram = new MarkerInfo("marker");
        public static readonly string[] SeriesNameWhereMarkerCanLive = { "Current", "Average", "Max", "Reference" };
        public static readonly string[] MarkerAutomaticTrackingFunctionDescription = { "None", "Peak", "Second Peak", "Third Peak" };

        /// <summary>
        /// Must run before any marker method, because the arrays start out holding nulls and every
        /// method below dereferences their elements.
        /// </summary>
        public static void Marker_Initialize()
        {
            for (int index = MarkerOfSpectrumAnalyzer.GetLowerBound(0); index < MarkerOfSpectrumAnalyzer.Length; index++)
            {// if "MarkerOfSpectrumAnalyzer" assign in collective method, the Name of each element will be the same.
                // Names come out as "Marker1".."Marker5". Return_Marker_Name keeps only the first
                // and last character, giving "M1".."M5", so a name of ten or more would collide.
                MarkerOfSpectrumAnalyzer[index] = new MarkerInfo("Marker" + Convert.ToString(index + 1));
            }
            for (int index = DeltaMarkerOfSpectrumAnalyzer.GetLowerBound(0); index < DeltaMarkerOfSpectrumAnalyzer.Length; index++)
            {
                DeltaMarkerOfSpectrumAnalyzer[index] = new DeltaMarkerInfo();
            }
            MarkerOfDemodulationDiagram.Enable = true;
            MarkerOfDemodulationDiagram.SeriesIndex = 0;
            MarkerOfDemodulationDiagram.ValueIndex = 0;
        }

        /// <summary>
        /// Re-derives each enabled marker's ValueIndex from its stored frequency after the
        /// frequency axis changes. ValueArray must be ascending and non-empty, otherwise
        /// ValueArray[0] throws.
        /// </summary>
        public static void Reset_Markers(MarkerInfo[] _Marker, ulong[] ValueArray) //This method is to reset the ValueIndex
        {
            for (int index = 0; index < _Marker.Length; index++)
            {
                if (_Marker[index].Enable) //Using the frequency of marker to put it onto the corresponding index of data.
                {
                    // Frequencies outside the axis are clamped to the first or last point instead
                    // of being left pointing at an old index.
                    if (_Marker[index].Value <= ValueArray[0])
                    {
                        _Marker[index].ValueIndex = 0;
                    }
                    else if (_Marker[index].Value >= ValueArray[ValueArray.Length - 1])
                    {
                        _Marker[index].ValueIndex = ValueArray.Length - 1;
                    }
                    else
                    {
                        // Takes the first point at or above the marker frequency, rounding up. For
                        // example, on an axis 100, 200, 300, a value of 150 maps to index 1.
                        for (int ValueIndex = 0; ValueIndex < ValueArray.Length; ValueIndex++)
                        {
                            if (_Marker[index].Value <= ValueArray[ValueIndex])
                            {
                                _Marker[index].ValueIndex = ValueIndex;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Disabled markers are zeroed so stale positions never reappear when they are
                    // enabled again.
                    _Marker[index].ValueIndex = 0;
                    _Marker[index].Value = 0;
                }
            }
        }

        /// <summary>
        /// Returns a short label for the point being drawn, or empty when no enabled marker sits on
        /// that series and index. If two markers share a point, the lower-numbered one wins.
        /// </summary>
        public static string Return_Marker_Name(MarkerInfo[] _Marker, string _seriesName, int _valueIndex)
        {
            for (int index = _Marker.GetLowerBound(0); index < _Marker.Length; index++)
            {
                if (_Marker[index].Enable == true)
                {
                    if (_seriesName == SeriesNameWhereMarkerCanLive[_Marker[index].SeriesIndex] && _valueIndex == _Marker[index].ValueIndex)
                    {
                        return _Marker[index].Name.Substring(0, 1) + _Marker[index].Name.Substring(_Marker[index].Name.Length - 1, 1);
                    }
                }
            }
            return string.Empty;
        }

        public static string Return_Marker_Name(MarkerInfo _Marker, int _valueIndex)
        {
            if (_valueIndex == _Marker.ValueIndex)
            {
                return _Marker.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Serialises the markers as "enable,series,index" per marker, joined by the separator. The
        /// trailing separator is cut off, so this assumes SeparatorString is one character long and
        /// the array is non-empty.
        /// </summary>
        public static string Return_Marker_Information_String(MarkerInfo[] _Marker)
        {
            string returnString = string.Empty;
            for (int index = _Marker.GetLowerBound(0); index < _Marker.Length; index++)
            {
                returnString += Convert.ToInt32(_Marker[index].Enable) + "," + _Marker[index].SeriesIndex + "," + _Marker[index].ValueIndex + Common.Constant.SeparatorString;
            }
            return returnString.Substring(0, returnString.Length - 1);
        }

        /// <summary>
        /// Inverse of Return_Marker_Information_String. It checks every field before writing, but a
        /// bad entry found partway through still leaves the earlier markers already overwritten.
        /// </summary>
        public static bool Set_Marker_from_Information_String(MarkerInfo[] _Marker, string _MarkerInfoString)
        {
            string[] MarkerInfo = _MarkerInfoString.Split(Common.Constant.SeparatorString.ToCharArray()[0]), MarkerArguments;
            // The count must match exactly. A string saved with a different number of markers is
            // rejected as a whole.
            if (MarkerInfo.Length != _Marker.Length) //number of marker!
            {
                return false;
            }
            for (int index = _Marker.GetLowerBound(0); index < _Marker.Length; index++)
            {
                MarkerArguments = MarkerInfo[index].Split(',');
                if (MarkerArguments.Length != 3)
                {
                    return false;
                }
                if (MarkerArguments[0] != "0" && MarkerArguments[0] != "1")
                {
                    return false;
                }
                // Only 0..3 is accepted, matching the four entries of
                // SeriesNameWhereMarkerCanLive.
                if (MarkerArguments[1] != "0" && MarkerArguments[1] != "1" && MarkerArguments[1] != "2" && MarkerArguments[1] != "3")
                {
                    return false;
                }
                if (!Common.Function.IsUnsign(MarkerArguments[2]))
                {
                    return false;
                }

                _Marker[index].Enable = Convert.ToBoolean(Convert.ToInt32(MarkerArguments[0]));
                _Marker[index].SeriesIndex = Convert.ToInt32(MarkerArguments[1]);
                _Marker[index].ValueIndex = Convert.ToInt32(MarkerArguments[2]);
                // Restored markers always start with tracking off; the tracking choice is not part
                // of the string.
                _Marker[index].AutomaticTrackingFunctionIndex = 0;
            }
            return true;
        }

        public static bool MarkerExistsOrNot(string _seriesName)
        {
            for (int index = SeriesNameWhereMarkerCanLive.GetLowerBound(0); index < SeriesNameWhereMarkerCanLive.Length; index++)
            {
                if (_seriesName == SeriesNameWhereMarkerCanLive[index])
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Searching the peak of dataArray first, then according to peakDefinitionCoefficient to remove some inferior peaks.
        /// </summary>
        /// <param name="_dataArray"></param> Specify the array that you want to search its peak.
        /// <param name="_dataArrayLength"></param> tt is equal to _dataArray.Length, but the largest value of _dataArray.Length maybe isn't in _dataArrayLength if _dataArray is fast array.
        /// <param name="_peakDefinitionCoefficient"> If _peakDefinitionCoefficient is 0.6, that means use the value which less than 60% to remove all inferior peak. </param>
        /// <returns> A list that is sorted by the value of element from big to small. </returns>
        public static List<Tuple<int, double>> Make_Peak_List(double[] _dataArray, int _dataArrayLength, double _peakDefinitionCoefficient)
        {//Because the data may not have Absolute peak which just like saw rise and fall, so it needs to find all peaks
            // Each peak is stored as a (data index, value) pair.
            List<Tuple<int, double>> peak = new List<Tuple<int, double>>();
            bool findPeak = false;
            for (int index = _dataArray.GetLowerBound(0); index < _dataArrayLength; index++)
            {
                // After a peak the next sample is skipped; it cannot be a strict peak, because it
                // is lower than the one just found.
                if (findPeak == true)
                {
                    findPeak = false;
                    continue;
                }
                if (index == 0)
                {
                    // Index 0 and the last index compare against one neighbour only. This needs
                    // _dataArrayLength of at least 2, or index+1 runs past the data.
                    if (_dataArray[index] > _dataArray[index + 1])
                    {
                        findPeak = true;
                    }
                }
                else if (index == _dataArrayLength - 1)
                {
                    if (_dataArray[index - 1] < _dataArray[index])
                    {
                        findPeak = true;
                    }
                }
                else
                {
                    if (_dataArray[index - 1] < _dataArray[index] && _dataArray[index] > _dataArray[index + 1])
                    {
                        findPeak = true;
                    }
                }
                if (findPeak)
                {
                    peak.Add(new Tuple<int, double>(index, _dataArray[index]));
                }
            }
            if (peak.Count == 0)
            {
                // No strict peak, as on a flat trace: the first highest sample is the peak (the
                // first point on a trace not swept yet).
                int top = _dataArray.GetLowerBound(0);
                for (int index = top; index < _dataArrayLength; index++)
                {
                    if (_dataArray[index] > _dataArray[top])
                    {
                        top = index;
                    }
                }
                peak.Add(new Tuple<int, double>(top, _dataArray[top]));
            }
            // Sorting by value loses index order; callers that need neighbouring peaks use
            // Get_Peak_Item1 with a direction.
            peak.Sort((a, b) => b.Item2.CompareTo(a.Item2)); //Sort from big to small
            //Find all peaks bigger than a certain value
            double PeakBiggerThanCertainValue = (peak[0].Item2 - peak[peak.Count - 1].Item2) * _peakDefinitionCoefficient + peak[peak.Count - 1].Item2; //Just means "_peakDefinitionCoefficient " percent of the difference between the maximum and minimum values.
            // Stays at the peak count if every peak meets the threshold, so RemoveRange keeps the
            // whole list.
            int IndexPittal = peak.Count;
            for (int index = 0; index < peak.Count; index++) // Get the index where the value first is smaller the value
            {
                if (peak[index].Item2 < PeakBiggerThanCertainValue)
                {
                    IndexPittal = index;
                    break;
                }
            }
            peak.RemoveRange(IndexPittal, peak.Count - IndexPittal);
            return peak;
        }

        /// <summary>
        /// Search peak data array, and select a point closest to the index of interest.
        /// </summary>
        /// <param name="_peak"></param> the peak data array
        /// <param name="_peakIndex"></param> the index of interest
        /// <returns></returns>
        public static int Get_Peak_Item1(List<Tuple<int, double>> _peak, int _peakIndex)
        {
            // The rank asked for is clamped to the weakest peak left. An empty list throws.
            if (_peakIndex < _peak.Count)
            {
                return _peak[_peakIndex].Item1;
            }
            else
            {
                return _peak[_peak.Count - 1].Item1;
            }
        }
        /// <summary>
        /// Return the nearest Peak's Item1 to the currentPeakItem1
        /// </summary>
        /// <param name="_peak"></param>
        /// <param name="_left"></param>
        /// <param name="_currentItem1"></param>
        /// <returns></returns>
        public static int Get_Peak_Item1(List<Tuple<int, double>> _peak, bool _left, int _currentItem1)
        {
            // If no peak lies on the requested side, the current index comes back unchanged, so
            // the marker stays where it is.
            int returnValue = _currentItem1, distance = int.MaxValue;
            if (_left)
            {
                foreach (Tuple<int, double> item in _peak)
                {
                    if (item.Item1 < _currentItem1)
                    {
                        if (_currentItem1 - item.Item1 < distance)
                        {
                            distance = _currentItem1 - item.Item1;
                            returnValue = item.Item1;
                        }
                    }
                }
            }
            else
            {
                foreach (Tuple<int, double>  item in _peak)
                {
                    if (item.Item1 > _currentItem1)
                    {
                        if (item.Item1 - _currentItem1 < distance)
                        {
                            distance = item.Item1 - _currentItem1;
                            returnValue = item.Item1;
                        }
                    }
                }
            }
            return returnValue;
        }
    }
}
