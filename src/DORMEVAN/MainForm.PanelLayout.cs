/*
 * Sizes and positions the form's panels, and the buttons and labels inside them, using pixel
 * arithmetic on the client rectangle, on spacings passed in by the caller and on measured text and
 * border sizes. The Locate methods read bounds that other Locate methods have already set, so call
 * order matters. The key buttons panel needs the function buttons panel and both device status
 * panels placed first. The knob needs the key buttons. The main display needs the system and
 * function panels. The second-function, corner and bottom panels all hang off the auxiliary panel.
 * The Return helpers measure text and borders, and the two counting helpers hand back their
 * results through ref parameters.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DORMEVAN;

namespace DORMEVAN
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Lays out four device groups as two identical blocks, each of two columns and three rows.
        /// A description label sits left of a device name, a serial combo or a status label, and
        /// row height comes from the combo's preferred height. The description arrays are indexed
        /// up to 11 and the device arrays up to 3.
        /// </summary>
        private void Locate_Device_Status_Panel(Size _DescriptionLabelMinSize, Size _ContentLabelMinSize, int _HSpace, int _VSpace)
        {
            for (int iIndex = cboDeviceSerialNumber.GetLowerBound(0); iIndex < cboDeviceSerialNumber.Length; iIndex++)
            {
                // Only the width matters here; the height is given as 0 and comes back through
                // PreferredHeight below, which sets the height of every row.
                cboDeviceSerialNumber[iIndex].Size = new Size(_ContentLabelMinSize.Width, 0);
            }

            for (int iIndex = lblDeviceName.GetLowerBound(0); iIndex < lblDeviceName.Length; iIndex++)
            {
                // Name and status labels copy the combo size with the same index, so lblDeviceName
                // and lblDeviceStatus must not be longer than cboDeviceSerialNumber, or this
                // indexing throws.
                lblDeviceName[iIndex].Size = cboDeviceSerialNumber[iIndex].Size;
            }

            for (int iIndex = lblDeviceStatus.GetLowerBound(0); iIndex < lblDeviceStatus.Length; iIndex++)
            {
                lblDeviceStatus[iIndex].Size = cboDeviceSerialNumber[iIndex].Size;
            }

            // Description labels take the combo's preferred height, so every description row lines
            // up with the combo row beside it.
            int iHeight = cboDeviceSerialNumber[0].PreferredHeight;
            for (int iIndex = lblDeviceStatusDescription.GetLowerBound(0); iIndex < lblDeviceStatusDescription.Length; iIndex++)
            {
                lblDeviceStatusDescription[iIndex].Size = new Size(_DescriptionLabelMinSize.Width, iHeight);
            }

            lblDeviceStatusDescription[0].Location = new Point(_HSpace, _VSpace);
            // Each row starts _VSpace below the previous row's bottom edge; with _VSpace 4 and a
            // row height of 21 the rows sit at Y 4, 29 and 54.
            lblDeviceStatusDescription[1].Location = new Point(lblDeviceStatusDescription[0].Location.X, _VSpace + lblDeviceStatusDescription[0].Location.Y + lblDeviceStatusDescription[0].Height);
            lblDeviceStatusDescription[2].Location = new Point(lblDeviceStatusDescription[1].Location.X, _VSpace + lblDeviceStatusDescription[1].Location.Y + lblDeviceStatusDescription[1].Height);

            // Device controls start _HSpace right of the right edge of their row's description
            // label, so the first content column lines up for all three rows.
            lblDeviceName[0].Location = new Point(lblDeviceStatusDescription[0].Location.X + lblDeviceStatusDescription[0].Width + _HSpace, lblDeviceStatusDescription[0].Location.Y);
            cboDeviceSerialNumber[0].Location = new Point(lblDeviceStatusDescription[1].Location.X + lblDeviceStatusDescription[1].Width + _HSpace, lblDeviceStatusDescription[1].Location.Y);
            lblDeviceStatus[0].Location = new Point(lblDeviceStatusDescription[2].Location.X + lblDeviceStatusDescription[2].Width + _HSpace, lblDeviceStatusDescription[2].Location.Y);

            // The second description column starts _HSpace past lblDeviceName[0]'s right edge;
            // name, combo and status share one width, so this clears all three.
            lblDeviceStatusDescription[3].Location = new Point(_HSpace + lblDeviceName[0].Location.X + lblDeviceName[0].Width, lblDeviceStatusDescription[0].Location.Y);
            lblDeviceStatusDescription[4].Location = new Point(lblDeviceStatusDescription[3].Location.X, _VSpace + lblDeviceStatusDescription[3].Location.Y + lblDeviceStatusDescription[3].Height);
            lblDeviceStatusDescription[5].Location = new Point(lblDeviceStatusDescription[4].Location.X, _VSpace + lblDeviceStatusDescription[4].Location.Y + lblDeviceStatusDescription[4].Height);


            lblDeviceName[1].Location = new Point(lblDeviceStatusDescription[3].Location.X + lblDeviceStatusDescription[3].Width + _HSpace, lblDeviceStatusDescription[3].Location.Y);
            cboDeviceSerialNumber[1].Location = new Point(lblDeviceStatusDescription[4].Location.X + lblDeviceStatusDescription[4].Width + _HSpace, lblDeviceStatusDescription[4].Location.Y);
            lblDeviceStatus[1].Location = new Point(lblDeviceStatusDescription[5].Location.X + lblDeviceStatusDescription[5].Width + _HSpace, lblDeviceStatusDescription[5].Location.Y);

            // Coordinates restart at (_HSpace, _VSpace), so descriptions 6 to 11 and devices 2 and
            // 3 repeat the first block exactly; the two blocks overlap unless their controls sit
            // in different containers.
            lblDeviceStatusDescription[6].Location = new Point(_HSpace, _VSpace);
            lblDeviceStatusDescription[7].Location = new Point(lblDeviceStatusDescription[6].Location.X, _VSpace + lblDeviceStatusDescription[6].Location.Y + lblDeviceStatusDescription[6].Height);
            lblDeviceStatusDescription[8].Location = new Point(lblDeviceStatusDescription[7].Location.X, _VSpace + lblDeviceStatusDescription[7].Location.Y + lblDeviceStatusDescription[7].Height);

            lblDeviceName[2].Location = new Point(lblDeviceStatusDescription[6].Location.X + lblDeviceStatusDescription[6].Width + _HSpace, lblDeviceStatusDescription[6].Location.Y);
            cboDeviceSerialNumber[2].Location = new Point(lblDeviceStatusDescription[7].Location.X + lblDeviceStatusDescription[7].Width + _HSpace, lblDeviceStatusDescription[7].Location.Y);
            lblDeviceStatus[2].Location = new Point(lblDeviceStatusDescription[8].Location.X + lblDeviceStatusDescription[8].Width + _HSpace, lblDeviceStatusDescription[8].Location.Y);

            lblDeviceStatusDescription[9].Location = new Point(_HSpace + lblDeviceName[2].Location.X + lblDeviceName[2].Width, lblDeviceStatusDescription[6].Location.Y);
            lblDeviceStatusDescription[10].Location = new Point(lblDeviceStatusDescription[9].Location.X, _VSpace + lblDeviceStatusDescription[9].Location.Y + lblDeviceStatusDescription[9].Height);
            lblDeviceStatusDescription[11].Location = new Point(lblDeviceStatusDescription[10].Location.X, _VSpace + lblDeviceStatusDescription[10].Location.Y + lblDeviceStatusDescription[10].Height);


            lblDeviceName[3].Location = new Point(lblDeviceStatusDescription[9].Location.X + lblDeviceStatusDescription[9].Width + _HSpace, lblDeviceStatusDescription[9].Location.Y);
            cboDeviceSerialNumber[3].Location = new Point(lblDeviceStatusDescription[10].Location.X + lblDeviceStatusDescription[10].Width + _HSpace, lblDeviceStatusDescription[10].Location.Y);
            lblDeviceStatus[3].Location = new Point(lblDeviceStatusDescription[11].Location.X + lblDeviceStatusDescription[11].Width + _HSpace, lblDeviceStatusDescription[11].Location.Y);

            for (int iIndex = pnlDeviceStatus.GetLowerBound(0); iIndex < pnlDeviceStatus.GetLength(0); iIndex++)
            {
                // Width is two description-plus-content pairs and five _HSpace gaps (left margin,
                // three inner gaps, right margin); height is three rows and four _VSpace gaps.
                // With description 80, content 120, _HSpace 5, _VSpace 4 and row 21, this gives
                // 425 by 79.
                pnlDeviceStatus[iIndex].Size = new Size((_DescriptionLabelMinSize.Width + _ContentLabelMinSize.Width) * 2 + _HSpace * 5, _VSpace * 4 + iHeight * 3);
            }

            // Panel 1 sits in the client's bottom-right corner, and panel 0 is stacked directly
            // above it with the same X.
            pnlDeviceStatus[1].Location = new Point(this.ClientRectangle.Width - pnlDeviceStatus[1].Width, this.ClientRectangle.Height - pnlDeviceStatus[1].Height);
            pnlDeviceStatus[0].Location = new Point(pnlDeviceStatus[1].Location.X, this.ClientRectangle.Height - pnlDeviceStatus[1].Height - pnlDeviceStatus[0].Height);
        }

        /// <summary>
        /// Puts btnFunction 0 to 19 in a grid of four columns and five rows, then sizes the panel
        /// around it and pins the panel to the client's top-right corner.
        /// </summary>
        private void Locate_Function_Buttons_Panel(int _PanelWidth, int _RefHSpace, int _VSpace, double _AspectRatio)
        {
           

            for (int iIndex = btnFunction.GetLowerBound(0); iIndex < btnFunction.Length; iIndex++)
            {
                // The integer division by 4 happens before the multiply by the double ratio. With
                // _PanelWidth 410, _RefHSpace 5 and ratio 0.6, buttons are 100 wide and 60 high.
                btnFunction[iIndex].Size = new Size((_PanelWidth - _RefHSpace * 2) / 4, (int)((_PanelWidth - _RefHSpace * 2) / 4 * _AspectRatio));
            }

            

            // Centres the four columns and takes up the pixels lost to integer division; with
            // _PanelWidth 411 the buttons are still 100 wide and the left space is (411 - 400) / 2
            // = 5.
            int iLeftSpace = (_PanelWidth - btnFunction[0].Width * 4) / 2;

            btnFunction[0].Location = new Point(iLeftSpace, _VSpace);
            // Buttons in a row touch with no gap between them; only the rows are separated, by
            // _VSpace.
            btnFunction[1].Location = new Point(btnFunction[0].Location.X + btnFunction[0].Width, btnFunction[0].Location.Y);
            btnFunction[2].Location = new Point(btnFunction[1].Location.X + btnFunction[1].Width, btnFunction[1].Location.Y);
            btnFunction[3].Location = new Point(btnFunction[2].Location.X + btnFunction[2].Width, btnFunction[2].Location.Y);
            // Each new row copies the column X values of row 0 and drops _VSpace below the row
            // above it.
            btnFunction[4].Location = new Point(btnFunction[0].Location.X, _VSpace + btnFunction[0].Location.Y + btnFunction[0].Height);
            btnFunction[5].Location = new Point(btnFunction[1].Location.X, btnFunction[4].Location.Y);
            btnFunction[6].Location = new Point(btnFunction[2].Location.X, btnFunction[5].Location.Y);
            btnFunction[7].Location = new Point(btnFunction[3].Location.X, btnFunction[6].Location.Y);
            btnFunction[8].Location = new Point(btnFunction[0].Location.X, _VSpace + btnFunction[4].Location.Y + btnFunction[4].Height);
            btnFunction[9].Location = new Point(btnFunction[1].Location.X, btnFunction[8].Location.Y);
            btnFunction[10].Location = new Point(btnFunction[2].Location.X, btnFunction[9].Location.Y);
            btnFunction[11].Location = new Point(btnFunction[3].Location.X, btnFunction[10].Location.Y);
            btnFunction[12].Location = new Point(btnFunction[0].Location.X, _VSpace + btnFunction[8].Location.Y + btnFunction[8].Height);
            btnFunction[13].Location = new Point(btnFunction[1].Location.X, btnFunction[12].Location.Y);
            btnFunction[14].Location = new Point(btnFunction[2].Location.X, btnFunction[13].Location.Y);
            btnFunction[15].Location = new Point(btnFunction[3].Location.X, btnFunction[14].Location.Y);
            btnFunction[16].Location = new Point(btnFunction[0].Location.X, _VSpace + btnFunction[12].Location.Y + btnFunction[12].Height);
            btnFunction[17].Location = new Point(btnFunction[1].Location.X, btnFunction[16].Location.Y);
            btnFunction[18].Location = new Point(btnFunction[2].Location.X, btnFunction[17].Location.Y);
            btnFunction[19].Location = new Point(btnFunction[3].Location.X, btnFunction[18].Location.Y);

            // The height covers five button rows plus six _VSpace gaps, one above each row and one
            // below the last.
            pnlFunctionButtons.Size = new Size(_PanelWidth, btnFunction[0].Height * 5 + _VSpace * 6);
            pnlFunctionButtons.Location = new Point(this.ClientRectangle.Width - pnlFunctionButtons.Width, 0);
        }

        /// <summary>
        /// Gives every system button the same size, stacks the children of pnlSystemButtons[0]
        /// downward from the top and the children of pnlSystemButtons[1] upward from the bottom,
        /// and splits the client height between the two panels.
        /// </summary>
        private void Locate_System_Buttons_Panel(Size _ButtonSize, int _HSpace, int _VSpace)
        {                 
            for (int iIndex = btnSystem.GetLowerBound(0); iIndex < btnSystem.Length; iIndex++)
            {
                btnSystem[iIndex].Size = _ButtonSize;
            }

            int iNextButtonY = 0;
            Button btnTemp;

            // Each child of the panel must be a Button, or the cast throws InvalidCastException.
            // Buttons follow the order of the Controls collection, each _VSpace below the previous
            // bottom.
            foreach (Control Temp in pnlSystemButtons[0].Controls)
            {
                btnTemp = (Button)Temp;
                btnTemp.Location = new Point(_HSpace, _VSpace + iNextButtonY);
                iNextButtonY = btnTemp.Top + btnTemp.Height;
            }

            pnlSystemButtons[0].Location = new Point(0, 0);
            // Panel 0 leaves room below it for two buttons and three _VSpace gaps. With client
            // height 600, button height 40 and _VSpace 5, panel 0 is 505 high and panel 1 gets the
            // remaining 95.
            pnlSystemButtons[0].Size = new Size(_HSpace * 2 + _ButtonSize.Width, this.ClientRectangle.Height - _VSpace * 3 - _ButtonSize.Height * 2);
           

            pnlSystemButtons[1].Location = new Point(pnlSystemButtons[0].Left, pnlSystemButtons[0].Top + pnlSystemButtons[0].Height);
            // The height is whatever panel 0 leaves of the client height, so the two panels
            // together always fill it exactly.
            pnlSystemButtons[1].Size = new Size(pnlSystemButtons[0].Width, this.ClientRectangle.Height - pnlSystemButtons[0].Height - pnlSystemButtons[0].Top);

            // Stacking starts at the bottom edge of panel 1 and runs upward.
            iNextButtonY = pnlSystemButtons[1].Height;

            foreach (Control Temp in pnlSystemButtons[1].Controls)
            {
                btnTemp = (Button)Temp;
                // Each button ends _VSpace above the previous one's top, so the first child in
                // Controls order is the lowest.
                btnTemp.Location = new Point(_HSpace, iNextButtonY - _VSpace - btnTemp.Height);
                iNextButtonY = btnTemp.Top;
            }
        }

        /// <summary>
        /// Fills the column under the function buttons with the key buttons panel, sized to the
        /// height the function panel and both device status panels leave free. It then places
        /// square keys in five rows, with a few wider keys.
        /// </summary>
        private void Locate_Key_Buttons_Panel(int _PanelWidth, int _KeyButtonHSpace, int _KeyButtonVSpace, int _KeyButtonLeftSpace)
        {
            // Reads the sizes set by Locate_Function_Buttons_Panel and Locate_Device_Status_Panel,
            // so both must already have run.
            pnlKeyButtons.Size = new Size(_PanelWidth, this.ClientRectangle.Height - pnlFunctionButtons.Height - pnlDeviceStatus[0].Height - pnlDeviceStatus[1].Height);
            pnlKeyButtons.Location = new Point(pnlFunctionButtons.Left, pnlFunctionButtons.Top + pnlFunctionButtons.Height);

            // Square key size. With width 410, left space 10 and HSpace 4, this is (410 - 70 - 20)
            // / 7 = 45.
            int iSizeTemp = (pnlKeyButtons.Width - _KeyButtonLeftSpace * 7 - _KeyButtonHSpace * 5) / 7;
            Size BasicButtonSize = new Size(iSizeTemp, iSizeTemp);

            for (int iIndex = btnKey.GetLowerBound(0); iIndex <= btnKey.GetUpperBound(0); iIndex++)
            {
                btnKey[iIndex].Size = BasicButtonSize;
            }

            for (int iIndex = btnEnter.GetLowerBound(0); iIndex <= btnEnter.GetUpperBound(0) - 1; iIndex++)
            {
                btnEnter[iIndex].Size = BasicButtonSize;
            }

            // Three wide buttons span the width of four square keys and one gap; with a 45-pixel
            // key and a gap of 4, this is (180 + 4) / 3 = 61.
            int iSizeTemp1 = (BasicButtonSize.Width * 4 + _KeyButtonHSpace) / 3;

            // Widens the keys at the fifth- and fourth-from-last indices. With btnKey ending at
            // index 17, the highest index placed below, these are keys 12 and 13, both in the
            // bottom row.
            for (int iIndex = btnKey.GetUpperBound(0) - 5; iIndex <= btnKey.GetUpperBound(0) - 4; iIndex++)
            {
                btnKey[iIndex].Size = new Size(iSizeTemp1, BasicButtonSize.Height);
            }

            btnEnter[btnEnter.GetUpperBound(0)].Size = new Size(iSizeTemp1, BasicButtonSize.Height);

            // Centres the five rows vertically; this value is also enter[0]'s top, which
            // Locate_Knob reads.
            int iTopSpace = (pnlKeyButtons.Height - BasicButtonSize.Height * 5 - _KeyButtonVSpace * 4) / 2;

            // Rows 1 to 4 hold keys 7 8 9, 4 5 6, 1 2 3 and 0 10 11 in three columns, with Enter 0
            // to 3 forming a fourth column.
            btnKey[7].Location = new Point(_KeyButtonLeftSpace, iTopSpace);
            btnKey[8].Location = new Point(_KeyButtonHSpace + btnKey[7].Location.X + btnKey[7].Size.Width, btnKey[7].Location.Y);
            btnKey[9].Location = new Point(_KeyButtonHSpace + btnKey[8].Location.X + btnKey[8].Size.Width, btnKey[7].Location.Y);
            btnEnter[0].Location = new Point(_KeyButtonHSpace + btnKey[9].Location.X + btnKey[9].Size.Width, btnKey[7].Location.Y);

            btnKey[4].Location = new Point(btnKey[7].Location.X, _KeyButtonVSpace + btnKey[7].Location.Y + btnKey[7].Size.Height);
            btnKey[5].Location = new Point(btnKey[8].Location.X, _KeyButtonVSpace + btnKey[8].Location.Y + btnKey[8].Size.Height);
            btnKey[6].Location = new Point(btnKey[9].Location.X, _KeyButtonVSpace + btnKey[9].Location.Y + btnKey[9].Size.Height);
            btnEnter[1].Location = new Point(btnEnter[0].Location.X, _KeyButtonVSpace + btnEnter[0].Location.Y + btnEnter[0].Size.Height);

            btnKey[1].Location = new Point(btnKey[7].Location.X, _KeyButtonVSpace + btnKey[4].Location.Y + btnKey[4].Size.Height);
            btnKey[2].Location = new Point(btnKey[8].Location.X, _KeyButtonVSpace + btnKey[5].Location.Y + btnKey[5].Size.Height);
            btnKey[3].Location = new Point(btnKey[9].Location.X, _KeyButtonVSpace + btnKey[6].Location.Y + btnKey[6].Size.Height);
            btnEnter[2].Location = new Point(btnEnter[1].Location.X, _KeyButtonVSpace + btnEnter[1].Location.Y + btnEnter[1].Size.Height);

            btnKey[0].Location = new Point(btnKey[7].Location.X, _KeyButtonVSpace + btnKey[1].Location.Y + btnKey[1].Size.Height);
            btnKey[10].Location = new Point(btnKey[8].Location.X, _KeyButtonVSpace + btnKey[2].Location.Y + btnKey[2].Size.Height);
            btnKey[11].Location = new Point(btnKey[9].Location.X, _KeyButtonVSpace + btnKey[3].Location.Y + btnKey[3].Size.Height);
            btnEnter[3].Location = new Point(btnEnter[2].Location.X, _KeyButtonVSpace + btnEnter[2].Location.Y + btnEnter[2].Size.Height);

            btnKey[12].Location = new Point(btnKey[0].Location.X, _KeyButtonVSpace + btnKey[0].Location.Y + btnKey[0].Size.Height);
            // Enter[4] is aligned to the right edge of Enter[3], so in the fifth row key 12 sits
            // at the left and Enter[4] at the right.
            btnEnter[4].Location = new Point(btnEnter[3].Location.X + btnEnter[3].Size.Width - btnEnter[4].Size.Width, btnKey[12].Location.Y);

            // Key 13 is centred in the gap between key 12's right edge and Enter[4]'s left edge.
            btnKey[13].Location = new Point((btnEnter[4].Location.X - btnKey[12].Location.X - btnKey[12].Size.Width - btnKey[13].Size.Width) / 2 + btnKey[12].Location.X + btnKey[12].Size.Width, btnKey[12].Location.Y);
            // Key 15 is centred in the space between Enter[4]'s right edge and the panel's right
            // edge, and key 14 takes the same X one row up.
            btnKey[15].Location = new Point((_PanelWidth - btnEnter[4].Location.X - btnEnter[4].Size.Width - btnKey[15].Size.Width) / 2 + btnEnter[4].Location.X + btnEnter[4].Size.Width, btnEnter[4].Location.Y);
            btnKey[14].Location = new Point(btnKey[15].Location.X, btnEnter[3].Location.Y);

            // Keys 16 and 17 flank key 15 with one _KeyButtonHSpace gap on each side. Key 17's X
            // adds its own width, so that gap matches only when keys 15 and 17 are the same width.
            btnKey[16].Location = new Point(btnKey[15].Location.X - btnKey[16].Size.Width - _KeyButtonHSpace, btnKey[15].Location.Y);
            btnKey[17].Location = new Point(btnKey[15].Location.X + btnKey[17].Size.Width + _KeyButtonHSpace, btnKey[15].Location.Y);
        }

        /// <summary>
        /// Sizes a square knob to fit above key 14 and right of Enter[0], using Enter[0]'s top as
        /// the margin. It centres the knob on key 14's X and on the band above it, so it must run
        /// after Locate_Key_Buttons_Panel.
        /// </summary>
        private void Locate_Knob()
        {
            // Subtracts the margin twice, once above the knob and once below it.
            int iUpDistance = btnKey[14].Top - btnEnter[0].Top * 2;
            int iLeftDistance = pnlKeyButtons.Width - btnEnter[0].Width - btnEnter[0].Left - btnEnter[0].Top * 2;
            // The smaller of the two spaces wins, so the knob stays square and fits both ways.
            int iSize = Math.Min(iUpDistance, iLeftDistance);

            int iX = btnKey[14].Left + btnKey[14].Width / 2 - iSize / 2;
            int iY = (btnKey[14].Top - iSize) / 2;

            knbControl.Size = new Size(iSize, iSize);
            knbControl.Location = new Point(iX, iY);

        }


        /// <summary>
        /// Fills the width between the system button column on the left and the function button
        /// column on the right, at full client height.
        /// </summary>
        private void Locate_Main_Display_Panel()
        {
            pnlMainDisplay.Size = new Size(this.ClientRectangle.Width - pnlFunctionButtons.Width - pnlSystemButtons[0].Width, this.ClientRectangle.Height);
            pnlMainDisplay.Location = new Point(pnlSystemButtons[0].Left + pnlSystemButtons[0].Width, 0);
        }

        /// <summary>
        /// Works out how many auxiliary buttons of the nominal _ButtonSize fit across the panel. It
        /// reserves one extra button width and two scroll buttons, then writes back that count and
        /// a new size whose width stretches to fill the row exactly.
        /// </summary>
        private void Return_AuxiliaryFuctionButtons_Size_And_Number(int _PanelWidth, int _ExHSpace, int _InHSpace, double _HorizontalScrollButtonRatio, double _ButtonAspectRatio, ref Size _ButtonSize, ref int _ButtonNumber)
        {
            Size BorderSize = Return_Border_Size(pnlCenterDisplay.BorderStyle);
            // With width 800, _ExHSpace 5, _InHSpace 2, a border of 2, width 60 and ratio 0.5, the
            // usable width is 782. After reserving 60 + 60, 662 / 60 truncates to 11 buttons.
            _ButtonNumber = (int)((_PanelWidth - _ExHSpace * 2 - _InHSpace * 2 - BorderSize.Width * 2 - _ButtonSize.Width - _ButtonSize.Width * _HorizontalScrollButtonRatio * 2) / _ButtonSize.Width);//determine the number of auxiliary function button

            // Convert.ToInt32 rounds to the nearest integer here, unlike the truncating cast
            // above; the example gives 782 / 13 = 60.15, so the width becomes 60.
            int iRecalculateWidth = Convert.ToInt32((_PanelWidth - _ExHSpace * 2 - _InHSpace * 2 - BorderSize.Width * 2) / (_ButtonNumber + _HorizontalScrollButtonRatio * 2 + 1));
            _ButtonSize = new Size(iRecalculateWidth, (int)(iRecalculateWidth * _ButtonAspectRatio));
        }

        private void Return_SecondFunctionButtons_Number(int _PanelHeight, int _ExVSpace, int _InVSpace, double _VerticalScrollButtonRatio, double _SummaryPanelHeightRatio, Size _ButtonSize, ref int _ButtonNumber)
        {
            Size BorderSize = Return_Border_Size(pnlCenterDisplay.BorderStyle);
            // Only one _ExVSpace is subtracted, plus the summary share of the height, one button
            // and two scroll buttons. With 600, 5, 2, border 2, ratio 0.2, height 36 and scroll
            // ratio 0.5, this is 395 / 36, which truncates to 10.
            _ButtonNumber = (int)((_PanelHeight - _ExVSpace - _InVSpace * 2 - BorderSize.Height * 2 - _PanelHeight * _SummaryPanelHeightRatio - _ButtonSize.Height - _ButtonSize.Height * _VerticalScrollButtonRatio * 2) / _ButtonSize.Height);//determine the number of second function button
        }

        /// <summary>
        /// Measures each signal description text with the first label's border style and returns
        /// the whole size of the widest one; an empty text array gives (0, 0).
        /// </summary>
        private Size Return_Signal_Description_Label_MinSize(Font _Font)
        {
            Size TempMinSize = new Size();
            for (int iIndex = Constant.SignalDescriptionText.GetLowerBound(0); iIndex < Constant.SignalDescriptionText.Length; iIndex++)
            {
                Size tempSize = Return_Lable_minSize(lblSignalDescription[0].BorderStyle, _Font, Constant.SignalDescriptionText[iIndex]);
                if (tempSize.Width > TempMinSize.Width)
                {
                    TempMinSize = tempSize;
                }
            }
            return TempMinSize;
        }

        /// <summary>
        /// Same widest-text search, over the content test strings with the first content label's
        /// border style.
        /// </summary>
        private Size Return_Signal_Content_Label_MinSize(Font _Font)
        {
            Size TempMinSize = new Size();
            for (int iIndex = Constant.SignalContentTestText.GetLowerBound(0); iIndex < Constant.SignalContentTestText.Length; iIndex++)
            {
                Size tempSize = Return_Lable_minSize(lblSignalContent[0].BorderStyle, _Font, Constant.SignalContentTestText[iIndex]);
                if (tempSize.Width > TempMinSize.Width)
                {
                    TempMinSize = tempSize;
                }
            }
            return TempMinSize;
        }

        /// <summary>
        /// Same widest-text search, over the product description strings using lblSummary's border.
        /// </summary>
        private Size Return_Summary_Label_MinSize(Font _Font)
        {
            Size TempMinSize = new Size();

            for (int iIndex = SpectrumAnalyzer.Model.ProductDescription.GetLowerBound(0); iIndex < SpectrumAnalyzer.Model.ProductDescription.Length; iIndex++)
            {
                Size tempSize = Return_Lable_minSize(lblSummary.BorderStyle, _Font, SpectrumAnalyzer.Model.ProductDescription[iIndex]);
                if (tempSize.Width > TempMinSize.Width)
                {
                    TempMinSize = tempSize;
                }
            }
            return TempMinSize;
        }

        /// <summary>
        /// Maps a border style to the system border thickness; any style other than FixedSingle or
        /// Fixed3D counts as no border.
        /// </summary>
        private Size Return_Border_Size(BorderStyle ControlsBorderStyle)
        {
            if (ControlsBorderStyle == BorderStyle.FixedSingle)
            {
                return SystemInformation.BorderSize;
            }
            else if (ControlsBorderStyle == BorderStyle.Fixed3D)
            {
                return SystemInformation.Border3DSize;
            }
            else
            {
                Size BorderSize = new Size(0, 0);
                return BorderSize;
            }
        }

        

        /// <summary>
        /// Lays out a horizontal strip made of scroll button 0, the auxiliary buttons end to end,
        /// and scroll button 1 after the first _ButtonNumber of them. The panel is sized to end at
        /// scroll button 1.
        /// </summary>
        private void Locate_AuxiliaryFuctionButtons_Panel(Size _ButtonSize, double _HorizontalScrollButtonRatio, int _ButtonNumber, int _HSpace, int _VSpace)
        {
            for (int iIndex = btnAuxiliaryFuction.GetLowerBound(0); iIndex < btnAuxiliaryFuction.Length; iIndex++)
            {
                btnAuxiliaryFuction[iIndex].Size = _ButtonSize;
            }

            for (int iIndex = btnHorizontalScroll.GetLowerBound(0); iIndex < btnHorizontalScroll.Length; iIndex++)
            {
                btnHorizontalScroll[iIndex].Size = new Size((int)(_ButtonSize.Width * _HorizontalScrollButtonRatio), _ButtonSize.Height);
                // Auxiliary buttons with an index at or past _ButtonNumber are still placed to the
                // right, under or beyond scroll button 1. Bringing the scroll buttons to the front
                // keeps them drawn over any overlap.
                btnHorizontalScroll[iIndex].BringToFront(); ;
                // Each scroll button carries the visible count as a boxed int.
                btnHorizontalScroll[iIndex].Tag = _ButtonNumber;
            }

            btnHorizontalScroll[0].Location = new Point(0, 0);
            int iNextButtonX = btnHorizontalScroll[0].Left + btnHorizontalScroll[0].Width;

            for (int iIndex = btnAuxiliaryFuction.GetLowerBound(0); iIndex < btnAuxiliaryFuction.Length; iIndex++)
            {
                btnAuxiliaryFuction[iIndex].Location = new Point(iNextButtonX, btnHorizontalScroll[0].Location.Y);
                iNextButtonX = iNextButtonX + btnAuxiliaryFuction[iIndex].Width;
            }

            // Placed after exactly _ButtonNumber buttons of width btnAuxiliaryFuction[0].Width,
            // not after the last button in the array.
            btnHorizontalScroll[1].Location = new Point(btnHorizontalScroll[0].Location.X + btnHorizontalScroll[0].Width + btnAuxiliaryFuction[0].Width * _ButtonNumber, btnHorizontalScroll[0].Location.Y);

            pnlAuxiliaryFuctionButtons.Size = new Size(btnHorizontalScroll[1].Location.X + btnHorizontalScroll[1].Width, btnHorizontalScroll[1].Height);
            pnlAuxiliaryFuctionButtons.Location = new Point(_HSpace, _VSpace);
        }

        /// <summary>
        /// The vertical counterpart of the auxiliary strip. It attaches below and to the right of
        /// the auxiliary panel, so Locate_AuxiliaryFuctionButtons_Panel must run first.
        /// </summary>
        private void Locate_SecondFunctionButtons_Panel(Size _ButtonSize, double _VerticalScrollButtonRatio, int _ButtonNumber)
        {
            for (int iIndex = btnSecondFunction.GetLowerBound(0); iIndex < btnSecondFunction.Length; iIndex++)
            {
                btnSecondFunction[iIndex].Size = _ButtonSize;
            }

            for (int iIndex = btnVerticalScroll.GetLowerBound(0); iIndex < btnVerticalScroll.Length; iIndex++)
            {
                btnVerticalScroll[iIndex].Size = new Size(_ButtonSize.Width, (int)(_ButtonSize.Height * _VerticalScrollButtonRatio));
                btnVerticalScroll[iIndex].BringToFront(); ;
                btnVerticalScroll[iIndex].Tag = _ButtonNumber;
            }

            btnVerticalScroll[0].Location = new Point(0, 0);
            int iNextButtonY = btnVerticalScroll[0].Top + btnVerticalScroll[0].Height;

            for (int iIndex = btnSecondFunction.GetLowerBound(0); iIndex < btnSecondFunction.Length; iIndex++)
            {
                btnSecondFunction[iIndex].Location = new Point(btnVerticalScroll[0].Location.X, iNextButtonY);
                iNextButtonY = iNextButtonY + btnSecondFunction[iIndex].Height;
            }

            btnVerticalScroll[1].Location = new Point(btnVerticalScroll[0].Location.X, btnVerticalScroll[0].Location.Y + btnVerticalScroll[0].Height + btnSecondFunction[0].Height * _ButtonNumber);

            pnlSecondFunctionButtons.Size = new Size(btnVerticalScroll[1].Width, btnVerticalScroll[1].Location.Y + btnVerticalScroll[1].Height);
            pnlSecondFunctionButtons.Location = new Point(pnlAuxiliaryFuctionButtons.Location.X + pnlAuxiliaryFuctionButtons.Width, pnlAuxiliaryFuctionButtons.Location.Y + pnlAuxiliaryFuctionButtons.Height);
        }

        private void Locate_Corner_Panel()
        {
            // Fills the square at the auxiliary strip's right end, above the second-function
            // column; both of those panels must already be sized.
            pnlCornerUnit.Size = new Size(pnlSecondFunctionButtons.Width, pnlAuxiliaryFuctionButtons.Height);
            pnlCornerUnit.Location = new Point(pnlAuxiliaryFuctionButtons.Location.X + pnlAuxiliaryFuctionButtons.Width, pnlAuxiliaryFuctionButtons.Location.Y);
        }

        /// <summary>
        /// Places eight description and content label pairs in two rows of four, spreading the
        /// leftover width over the labels, and aligns the panel's bottom with the second-function
        /// panel.
        /// </summary>
        private void Locate_Bottom_Display_Panel(int _PanelWidth, Size _DescriptionLabelminSize, Size _ContentLabelminSize, int _HSpace, int _VSpace)
        {
            // Each row has eight labels and nine gaps, so this is the largest gap that still fits,
            // and a larger _HSpace is clamped down to it.
            int iMaxHspace = (_PanelWidth - (_DescriptionLabelminSize.Width + _ContentLabelminSize.Width) * 4) / 9;
            int iFinalHspace = 0;
            if (_HSpace > iMaxHspace)
                iFinalHspace = iMaxHspace;
            else
                iFinalHspace = _HSpace;

            int iLabelheight = Return_Lable_Better_Height(lblSignalDescription[0].Font);
            // Leftover width is split evenly across the eight labels in a row, and iRem1 keeps the
            // remainder of 0 to 7 pixels.
            int iRem = (_PanelWidth - iFinalHspace * 9 - (_DescriptionLabelminSize.Width + _ContentLabelminSize.Width) * 4) / 8;
            int iRem1 = (_PanelWidth - iFinalHspace * 9 - (_DescriptionLabelminSize.Width + _ContentLabelminSize.Width) * 4) % 8;

            for (int iIndex = lblSignalDescription.GetLowerBound(0); iIndex < lblSignalDescription.Length; iIndex++)
            {
                int iWidth = _DescriptionLabelminSize.Width + iRem;
                lblSignalDescription[iIndex].Size = new Size(iWidth, iLabelheight);
            }

            for (int iIndex = lblSignalContent.GetLowerBound(0); iIndex < lblSignalContent.Length; iIndex++)
            {
                int iWidth = _ContentLabelminSize.Width + iRem;

                // Content labels absorb the remainder in pairs per row. 2 or 3 adds 1 to the odd
                // indices, 4 or 5 adds 1 to all, and 6 or 7 adds 1 to all plus 1 to the odd
                // indices. An odd remainder leaves one pixel unused; a remainder of 3 uses 2
                // pixels and leaves 1.
                if ((iRem1 == 2) || (iRem1 == 3))
                {
                    if (iIndex % 2 == 1)
                    {
                        iWidth += 1;
                    }
                }
                else if ((iRem1 == 4) || (iRem1 == 5))
                {
                    iWidth += 1;
                }
                else if ((iRem1 == 6) || (iRem1 == 7))
                {
                    iWidth += 1;
                    if (iIndex % 2 == 1)
                    {
                        iWidth += 1;
                    }
                }

                lblSignalContent[iIndex].Size = new Size(iWidth, iLabelheight);
            }

            // Labels alternate description then content, left to right, each iFinalHspace after
            // the previous right edge.
            lblSignalDescription[0].Location = new Point(iFinalHspace, _VSpace);
            lblSignalContent[0].Location = new Point(lblSignalDescription[0].Left + lblSignalDescription[0].Width + iFinalHspace, lblSignalDescription[0].Top);
            lblSignalDescription[1].Location = new Point(lblSignalContent[0].Left + lblSignalContent[0].Width + iFinalHspace, lblSignalDescription[0].Top);
            lblSignalContent[1].Location = new Point(lblSignalDescription[1].Left + lblSignalDescription[1].Width + iFinalHspace, lblSignalDescription[0].Top);

            lblSignalDescription[2].Location = new Point(lblSignalContent[1].Left + lblSignalContent[1].Width + iFinalHspace, lblSignalDescription[0].Top);
            lblSignalContent[2].Location = new Point(lblSignalDescription[2].Left + lblSignalDescription[2].Width + iFinalHspace, lblSignalDescription[0].Top);
            lblSignalDescription[3].Location = new Point(lblSignalContent[2].Left + lblSignalContent[2].Width + iFinalHspace, lblSignalDescription[0].Top);
            lblSignalContent[3].Location = new Point(lblSignalDescription[3].Left + lblSignalDescription[3].Width + iFinalHspace, lblSignalDescription[0].Top);


            // The second row repeats the pattern one label height plus _VSpace lower.
            lblSignalDescription[4].Location = new Point(iFinalHspace, lblSignalDescription[0].Location.Y + lblSignalDescription[0].Height + _VSpace);
            lblSignalContent[4].Location = new Point(lblSignalDescription[4].Left + lblSignalDescription[4].Width + iFinalHspace, lblSignalDescription[4].Top);
            lblSignalDescription[5].Location = new Point(lblSignalContent[4].Left + lblSignalContent[4].Width + iFinalHspace, lblSignalDescription[4].Top);
            lblSignalContent[5].Location = new Point(lblSignalDescription[5].Left + lblSignalDescription[5].Width + iFinalHspace, lblSignalDescription[4].Top);

            lblSignalDescription[6].Location = new Point(lblSignalContent[5].Left + lblSignalContent[5].Width + iFinalHspace, lblSignalDescription[4].Top);
            lblSignalContent[6].Location = new Point(lblSignalDescription[6].Left + lblSignalDescription[6].Width + iFinalHspace, lblSignalDescription[4].Top);
            lblSignalDescription[7].Location = new Point(lblSignalContent[6].Left + lblSignalContent[6].Width + iFinalHspace, lblSignalDescription[4].Top);
            lblSignalContent[7].Location = new Point(lblSignalDescription[7].Left + lblSignalDescription[7].Width + iFinalHspace, lblSignalDescription[4].Top);

            // The height covers two label rows and three _VSpace gaps. The left edge matches the
            // auxiliary panel, and the bottom edge matches the bottom of the second-function
            // panel.
            pnlBottomDisplay.Size = new Size(_PanelWidth, _VSpace * 3 + iLabelheight * 2);
            pnlBottomDisplay.Location = new Point(pnlAuxiliaryFuctionButtons.Left, pnlSecondFunctionButtons.Top + pnlSecondFunctionButtons.Height - pnlBottomDisplay.Height);
        }
    }
}
