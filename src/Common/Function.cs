namespace Common
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Media;
    using System.Threading;

    /// <summary>
    /// Small helpers shared by every part of the program.
    /// </summary>
    static class Function
    {
        private static SoundPlayer Player;

        /// <summary>
        /// Blocks the calling thread for the given number of milliseconds.
        /// </summary>
        public static void Delay(uint _Milliseconds)
        {
            Thread.Sleep((int)_Milliseconds);
        }

        /// <summary>
        /// True for a decimal number written with '.' as the decimal mark, for example "-3.5".
        /// </summary>
        public static bool IsNumber(string _Text)
        {
            double _Value;
            return double.TryParse(_Text, NumberStyles.Float, CultureInfo.InvariantCulture, out _Value);
        }

        /// <summary>
        /// True for an unsigned whole number: one or more digits and nothing else.
        /// </summary>
        public static bool IsUnsign(string _Text)
        {
            return !string.IsNullOrEmpty(_Text) && _Text.All(char.IsDigit);
        }

        /// <summary>
        /// Stops any sound that is playing, then plays the wav file unless _Play is false or the
        /// file is missing. The result tells whether a sound is now playing.
        /// </summary>
        public static bool Play_Sound_File(string _FilePath, bool _Synchronous, bool _Play)
        {
            if (Player != null)
            {
                Player.Stop();
                Player = null;
            }
            if (!_Play || !File.Exists(_FilePath))
            {
                return false;
            }
            Player = new SoundPlayer(_FilePath);
            if (_Synchronous)
            {
                Player.PlaySync();
            }
            else
            {
                Player.PlayLooping();
            }
            return true;
        }

        public static string Random_File_Name()
        {
            return Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
        }

        public static uint Return_Max_Value(uint[] _Values)
        {
            return _Values.Max();
        }

        /// <summary>
        /// Adds _Step; past _Max it wraps to _Min and below _Min to _Max.
        /// </summary>
        public static int Variable_Increament_with_Loop(int _Value, int _Min, int _Max, int _Step)
        {
            int _Result = _Value + _Step;
            if (_Result > _Max)
            {
                return _Min;
            }
            if (_Result < _Min)
            {
                return _Max;
            }
            return _Result;
        }

        /// <summary>
        /// Adds _Step and keeps the result within _Min.._Max.
        /// </summary>
        public static int Variable_Increament_without_Loop(int _Value, int _Min, int _Max, int _Step)
        {
            return Math.Max(_Min, Math.Min(_Max, _Value + _Step));
        }
    }
}
