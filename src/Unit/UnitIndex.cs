namespace Unit
{
    /// <summary>
    /// Positions in UnitConversion.AmplitudeUnit.
    /// </summary>
    class UnitIndex
    {
        public enum AmplitudeIndex
        {
            dBm
        };
    }
}
