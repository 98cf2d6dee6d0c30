/*
 * Keeps one boolean in settings.dat as a single line such as "LastSettings,True". Reading parses
 * that line, and when the file is missing or malformed it rewrites the file with the value it
 * ended up with, so the next read succeeds.
 */
namespace GlobalSettingsFile
{
    using System;
    using System.IO;
    using Common;

    internal class Function
    {
        private static readonly string[] GlobalSettingsFileField = new[] { "LastSettings" };
        private static readonly string GlobalSettingsFileName = "settings.dat";

        /// <summary>
        /// Replaces any existing file; Convert.ToString writes "True" or "False".
        /// </summary>
        public static void Write_Global_Settings_File(string _FolderPath, bool _bLastSettings)
        {
            var STR_FilePath = _FolderPath + "\\" + GlobalSettingsFileName;

            var SW_StreamWriter = new StreamWriter(STR_FilePath);

            SW_StreamWriter.WriteLine(GlobalSettingsFileField[0] + Constant.SplitChar + Convert.ToString(_bLastSettings));

            SW_StreamWriter.Close();
        }

        public static void Read_Global_Settings_File(string _FolderPath, ref bool _bLastSettings)
        {
            var STR_FilePath = _FolderPath + "\\" + GlobalSettingsFileName;

            var INT_For_Loop = 0;

            var BOO_DataValidated = true;

            // This default stands when the file is missing or the first line fails before the
            // assignment.
            _bLastSettings = false;

            if (File.Exists(STR_FilePath))
            {
                var SR_StreamReader = new StreamReader(STR_FilePath);

                try
                {
                    do
                    {
                        var STR_ReadLine = SR_StreamReader.ReadLine();

                        if (!string.IsNullOrEmpty(STR_ReadLine))
                        {
                            var STR_Split = STR_ReadLine.Split(Constant.SplitChar);

                            if (STR_Split.Length == 2)
                            {
                                // The field name is looked up by line index, so a second line
                                // reads past the one-entry array and throws; the catch marks the
                                // file invalid.
                                if (STR_Split[0] == GlobalSettingsFileField[INT_For_Loop])
                                {
                                    if (INT_For_Loop == 0)
                                    {
                                        // Convert.ToBoolean accepts "True" or "False" in any
                                        // letter case; any other text throws and is handled the
                                        // same way.
                                        _bLastSettings = Convert.ToBoolean(STR_Split[1]);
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
                        }
                        else
                        {
                            BOO_DataValidated = false;
                        }

                        INT_For_Loop++;
                    } while (SR_StreamReader.EndOfStream ? false : BOO_DataValidated);
                }
                catch
                {
                    BOO_DataValidated = false;
                }

                SR_StreamReader.Close();
            }
            else
            {
                BOO_DataValidated = false;
            }

            // The rewrite keeps a value already read from a valid first line, for example when
            // only an extra line failed.
            if (!BOO_DataValidated)
            {
                Write_Global_Settings_File(_FolderPath, _bLastSettings);
            }
        }
    }
}
