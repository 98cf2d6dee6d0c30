/*
 * Handles keyboard editing of a numeric input text box. Up and Down step the digit left of the
 * caret, Left and Right add padding zeros, and KeyPress filters characters and toggles the sign.
 * The dot and minus characters come from CustomizeButtons.AllButtons.KeyButtonsDescription, so
 * every check uses that configured text rather than a literal. After each step,
 * Write_to_Input_TextBox clicks the enter button for lblInputUnit.Text.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Management;
using System.Numerics;

namespace DORMEVAN
{
  public partial class MainForm : Form
  {
    /// <summary>
    /// Steps the digit just left of the caret by _multiple times that digit's place value, then
    /// rewrites the text with the same layout and puts the caret back on the same place. Nothing
    /// changes when no digit is left of the caret: at position 0, right after a leading sign, or
    /// right after the dot.
    /// </summary>
    private void Write_to_Input_TextBox(TextBox _InputTextBox, bool _blnIncreasment, int _multiple)
    {
      if (_InputTextBox.Text == "")
      {
        _InputTextBox.Text = "0";
      }

      int intCursorLocation = _InputTextBox.SelectionStart;
      int intDotDigitSeperator = _InputTextBox.Text.IndexOf(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Dot]); //numbers behinds Dot
      int intNegativeSignSeperator = _InputTextBox.Text.IndexOf(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Negative]); //negative show on or not
      if (intCursorLocation != 0 && (intNegativeSignSeperator != 0 || intCursorLocation != 1) && intCursorLocation != intDotDigitSeperator + 1)
      {
        int intDigitBehindDotLength = 0;
        int intDifferenceBetweenPointAndDot = 0;
        if (intDotDigitSeperator != -1)
        {
          intDigitBehindDotLength = _InputTextBox.TextLength - intDotDigitSeperator - 1;
          // The caret's distance to the dot gives the power of ten. In "123.45" with the caret at
          // 1 (after '1'), 3 - 1 = 2 gives a step of 100.
          intDifferenceBetweenPointAndDot = intDotDigitSeperator - intCursorLocation;
        }
        else
        {
          intDigitBehindDotLength = 0;
          // Without a dot the distance is measured from the end, so "123" with the caret at 3
          // gives 0, a step of 1.
          intDifferenceBetweenPointAndDot = _InputTextBox.TextLength - intCursorLocation;
        }

        if (intDifferenceBetweenPointAndDot < 0)
        {
          // Right of the dot the first place is tenths, not ones. For the caret at 5 in "123.45"
          // (after '4'), 3 - 5 = -2 becomes -1, a step of 0.1.
          intDifferenceBetweenPointAndDot += 1;
        }

        //Digit Increasement.
        double dblMultipleForInDec;
        dblMultipleForInDec = Math.Pow(10, intDifferenceBetweenPointAndDot) * _multiple;

        double dblChangedValue;
        if (_blnIncreasment)
        {
          dblChangedValue = Convert.ToDouble(_InputTextBox.Text) + dblMultipleForInDec;
        }
        else
        {
          dblChangedValue = Convert.ToDouble(_InputTextBox.Text) - dblMultipleForInDec;
        }

        //Stablize the digit shown in textbox.
        int intLittleSigDigit = 0;
        int intBigSigDigit = 0;
        if (intDotDigitSeperator != -1)
        {
          intLittleSigDigit = 1;
        }
        if (intNegativeSignSeperator != -1)
        {
          intBigSigDigit = 1;
        }

        // Counts the integer digits by removing the fraction, the dot and the sign from the
        // length. "123.45" gives 6 - 2 - 1 - 0 = 3, so the pattern is "000.00".
        int intTotalSigDigit = _InputTextBox.TextLength - intDigitBehindDotLength - intLittleSigDigit - intBigSigDigit;
        string strPattern = string.Empty;
        for (int i = 0; i < intTotalSigDigit; i++)
        {
          strPattern += "0";
        }
        strPattern += ".";

        for (int i = 0; i < intDigitBehindDotLength; i++)
        {
          strPattern += "0";
        }

        // The zero placeholders keep leading zeros and the fraction width. They are only minimums,
        // so a carry such as 999 + 1 still widens the text.
        _InputTextBox.Text = dblChangedValue.ToString(strPattern);

        //Re-Position The Cursor.
        intDotDigitSeperator = _InputTextBox.Text.IndexOf(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Dot]);
        if (intDotDigitSeperator == -1)
        {
          // With no dot, the end of the text stands in for the dot position, matching how the
          // distance was measured.
          intDotDigitSeperator = _InputTextBox.TextLength;
        }

        // Puts the caret at the same distance from the new dot, and the step below undoes the
        // earlier +1. For "123.55", 3 - (-1) = 4, plus 1 gives 5, back after the same digit.
        intCursorLocation = intDotDigitSeperator - intDifferenceBetweenPointAndDot;
        if (intDifferenceBetweenPointAndDot < 0)
        {
          intCursorLocation += 1;
        }

        if (intCursorLocation < 0) //Because the minus symbol is chosen.
        {
          intCursorLocation = 0;
        }
        _InputTextBox.SelectionStart = intCursorLocation;

        #region Set Output Value According To Input Value
        // Clicks the button that Get_Enter_Button returns for the current unit, so each step is
        // submitted at once without pressing Enter.
        Button btnInput = Get_Enter_Button(lblInputUnit.Text);
        btnInput.PerformClick();
        #endregion
      }
    }

    private void txtInput_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyValue == Convert.ToInt32(Keys.Up) || e.KeyValue == Convert.ToInt32(Keys.Down))
      {
        // Marking the key handled stops the text box from moving the caret, so repeated presses
        // keep stepping the same digit.
        e.Handled = true;
        bool blnIncrecment = false;
        if (e.KeyValue == Convert.ToInt32(Keys.Up))
        {
          blnIncrecment = true;
        }
        Write_to_Input_TextBox((TextBox)sender, blnIncrecment, 1);
      }
      else if (e.KeyValue == Convert.ToInt32(Keys.Left))
      {
        // Left on the leftmost digit (caret 1, or 2 after a sign) adds a leading zero and keeps
        // the caret in place. The new zero is then the digit left of the caret, one place higher:
        // "12" with the caret at 1 becomes "012".
        if (((TextBox)sender).Text.IndexOf(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Negative]) < 0 && ((TextBox)sender).SelectionStart == 1)
        {
          e.Handled = true;
          ((TextBox)sender).Text = "0" + ((TextBox)sender).Text;
          ((TextBox)sender).SelectionStart = 1;
        }
        else if (((TextBox)sender).Text.IndexOf(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Negative]) >= 0 && ((TextBox)sender).SelectionStart == 2)
        {
          e.Handled = true;
          ((TextBox)sender).Text = ((TextBox)sender).Text.Substring(0, 1) + "0" + ((TextBox)sender).Text.Substring(1);
          ((TextBox)sender).SelectionStart = 2;
        }
      }
      else if (e.KeyValue == Convert.ToInt32(Keys.Right))
      {
        // Right at the end appends a zero, which makes room for a new lower digit. An integer gets
        // the dot first, so "12" becomes "12.0" and keeps its value.
        if (((TextBox)sender).SelectionStart == ((TextBox)sender).Text.Length)
        {
          e.Handled = true;
          if (((TextBox)sender).Text.IndexOf(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Dot]) < 0)
          {
            ((TextBox)sender).Text = ((TextBox)sender).Text + CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Dot];
          }
          ((TextBox)sender).Text = ((TextBox)sender).Text + "0";
          ((TextBox)sender).SelectionStart = ((TextBox)sender).Text.Length;
        }
      }
    }

    private void txtInput_KeyPress(object sender, KeyPressEventArgs e)
    {
      // The Keys values for D0 to D9, Back, Enter and Escape equal the character codes for '0' to
      // '9', backspace, carriage return and escape, so they compare directly with KeyChar. Any
      // other character is dropped unless it is the first ASCII byte of the dot or minus text.
      if ((e.KeyChar < Convert.ToInt32(Keys.D0) || e.KeyChar > Convert.ToInt32(Keys.D9)) &&
          e.KeyChar != Convert.ToInt32(Keys.Back) &&
          e.KeyChar != Convert.ToInt32(Keys.Enter) &&
          e.KeyChar != Convert.ToInt32(Keys.Escape) &&
          e.KeyChar != Encoding.ASCII.GetBytes(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Dot])[0] &&
          e.KeyChar != Encoding.ASCII.GetBytes(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Negative])[0])
      {
        e.Handled = true;
      }

      //Handle The Negative Sign.
      if (e.KeyChar == Encoding.ASCII.GetBytes(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Negative])[0])
      {
        // The sign character is never typed; it only toggles a sign at the front. Removing it
        // moves the caret back one (clamped at 0), and adding it moves the caret forward one, so
        // the caret stays on the same digit.
        e.Handled = true;
        int intCursorLocation = ((TextBox)sender).SelectionStart;
        //Remove The Sign.
        if (((TextBox)sender).Text.IndexOf(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Negative]) >= 0)
        {
          ((TextBox)sender).Text = ((TextBox)sender).Text.Substring(1);
          ((TextBox)sender).SelectionStart = intCursorLocation - 1 < 0 ? 0 : intCursorLocation - 1;
        }
        //Add The Sign.
        else if (((TextBox)sender).Text.IndexOf(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Negative]) < 0)
        {
          ((TextBox)sender).Text = CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Negative] + ((TextBox)sender).Text;
          ((TextBox)sender).SelectionStart = intCursorLocation + 1;
        }
      }

      //Prevent The use of Duplicate Dot.
      if (e.KeyChar == Encoding.ASCII.GetBytes(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Dot])[0] &&
          ((TextBox)sender).Text.IndexOf(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Dot]) >= 0)
      {
        // Blocks a second dot.
        e.Handled = true;
      }

      // A digit or dot typed at position 0 while a sign is present would go in front of the sign,
      // so it is blocked.
      if ((e.KeyChar == Encoding.ASCII.GetBytes(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Dot])[0] ||
           (e.KeyChar >= Convert.ToInt32(Keys.D0) && e.KeyChar <= Convert.ToInt32(Keys.D9))) &&
          ((TextBox)sender).SelectionStart == 0 &&
          ((TextBox)sender).Text.IndexOf(CustomizeButtons.AllButtons.KeyButtonsDescription[(int)CustomizeButtons.KeyButtonIndex.Negative]) != -1)
      {
        e.Handled = true;
      }

      // Escape and Enter are not marked handled here; Escape hides the input controls.
      if (e.KeyChar == Convert.ToInt32(Keys.Escape))
      {
        Set_Input_Controls_Invisible();
      }
      //When enter are pressed, then set the text.
      if (e.KeyChar == Convert.ToInt32(Keys.Enter))
      {
        // Enter clicks the Enter entry of btnEnter.
        btnEnter[(int)CustomizeButtons.EnterButtonIndex.Enter].PerformClick();
      }
    }

    /// <summary>
    /// Searches btnEnter in order for the first button whose Text matches exactly. Duplicates
    /// return the lowest index, and no match returns -1.
    /// </summary>
    private int Return_Enter_Button_Index(string _ButtonText)
    {
      for (int i = btnEnter.GetLowerBound(0); i < btnEnter.Length; i++)
      {
        if (btnEnter[i].Text == _ButtonText)
        {
          return i;
        }
      }
      return -1;
    }
  }
}
