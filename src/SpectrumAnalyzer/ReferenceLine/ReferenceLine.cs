using System;
using System.IO;

namespace SpectrumAnalyzer.ReferenceLine
{
    /// <summary>
    /// After the parameterless constructor DataArray is null, and saving then writes an empty file.
    /// </summary>
    public class ReferenceLineInfo
    {	
        public bool Enable;
        public int SourceSeriesIndex;		//Using For Get Current or Average or Max Points
        public double[] DataArray;
        
        public ReferenceLineInfo()
        {
            Enable = false;
	        SourceSeriesIndex = 0; 			//0 = Current						            
        }

        public ReferenceLineInfo(UInt32 _DataArrayLength)
        {
            Enable = false;
	        SourceSeriesIndex = 0; 			//0 = Current	
            this.DataArray = new double[_DataArrayLength];
            for (int a = this.DataArray.GetLowerBound(0); a < this.DataArray.Length; a++)
            {
                // double.MinValue marks points that hold no data yet.
                DataArray[a] = double.MinValue;
            }
        }
    }

    public class ReferenceLineFunction
    {
        /// <summary>
        /// Index order matches SourceSeriesIndex, where 0 is Current.
        /// </summary>
        public static readonly string[] SeriesNameWhereReferenceLineComeFrom = new string[] { "Current", "Average", "Max" };

        /// <summary>
        /// The spectrum chart's series that draws the reference line ("Reference").
        /// </summary>
        public const int TchReferenceLineIndex = 7;

        /// <summary>
        /// Replaces the array, so all previous points are lost and reset to the double.MinValue
        /// marker.
        /// </summary>
        public static void Update_ReferenceLine_DataArray(ref ReferenceLineInfo _RfLine, UInt32 _DataArrayLength)
        {
            _RfLine.DataArray = new double[_DataArrayLength];
            for (int a = _RfLine.DataArray.GetLowerBound(0); a < _RfLine.DataArray.Length; a++)
            {
                _RfLine.DataArray[a] = double.MinValue;
            }
        }

        /// <summary>
        /// Overwrites the file with one value per line, each followed by a comma. Convert.ToString
        /// uses the current culture, so the decimal separator can itself be a comma. Marker values
        /// are written as-is.
        /// </summary>
        public static void Save_ReferenceLine_To_File( string _FilePath, ReferenceLineInfo _ReferenceLine )
        {
            StreamWriter sw = new StreamWriter(_FilePath);

            if (_ReferenceLine.DataArray != null)
            {
                for (int a = _ReferenceLine.DataArray.GetLowerBound(0); a < _ReferenceLine.DataArray.Length; a++)
                {
                    sw.WriteLine(Convert.ToString(_ReferenceLine.DataArray[a]) + ",");
                }
            }
            sw.Close();
        }

    }
}
