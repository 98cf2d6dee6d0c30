/*
 * Fills a pool of reusable Windows Forms buttons from an array of button descriptors and later
 * finds a shown button by its descriptor ID, which each button carries in its Tag.
 */
using Model = SpectrumAnalyzer.Model;

namespace CustomizeButtons {
    class SecondFunctionButtons {
        /// <summary>
        /// Returns the first visible button whose Tag descriptor has the given ID, or null if none
        /// matches. Every visible button must carry a SecondFunctionButtonInfo Tag, or the cast or
        /// ID read throws.
        /// </summary>
        public static System.Windows.Forms.Button Get_Second_Function_Button(System.Windows.Forms.Button[] _SecondFunctionButtons, int _ButtonID) {
            for (int i = _SecondFunctionButtons.GetLowerBound(0); i < _SecondFunctionButtons.Length; i++) {
                if (_SecondFunctionButtons[i].Visible) {
                    if (((SecondFunctionButtonInfo)_SecondFunctionButtons[i].Tag).ID == _ButtonID) {
                        return _SecondFunctionButtons[i];
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// All four arrays are parallel by index, and the info array's length sets how many buttons
        /// are filled. Buttons past that count keep their previous state. Setting Tag here is what
        /// lets Get_Second_Function_Button find them.
        /// </summary>
        public static void Return_Second_Function_Button_Text(System.Windows.Forms.Button[] _SecondFunctionButtons, 
                                                              SecondFunctionButtonInfo[] _SecondFunctionButtonsInfo, object[] _InputValue, bool[] _enable) {
            for (int i = _SecondFunctionButtonsInfo.GetLowerBound(0); i < _SecondFunctionButtonsInfo.Length; i++) {
                _SecondFunctionButtons[i].Tag = _SecondFunctionButtonsInfo[i];
                _SecondFunctionButtons[i].Text = AllButtons.Return_Button_Text(_SecondFunctionButtonsInfo[i].Description, _InputValue[i], Unit.UnitConversion.ReturnPerfertUnit(_SecondFunctionButtonsInfo[i].InputUnit, _InputValue[i]));
                _SecondFunctionButtons[i].Visible = true;
                _SecondFunctionButtons[i].Enabled = _enable[i];
            }
        }
    }
}
