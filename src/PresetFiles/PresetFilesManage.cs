/*
 * Declares what one preset holds and the file name suffixes for its parts, with an enum naming
 * each suffix by its position.
 */
namespace PresetFiles
{
    using Common;
    using DongleParameter;
    using SpectrumAnalyzer.LimitLine;
    using SpectrumAnalyzer.Marker;

    /// <summary>
    /// Groups one preset's dongle parameters, markers, delta markers and limit line; no array sizes
    /// are fixed here.
    /// </summary>
    public class PresetFilesOption
    {
        // A structure defined for Preset_Files
        public DORMEVANDongleInfo DORMEVANDongle;
        public MarkerInfo[] Marker;
        public DeltaMarkerInfo[] DeltaMarker;
        public LimitLineInfo LimitLine;
    }

    class Constant
    {
        // Constructor
        public Constant()
        {
        }

        // Constant data
        public static readonly string[] PresetFileNameSuffix = { "Para", "Markers", "DeltaMarkers", "LimitLine", "UpLimitLine", "LowLimitLine" };

    }

    /// <summary>
    /// Positions in Constant.PresetFileNameSuffix.
    /// </summary>
    enum PresetFilesDescriptionList
    {
        FrequencySweptAnalysisParameter,
        Markers,
        DeltaMarkers,
        LimitLine,
        LimitLineUpperLimitSourceArray,
        LimitLineLowerLimitSourceArray

    }
}
