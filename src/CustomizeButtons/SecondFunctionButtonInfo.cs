namespace CustomizeButtons {
    /// <summary>
    /// What one second-function button shows and does; the instance sits in the button's Tag.
    /// </summary>
    class SecondFunctionButtonInfo {
        public enum Function { TextBox, ComboBox, Switch, Button }

        public enum Unit { Null, Frequency, Time, Amplitude, Gain, AntennaFactor, AntennaGain }

        public readonly string Description;
        public readonly Function ButtonFunction;
        public readonly Unit InputUnit;
        public readonly int ID;

        public SecondFunctionButtonInfo(string _Description, Function _ButtonFunction, Unit _InputUnit, int _ID) {
            Description = _Description;
            ButtonFunction = _ButtonFunction;
            InputUnit = _InputUnit;
            ID = _ID;
        }
    }

    /// <summary>
    /// Positions in AllButtons.KeyButtonsDescription.
    /// </summary>
    enum KeyButtonIndex { Zero, One, Two, Three, Four, Five, Six, Seven, Eight, Nine, Dot, Negative, Esc, Backspace, Up, Down, Left, Right }

    /// <summary>
    /// Positions in AllButtons.EnterButtonsDescription.
    /// </summary>
    enum EnterButtonIndex { Enter = 4 }

    enum ButtonIndex { FirstButtonInTheCollectionUsuallyIsUp }

    /// <summary>
    /// Positions in AllButtons.FunctionButtonsDescription.
    /// </summary>
    enum Buttons { LimitLine = 6, DeltaMarker1 = 13 }
}
