/*
 * Application-wide static values: window title, font, separators, window layout ratios and the
 * length of a displayed serial number.
 */
namespace Common
{
    class Constant
    {
        // Constructor
        public Constant()
        {
        }

        // Constant data
        public static readonly string MainFormTitle = "DORMEVAN - Zenverix Technologies CORP";

        public static readonly string DefaultFontName = "Arial";

        public static readonly string SeparatorString = "|";

        /// <summary>
        /// Separates the field name from the value in the file that GlobalSettingsFile.Function
        /// writes and reads.
        /// </summary>
        public static char SplitChar = ',';

        public static readonly double[] WindowFormStructurePara = { 0.46, 0.54, 0.32, 0.5, 0.01, 0.005};
        // 左窗體   : 0.46
        // 右窗體   : 0.54
        // 上窗體   : 0.32
        // 下窗體   : 0.50
        // Spec 讀檔: 0.010
        // Cali 讀檔: 0.005
        
        public static readonly int SerialNumberDisplayLength = 10;
    }
}
