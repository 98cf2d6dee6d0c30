/*
 * Builds the application's folder tree under the user's Documents folder and provides file and
 * folder dialogs that start inside it. Top-level paths are fixed at type initialization from
 * MasterFolderPath, and Directories_Initialize creates them. Dongle_SubDirectories_Initialize adds
 * per-device folders named after the first ten serial characters; Get_SubDirectory_Path returns
 * that same name, so dialogs open in the connected device's folder. Delete_All_Folders_And_Files
 * empties a folder but keeps the folder itself.
 */
namespace SystemFolder
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using DongleParameter;
    using DeviceManagement;

    class FoldersOperation
    {
        /// <summary>
        /// SpecialFolder.Personal is the user's Documents folder; every path here is joined with
        /// backslashes, Windows-style.
        /// </summary>
        public static readonly string MasterFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Zenverix Tech\\DORMEVAN Spectrum Analyzer";

        public static readonly string HardcopyFolderPath = MasterFolderPath + "\\Hardcopy";

        public static readonly string RecordFolderPath = MasterFolderPath + "\\Record";

        public static readonly string ReferenceLineFolderPath = MasterFolderPath + "\\ReferenceLine";

        public static readonly string CalibrationFolderPath = MasterFolderPath + "\\Calibration";

        public static readonly string LimitLineFolderPath = MasterFolderPath + "\\LimitLine";

        public static readonly string SettingsFolderPath = MasterFolderPath + "\\Settings";

        public static readonly string AdapterFolderPath = MasterFolderPath + "\\Adapter";
    

        /// <summary>
        /// These are fragments with a leading backslash, meant to be appended to one of the
        /// absolute paths above.
        /// </summary>
        public static readonly string DefaultFolderPath = "\\Default";

        public static readonly string PresetFolderPath = "\\Preset";

        /// <summary>
        /// Seven preset folders; index 6 is the one that PresetSubFolderPathIndex.LastSetting
        /// names.
        /// </summary>
        public static readonly string[] PresetSubFolderPath = { "\\Preset1", "\\Preset2", "\\Preset3", "\\Preset4", "\\Preset5", "\\Preset6", "\\Last Settings" };

        public static readonly string[] FolderBrowserDialogTitleDescriptionString = { "Select record folder to load", "Select preset folder to load", "Select folder to save" };

        /// <summary>
        /// Positions in PresetSubFolderPath.
        /// </summary>
        public enum PresetSubFolderPathIndex { LastSetting = 6 }

        /// <summary>
        /// Positions in FolderBrowserDialogTitleDescriptionString.
        /// </summary>
        public enum BrowserDialog { LoadTeeRecord, LoadPresetFile, SaveConfigList }

        /// <summary>
        /// Line numbers, from 0, of the adapter settings file.
        /// </summary>
        public enum AdapterSettingsFileLine { ADAPTER_SERIAL_PORT }


        // Common subroutines
        public static void Directories_Initialize()
        {
            // Create directories
            DirectoryInfo DI_DirectoryInfo = new DirectoryInfo(HardcopyFolderPath);  
            // DirectoryInfo.Create also makes missing parent folders and does nothing for folders
            // that already exist, so this call creates MasterFolderPath too, and the method can
            // run at every start.
            DI_DirectoryInfo.Create();

            DI_DirectoryInfo = new DirectoryInfo(HardcopyFolderPath + DefaultFolderPath);
            DI_DirectoryInfo.Create();

            DI_DirectoryInfo = new DirectoryInfo(RecordFolderPath);
            DI_DirectoryInfo.Create();

            DI_DirectoryInfo = new DirectoryInfo(ReferenceLineFolderPath);
            DI_DirectoryInfo.Create();

            DI_DirectoryInfo = new DirectoryInfo(CalibrationFolderPath);
            DI_DirectoryInfo.Create();

            DI_DirectoryInfo = new DirectoryInfo(LimitLineFolderPath);
            DI_DirectoryInfo.Create();

            DI_DirectoryInfo = new DirectoryInfo(SettingsFolderPath);
            DI_DirectoryInfo.Create();

            DI_DirectoryInfo = new DirectoryInfo(AdapterFolderPath);
            DI_DirectoryInfo.Create();
        }

        public static void Dongle_SubDirectories_Initialize(string _SerialNumber)
        {
            // Substring throws ArgumentOutOfRangeException for a serial shorter than ten
            // characters; longer serials are cut, so "ABCDE12345-X" gives "\ABCDE12345".
            string STR_SubDirectory = "\\" + _SerialNumber.Substring(0,Common.Constant.SerialNumberDisplayLength);
            
            // Create directories
            var DI_DirectoryInfo = new DirectoryInfo(HardcopyFolderPath + STR_SubDirectory);
            DI_DirectoryInfo.Create();

            DI_DirectoryInfo = new DirectoryInfo(RecordFolderPath + STR_SubDirectory);
            DI_DirectoryInfo.Create();

            DI_DirectoryInfo = new DirectoryInfo(ReferenceLineFolderPath + STR_SubDirectory);
            DI_DirectoryInfo.Create();

            DI_DirectoryInfo = new DirectoryInfo(LimitLineFolderPath + STR_SubDirectory);
            DI_DirectoryInfo.Create();

            // Builds Settings\Preset\<serial> and the seven preset folders beneath it; Create
            // makes the intermediate levels.
            for (int INT_For_Parameter = PresetSubFolderPath.GetLowerBound(0); INT_For_Parameter < PresetSubFolderPath.Length; INT_For_Parameter++)
            {
                DI_DirectoryInfo = new DirectoryInfo(SettingsFolderPath + PresetFolderPath + STR_SubDirectory + PresetSubFolderPath[INT_For_Parameter]);

                DI_DirectoryInfo.Create();
            }

            DI_DirectoryInfo = new DirectoryInfo(CalibrationFolderPath + STR_SubDirectory);
            DI_DirectoryInfo.Create();
        }

        public static string Get_SubDirectory_Path(string _DefaultSubDirectory, DORMEVANDongleInfo _DORMEVANDongleInfo)
        {
            string STR_Get_SubDirectory_Path = _DefaultSubDirectory;

            // Dongle info equal to a freshly constructed USBDongleInfo counts as no device, and
            // the caller's default is returned. Otherwise the result is a backslash and the first
            // ten serial characters, the same folder name that Dongle_SubDirectories_Initialize
            // creates.
            if (!USBDongle.Is_USBDongle_Same(_DORMEVANDongleInfo.USBDongleInfo, new USBDongleInfo()))
            {
                STR_Get_SubDirectory_Path = "\\" + _DORMEVANDongleInfo.USBDongleInfo.SerialNumber.Substring(0, Common.Constant.SerialNumberDisplayLength);
            }
        
            return STR_Get_SubDirectory_Path;
        }

        /// <summary>
        /// FilterIndex is 1-based, so 1 selects the first filter; RestoreDirectory puts the current
        /// directory back after the dialog closes. The dialog is only built here; it is not shown.
        /// </summary>
        public static SaveFileDialog SaveFileDialog_Initialize(string _FileNameString, string _PathString, string _FilterString)
        {
            var SFD_SaveFileDialog = new SaveFileDialog
            {
                FileName = _FileNameString,
                InitialDirectory = _PathString,
                Filter = _FilterString,
                RestoreDirectory = true,
                FilterIndex = 1
            };

            return SFD_SaveFileDialog;
        }

        public static OpenFileDialog OpenFileDialog_Initialize(string _PathString, string _FilterString)
        {
            var OFD_OpenFileDialog = new OpenFileDialog
            {
                InitialDirectory = _PathString,
                Filter = _FilterString,
                RestoreDirectory = true,
                FilterIndex = 1
            };


            return OFD_OpenFileDialog;
        }

        private static FolderBrowserDialog FolderBrowserDialog_Initialize(string _TitleDescriptionString, DORMEVANDongleInfo _DORMEVANDongleInfo)
        {
            var FBD_FolderBrowserDialog = new FolderBrowserDialog();
            
            FBD_FolderBrowserDialog.Description = _TitleDescriptionString;

            // With string.Empty as the default, a session without a device opens at the top record
            // or preset folder.
            var STR_SubDirectory = Get_SubDirectory_Path(string.Empty, _DORMEVANDongleInfo);

            // The mode is picked by comparing the text with
            // FolderBrowserDialogTitleDescriptionString, so callers must pass one of those exact
            // strings; any other text leaves only the description set.
            if (_TitleDescriptionString == FolderBrowserDialogTitleDescriptionString[(int)BrowserDialog.LoadTeeRecord])
            {
                FBD_FolderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
                FBD_FolderBrowserDialog.SelectedPath = RecordFolderPath + STR_SubDirectory;
                FBD_FolderBrowserDialog.ShowNewFolderButton = false;
            }
            else if (_TitleDescriptionString == FolderBrowserDialogTitleDescriptionString[(int)BrowserDialog.LoadPresetFile])
            {
                FBD_FolderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
                FBD_FolderBrowserDialog.SelectedPath = SettingsFolderPath + PresetFolderPath + STR_SubDirectory;
                FBD_FolderBrowserDialog.ShowNewFolderButton = false;
            }
            else if (_TitleDescriptionString == FolderBrowserDialogTitleDescriptionString[(int)BrowserDialog.SaveConfigList])
            {
                FBD_FolderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
                FBD_FolderBrowserDialog.SelectedPath = SettingsFolderPath + PresetFolderPath + STR_SubDirectory;
                // Only the save mode lets the user create a new folder.
                FBD_FolderBrowserDialog.ShowNewFolderButton = true;
            }

            return FBD_FolderBrowserDialog;
        }

        public static string Get_Selected_Folder(string _TitleDescriptionString, DORMEVANDongleInfo _DORMEVANDongleInfo)
        {
            var FBD_FolderBrowserDialog = FolderBrowserDialog_Initialize(_TitleDescriptionString, _DORMEVANDongleInfo);
            
            // ShowDialog blocks until the dialog closes; any result other than OK, such as Cancel,
            // returns an empty string, which the caller must check for.
            if (FBD_FolderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                return FBD_FolderBrowserDialog.SelectedPath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Deletes everything inside the folder and keeps the folder itself; Delete(true) removes
        /// each subfolder recursively. Any exception, such as a missing path or a file in use, is
        /// swallowed and ends the loop, so some entries can remain and the caller gets no signal.
        /// </summary>
        public static void Delete_All_Folders_And_Files(string _PathString)
        {
            try
            {
                var DI_DirectoryInfo = new DirectoryInfo(_PathString);
                var FSI_FileSystemInfos = DI_DirectoryInfo.GetFileSystemInfos();

                // Remove all folders and files
                foreach (var FSI_FileSystemInfo in FSI_FileSystemInfos)
                {
                    if (FSI_FileSystemInfo is DirectoryInfo)
                    {
                        var DIF_DirectoryInfo = new DirectoryInfo(FSI_FileSystemInfo.FullName);
                        DIF_DirectoryInfo.Delete(true);
                    }
                    else
                    {
                        File.Delete(FSI_FileSystemInfo.FullName);
                    }
                }
            }
            catch
            {

            }
        }
    }
}
