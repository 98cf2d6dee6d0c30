namespace DORMEVAN
{
    /// <summary>
    /// Spectrum chart series that carry a function, and the text that ends the reference level in
    /// the sub-header.
    /// </summary>
    class SpectralAnalysisTeeChartFunction
    {
        public enum SeriesFunction
        {
            LimitLine_Max = 5,
            LimitLine_Min = 6
        };

        public static readonly string AxisLeftUnitString = "[";
    }

    /// <summary>
    /// Positions in Constant.ArrowSeriesPara.
    /// </summary>
    class ArrowSeries
    {
        public enum ArrowSeriesIndex
        {
            SpaceFromXAxisRatio = 2,
            SpaceFromYAxisRatio = 3
        };
    }

    /// <summary>
    /// Positions in AllButtons.SystemButtonsDescription.
    /// </summary>
    class DORMEVANFunction
    {
        public enum SystemButtonIndex
        {
            Run = 8
        };
    }
}
