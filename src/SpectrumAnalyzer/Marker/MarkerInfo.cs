/*
 * Marker state. When presets load, a MarkerInfo is matched by its Name, and its SeriesIndex and
 * ValueIndex point at one sample; a DeltaMarkerInfo pairs two positions in the marker array. Both
 * constructors produce a disabled marker at index 0.
 */
namespace SpectrumAnalyzer.Marker
{
    public class MarkerInfo
    {
        public int AutomaticTrackingFunctionIndex;
        public bool Enable;
        public string Name;
        public int ValueIndex;
        public int SeriesIndex;
        public ulong Value;

        public MarkerInfo(string _MarkerName)
        {
            AutomaticTrackingFunctionIndex = 0;
            Enable = false;
            Name = _MarkerName;

            //Point1 or Point2 or Peak or AllSeries
            SeriesIndex = 0;
            ValueIndex = 0;
            Value = 0;
        }
    }

    public class DeltaMarkerInfo
    {
        public bool Enable;
        /// <summary>
        /// Start and end are positions in MarkFunction.MarkerOfSpectrumAnalyzer.
        /// </summary>
        public int StartMarkerIndex;
        public int EndMarkerIndex;

        public DeltaMarkerInfo()
        {
            Enable = false;
            StartMarkerIndex = 0;
            EndMarkerIndex = 0;
        }
    }
}
