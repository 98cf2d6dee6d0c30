/*
 * Loads calibration values from text files and turns them into raw bytes for two device types.
 * DORMEVAN2012 reads a one-number file and a nine-line table file from the master data folder and
 * appends them to one caller-supplied byte list: four bytes of float, ten ASCII serial bytes, then
 * 516 floats. Get_Serial_Number_from_Calibration_Data reads the serial back out of that layout.
 * VSA2017 parses one comma-separated file into 16-bit values and writes them low byte first into a
 * caller's buffer. Both readers report success as a bool, and the DORMEVAN2012 reader empties the
 * list whenever it returns false.
 */
using System;
using System.Collections.Generic;
using DongleParameter;

namespace CalibrationFile
{
    class DORMEVAN2012
    {
        /// <summary>
        /// Index 0 is the file holding the coded serial and the value table, index 2 the file
        /// holding a single number, and index 1 a fallback that Check_Calibration_Files copies into
        /// place when index 0 is missing.
        /// </summary>
        private static readonly string[] CalibrationFileName = {"amp_ofst.dat", "lic.dat", "freq_ofst.dat"};

        public static List<byte> CalibrationData = new List<byte>();

        /// <summary>
        /// When the index-0 file is absent and the index-1 file exists, copies the latter under the
        /// index-0 name; File.Copy runs only when the target is absent. If neither file exists
        /// nothing happens, and Read_Calibration_File later fails its existence check.
        /// </summary>
        private static void Check_Calibration_Files()
        {
            string[] STR_PATH_For_Check_Calibration_File = new string[2];

            STR_PATH_For_Check_Calibration_File[0] = SystemFolder.FoldersOperation.MasterFolderPath + "\\" +
                                                     CalibrationFileName[0];
            STR_PATH_For_Check_Calibration_File[1] = SystemFolder.FoldersOperation.MasterFolderPath + "\\" +
                                                     CalibrationFileName[1];

            if (!System.IO.File.Exists(STR_PATH_For_Check_Calibration_File[0]))
            {
                if (System.IO.File.Exists(STR_PATH_For_Check_Calibration_File[1]))
                {
                    System.IO.File.Copy(STR_PATH_For_Check_Calibration_File[1],
                                        STR_PATH_For_Check_Calibration_File[0]);
                }
            }
        }

        private static void Add_Single_Precision_Number_to_List(float _SinglePrecisionNumber,
                                                                ref List<byte> _ByteList)
        {
            var BytesOfSinglePrecisionNumber = BitConverter.GetBytes(_SinglePrecisionNumber);

            for (int INT_For_Parameter = BytesOfSinglePrecisionNumber.GetLowerBound(0);
                 INT_For_Parameter < BytesOfSinglePrecisionNumber.Length;
                 INT_For_Parameter++)
            {
                _ByteList.Add(BytesOfSinglePrecisionNumber[INT_For_Parameter]);
            }
        }

        private static void Add_String_to_List(string _String, ref List<byte> _ByteList)
        {
            // ASCII encoding gives one byte per character of plain text, so the list grows by the
            // string's length.
            var BytesOfString = new System.Text.ASCIIEncoding().GetBytes(_String);

            for (int Parameter = BytesOfString.GetLowerBound(0); Parameter < BytesOfString.GetLength(0); Parameter++)
            {
                _ByteList.Add(BytesOfString[Parameter]);
            }
        }

        /// <summary>
        /// Replaces each of ten fixed characters with one digit and copies every other character
        /// unchanged, so plain ASCII input keeps its length. Read_Calibration_File runs it on the
        /// first line of the index-0 file and then requires exactly ten characters.
        /// </summary>
        private static string Convert_to_Plain_String(string _CipherString)
        {
            string STR_Convert_to_Plain_String = string.Empty;
            var BytesOfString = new System.Text.ASCIIEncoding().GetBytes(_CipherString);

            for (int Parameter = BytesOfString.GetLowerBound(0);
                 Parameter < BytesOfString.GetLength(0);
                 Parameter++)
            {
                if (BytesOfString[Parameter] == 'x')
                {
                    STR_Convert_to_Plain_String += "0";
                }
                else if (BytesOfString[Parameter] == 'y')
                {
                    STR_Convert_to_Plain_String += "1";
                }
                else if (BytesOfString[Parameter] == 'z')
                {
                    STR_Convert_to_Plain_String += "2";
                }
                else if (BytesOfString[Parameter] == '{')
                {
                    STR_Convert_to_Plain_String += "3";
                }
                else if (BytesOfString[Parameter] == '|')
                {
                    STR_Convert_to_Plain_String += "4";
                }
                else if (BytesOfString[Parameter] == '}')
                {
                    STR_Convert_to_Plain_String += "5";
                }
                else if (BytesOfString[Parameter] == '~')
                {
                    STR_Convert_to_Plain_String += "6";
                }
                else if (BytesOfString[Parameter] == '\x7F')
                {
                    STR_Convert_to_Plain_String += "7";
                }
                else if (BytesOfString[Parameter] == 'p')
                {
                    STR_Convert_to_Plain_String += "8";
                }
                else if (BytesOfString[Parameter] == 'q')
                {
                    STR_Convert_to_Plain_String += "9";
                }
                else
                {
                    STR_Convert_to_Plain_String += _CipherString.Substring(Parameter, 1);
                }
            }

            return STR_Convert_to_Plain_String;
        }


        /// <summary>
        /// Relies on the layout that DORMEVAN2012.Read_Calibration_File builds: bytes 0 to 3 hold
        /// the float from the index-2 file and bytes 4 to 13 the ten serial characters. A list
        /// shorter than 14 bytes, such as the empty list left by a failed read, makes the indexer
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public static string Get_Serial_Number_from_Calibration_Data(List<byte> _CalibrationData)
        {
            var BytesOfSerialNumber = new byte[10];

            for (int INT_For_Parameter = BytesOfSerialNumber.GetLowerBound(0);
                 INT_For_Parameter < BytesOfSerialNumber.GetLength(0);
                 INT_For_Parameter++)
            {
                BytesOfSerialNumber[INT_For_Parameter] = _CalibrationData[4 + INT_For_Parameter];
            }


            return System.Text.Encoding.ASCII.GetString(BytesOfSerialNumber);
        }

        /// <summary>
        /// Clears the list first and again on any failure, so a false result always comes with an
        /// empty list. On success the list holds 2078 bytes: 4 from the index-2 file, 10 serial
        /// bytes, then seven lines of 68 and one line of 40 values at 4 bytes each (516 × 4 =
        /// 2064).
        /// </summary>
        public static bool Read_Calibration_File(ref List<byte> _CalibrationData)
        {
            bool BOO_DataValidated = true;

            _CalibrationData.Clear();

            var DI_DirectoryInfo = new System.IO.DirectoryInfo(SystemFolder.FoldersOperation.MasterFolderPath);

            // Must run before the existence test so that a missing index-0 file can first be
            // restored from the fallback.
            Check_Calibration_Files();

            if (System.IO.File.Exists(SystemFolder.FoldersOperation.MasterFolderPath + "\\" + CalibrationFileName[0]) &&
                System.IO.File.Exists(SystemFolder.FoldersOperation.MasterFolderPath + "\\" + CalibrationFileName[2]))
            {
                int INT_For_Loop = 0;

                var SRD_StreamReader = new System.IO.StreamReader(SystemFolder.FoldersOperation.MasterFolderPath + "\\" + CalibrationFileName[2]);

                // The index-2 file must hold exactly one non-empty numeric line. An empty file
                // (ReadLine returns null), an empty first line or any second line clears the flag.
                // A single trailing newline passes, because the stream is already at its end after
                // the first line.
                do
                {
                    string STR_ReadLine = SRD_StreamReader.ReadLine();

                    if (STR_ReadLine != null && STR_ReadLine != string.Empty)
                    {
                        if (INT_For_Loop == 0) // for the first line
                        {
                            if (Common.Function.IsNumber(STR_ReadLine))
                            {
                                // Convert.ToSingle parses with the current culture, so a dot is
                                // swapped for that culture's decimal separator first; "1.5"
                                // becomes "1,5" under a comma culture and still reads as 1.5.
                                STR_ReadLine = STR_ReadLine.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                                Add_Single_Precision_Number_to_List(Convert.ToSingle(STR_ReadLine), ref _CalibrationData);
                            }
                            else
                            {
                                BOO_DataValidated = false;
                            }
                        }
                        else
                        {
                            BOO_DataValidated = false;
                        }
                    }
                    else
                    {
                        BOO_DataValidated = false;
                    }

                    INT_For_Loop++;
                } while (SRD_StreamReader.EndOfStream ? false : BOO_DataValidated);

                SRD_StreamReader.Close();


                // The second loop starts even when the first file failed; it then reads one line
                // and stops, because the loop condition already sees the flag false.
                INT_For_Loop = 0;

                SRD_StreamReader = new System.IO.StreamReader(SystemFolder.FoldersOperation.MasterFolderPath + "\\" + CalibrationFileName[0]);

                do
                {
                    string STR_ReadLine = SRD_StreamReader.ReadLine();

                    if (STR_ReadLine != null && STR_ReadLine != string.Empty)
                    {
                        if (INT_For_Loop == 0) // for the first line
                        {
                            // The decoded line must be exactly ten characters; they become bytes 4
                            // to 13 of the list, where Get_Serial_Number_from_Calibration_Data
                            // expects them.
                            string STR_Cipher = Convert_to_Plain_String(STR_ReadLine);

                            if (STR_Cipher.Length != 10)
                            {
                                BOO_DataValidated = false;
                            }
                            else
                            {
                                Add_String_to_List(STR_Cipher, ref _CalibrationData);
                            }
                        }
                        else if (INT_For_Loop > 0 && INT_For_Loop < 9)
                        {
                            int INT_Split_Numbers_Amount = 68; // normal

                            if (INT_For_Loop == 8)
                            {
                                INT_Split_Numbers_Amount = 40;
                            }

                            var STR_Split_Numbers_Array = STR_ReadLine.Split(',');

                            if (STR_Split_Numbers_Array.Length != INT_Split_Numbers_Amount)
                            {
                                BOO_DataValidated = false;
                            }
                            else
                            {
                                for (int INT_For_Parameter = STR_Split_Numbers_Array.GetLowerBound(0);
                                     INT_For_Parameter < STR_Split_Numbers_Array.Length;
                                     INT_For_Parameter++)
                                {
                                    // One non-numeric field fails the line and ends the inner
                                    // loop; values already appended stay in the list until the
                                    // final Clear.
                                    if (Common.Function.IsNumber(STR_Split_Numbers_Array[INT_For_Parameter]))
                                    {
                                        STR_Split_Numbers_Array[INT_For_Parameter] = STR_Split_Numbers_Array[INT_For_Parameter].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                                        Add_Single_Precision_Number_to_List(Convert.ToSingle(STR_Split_Numbers_Array[INT_For_Parameter]), ref _CalibrationData);
                                    }
                                    else
                                    {
                                        BOO_DataValidated = false;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A ninth value line, or any later line, fails the whole file.
                            BOO_DataValidated = false;
                        }
                    }
                    else
                    {
                        BOO_DataValidated = false;
                    }

                    INT_For_Loop++;
                } while (SRD_StreamReader.EndOfStream ? false : BOO_DataValidated);

                SRD_StreamReader.Close();

                // A file that ends before its eighth line of values leaves the data short.
                if (INT_For_Loop < 9)
                {
                    BOO_DataValidated = false;
                }
            }
            else
            {
                BOO_DataValidated=false;
            }

            if (BOO_DataValidated == false)
            {
                _CalibrationData.Clear();
            }

            return BOO_DataValidated;
        }
    }

    class VSA2017
    {
        /// <summary>
        /// Reads comma-separated unsigned 16-bit values into _txBuffer from index 6 on, leaving
        /// bytes 0 to 5 untouched. The first line must have CalibrationParameterSize fields, each
        /// later line CalibrationTableColumnCount, and no value may exceed CalibrationDataMaxValue.
        /// The buffer needs 6 bytes plus two per field; a shorter one throws inside the try, and
        /// the method returns false.
        /// </summary>
        public static bool Read_Calibration_File(string _FilePath, ref byte[] _txBuffer)
        {
            System.IO.StreamReader SRD_StreamReader = null;

            try
            {
                bool BOO_DataValidated = true;

                int INT_Data_Start_Index = 6;

                int INT_For_Loop = 0;

                SRD_StreamReader = new System.IO.StreamReader(_FilePath);

                do
                {
                    string STR_ReadLine = SRD_StreamReader.ReadLine();

                    // For an empty file ReadLine returns null and Split throws; the catch turns
                    // that into false.
                    var STR_Split_Numbers_Array = STR_ReadLine.Split(',');

                    if (INT_For_Loop == 0)
                    {
                        if (STR_Split_Numbers_Array.Length != DongleParameter.VSA2017.CalibrationParameterSize)
                        {
                            BOO_DataValidated = false;
                        }
                    }
                    else
                    {
                        if (STR_Split_Numbers_Array.Length != DongleParameter.VSA2017.CalibrationTableColumnCount)
                        {
                            BOO_DataValidated = false;
                        }
                    }

                    // Once the flag is false, later lines are still read to the end but nothing
                    // more is written; bytes stored before the failure stay in the buffer.
                    if (BOO_DataValidated)
                    {
                        for (int INT_For_Parameter = 0; INT_For_Parameter < STR_Split_Numbers_Array.Length; INT_For_Parameter++)
                        {
                            // Convert.ToUInt16 throws on negative, non-numeric or over-65535 text,
                            // which the catch also reports as false.
                            if (Convert.ToUInt16(STR_Split_Numbers_Array[INT_For_Parameter]) <= DongleParameter.VSA2017.CalibrationDataMaxValue)
                            {
                                // Low byte first, then high: 300 is 0x012C, written as 0x2C and
                                // then 0x01, which moves the index on by two.
                                _txBuffer[INT_Data_Start_Index++] = Convert.ToByte(Convert.ToUInt16(STR_Split_Numbers_Array[INT_For_Parameter]) & 0x00FF);
                                _txBuffer[INT_Data_Start_Index++] = Convert.ToByte((Convert.ToUInt16(STR_Split_Numbers_Array[INT_For_Parameter]) >> 8) & 0x00FF);
                            }
                            else
                            {
                                BOO_DataValidated = false;
                                
                                break;
                            }
                        }
                    }

                    INT_For_Loop++;

                } while (!SRD_StreamReader.EndOfStream);

                SRD_StreamReader.Close();

                return BOO_DataValidated;
            }
            catch
            {
                // The reader is still null when its constructor threw, so only an opened reader is
                // closed.
                if (SRD_StreamReader != null)
                {
                    SRD_StreamReader.Close();
                }

                return false;
            }
        }
    }
}
