/*
 * Derives a device's model name, product family and description from the three characters at
 * positions 2 to 4 of its serial number. Each method checks that code against the same six values.
 * A null, empty or unmatched serial gives the last entry of the method's array. A non-empty serial
 * shorter than five characters makes Substring throw ArgumentOutOfRangeException.
 */
namespace SpectrumAnalyzer
{
    class Model
    {
        /// <summary>
        /// The final "Unknown" entry has no AnalyzerName member and is reached as the last index.
        /// </summary>
        public static readonly string[] ProductName = { "DORMEVAN2012", "VSA2017", "Unknown" };
        /// <summary>
        /// Positions in ProductName.
        /// </summary>
        public enum AnalyzerName { DORMEVAN2012, VSA2017 }
        /// <summary>
        /// ProductDescription and ModelType are parallel arrays of eight entries each, with the
        /// fallback entry in the last position.
        /// </summary>
        public static readonly string[] ProductDescription = { "DORMEVAN4G1 USB Mini Spectrum Analyer", "DORMEVAN5G1 USB Mini Spectrum Analyer", "DORMEVAN6G1 USB Mini Spectrum Analyer", "DORMEVAN8G1 USB Mini Spectrum Analyer", "DORMEVAN12G1 USB Mini Spectrum Analyer", "VSA6G2A USB Vector Spectrum Analyer", "VSA6G2B USB Vector Spectrum Analyer", "DORMEVAN USB Spectrum Analyzer" };
        public static readonly string[] ModelType = { "DORMEVAN4G1", "DORMEVAN5G1", "DORMEVAN6G1", "DORMEVAN8G1", "DORMEVAN12G1", "VSA6G2-A", "VSA6G2-B", "Unknown" };
        public static readonly string[] DeviceStatus = { "Connected", "Disconnected" };
        /// <summary>
        /// Codes 418, 518, 618, 818, 218 and 638 map in that order to indices 0 to 5, so a serial
        /// such as "AB618..." yields index 2.
        /// </summary>
        public static string Return_Device_Model(string _SerialNumber)
        {
            // A null or empty serial is handled first, so Substring is never called on it.
            if (string.IsNullOrEmpty(_SerialNumber))
            {
                return ModelType[ModelType.GetLength(0) - 1];
            }
            else
            {
                if (_SerialNumber.Substring(2, 3) == "418")
                {
                    return ModelType[0];
                }
                else if (_SerialNumber.Substring(2, 3) == "518")
                {
                    return ModelType[1];
                }
                else if (_SerialNumber.Substring(2, 3) == "618")
                {
                    return ModelType[2];
                }
                else if (_SerialNumber.Substring(2, 3) == "818")
                {
                    return ModelType[3];
                }
                else if (_SerialNumber.Substring(2, 3) == "218")
                {
                    return ModelType[4];
                }
                else if (_SerialNumber.Substring(2, 3) == "638")
                {
                    return ModelType[5];
                }
                else return ModelType[ModelType.GetLength(0) - 1];
            }
        }

        public static string Return_Product_Name(string _SerialNumber)
        {
            if (string.IsNullOrEmpty(_SerialNumber))
            {
                return ProductName[ProductName.GetLength(0) - 1];
            }
            else
            {
                // All five DORMEVAN codes share product 0, and "638" maps to product 1.
                if (_SerialNumber.Substring(2, 3) == "418" || _SerialNumber.Substring(2, 3) == "518" || _SerialNumber.Substring(2, 3) == "618" || _SerialNumber.Substring(2, 3) == "818" || _SerialNumber.Substring(2, 3) == "218")
                {
                    return ProductName[(int)AnalyzerName.DORMEVAN2012];
                }
                else if (_SerialNumber.Substring(2, 3) == "638")
                {
                    return ProductName[(int)AnalyzerName.VSA2017];
                }
                else
                {
                    return ProductName[ProductName.GetLength(0) - 1];
                }
            }
        }

        public static string Return_Product_Description(string _SerialNumber)
        {
            if (string.IsNullOrEmpty(_SerialNumber))
            {
                return ProductDescription[ProductDescription.GetLength(0) - 1];
            }
            else
            {
                // Uses the same code-to-index order as Return_Device_Model, so a serial's model
                // and description always come from the same index of their parallel arrays.
                if (_SerialNumber.Substring(2, 3) == "418")
                {
                    return ProductDescription[0];
                }
                else if (_SerialNumber.Substring(2, 3) == "518")
                {
                    return ProductDescription[1];
                }
                else if (_SerialNumber.Substring(2, 3) == "618")
                {
                    return ProductDescription[2];
                }
                else if (_SerialNumber.Substring(2, 3) == "818")
                {
                    return ProductDescription[3];
                }
                else if (_SerialNumber.Substring(2, 3) == "218")
                {
                    return ProductDescription[4];
                }
                else if (_SerialNumber.Substring(2, 3) == "638")
                {
                    return ProductDescription[5];
                }
                else return ProductDescription[ProductDescription.GetLength(0) - 1];
            }
        }
    }
}
