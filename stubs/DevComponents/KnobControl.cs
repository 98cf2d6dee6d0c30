// Stand-in for the DevComponents KnobControl (commercial, not available here), written from the
// program's call sites. A plain round knob: the value stays within MinValue..MaxValue, the user
// turns it with the mouse wheel (one step per notch) or by dragging round the centre, and every
// change the user makes raises ValueChanged with the old and new values.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevComponents.Instrumentation
{
    public class KnobControl : Control
    {
        private decimal minValue, maxValue = 100, value, majorTickAmount = 10, minorTickAmount = 2;
        private int startAngle = 120, sweepAngle = 300, selectionDecimals;
        private bool showTickLabels = true, focusCuesEnabled = true;
        private bool dragging;
        private double dragAngle, dragPosition;   // last mouse angle (degrees) and unsnapped value while dragging

        public KnobControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            KnobColor = new KnobColorTable(Invalidate);
            Size = new Size(100, 100);
        }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        public KnobColorTable KnobColor { get; }
        public eKnobStyle KnobStyle { get; set; }
        public bool AllowDecimalValueSelection { get; set; }
        public bool FocusCuesEnabled { get { return focusCuesEnabled; } set { focusCuesEnabled = value; Invalidate(); } }
        public bool ShowTickLabels { get { return showTickLabels; } set { showTickLabels = value; Invalidate(); } }
        public int SelectionDecimals { get { return selectionDecimals; } set { selectionDecimals = Math.Max(0, Math.Min(28, value)); } }
        public decimal MajorTickAmount { get { return majorTickAmount; } set { majorTickAmount = value; Invalidate(); } }
        public decimal MinorTickAmount { get { return minorTickAmount; } set { minorTickAmount = value; Invalidate(); } }
        public int StartAngle { get { return startAngle; } set { startAngle = value; Invalidate(); } }
        public int SweepAngle { get { return sweepAngle; } set { sweepAngle = value; Invalidate(); } }
        public decimal MinValue { get { return minValue; } set { minValue = value; if (maxValue < value) maxValue = value; Value = this.value; Invalidate(); } }
        public decimal MaxValue { get { return maxValue; } set { maxValue = value; if (minValue > value) minValue = value; Value = this.value; Invalidate(); } }

        /// <summary>Set from code: clamped to MinValue..MaxValue, repainted, no event.</summary>
        public decimal Value
        {
            get { return value; }
            set { this.value = Math.Max(minValue, Math.Min(maxValue, value)); Invalidate(); }
        }

        private bool FullCircle { get { return Math.Abs(sweepAngle) >= 360; } }

        // One notch of the wheel, and the grid a drag snaps to: MinorTickAmount, else
        // MajorTickAmount, else a hundredth of the range; whole numbers unless decimals are allowed.
        private decimal Step
        {
            get
            {
                decimal step = minorTickAmount > 0 ? minorTickAmount : majorTickAmount > 0 ? majorTickAmount : (maxValue - minValue) / 100;
                if (!AllowDecimalValueSelection) step = Math.Round(step);
                else step = Math.Round(step, selectionDecimals);
                return step > 0 ? step : (AllowDecimalValueSelection ? (decimal)Math.Pow(10, -selectionDecimals) : 1);
            }
        }

        // On a full circle MaxValue sits where MinValue does, so turning past one end comes out at the other.
        private decimal Fit(decimal v)
        {
            decimal range = maxValue - minValue;
            if (FullCircle && range > 0)
            {
                v = (v - minValue) % range;
                return minValue + (v < 0 ? v + range : v);
            }
            return Math.Max(minValue, Math.Min(maxValue, v));
        }

        private void SetValueByUser(decimal v)
        {
            v = Fit(v);
            if (v == value) return;
            decimal old = value;
            value = v;
            Invalidate();
            ValueChanged?.Invoke(this, new ValueChangedEventArgs(old, v));
        }

        private double MouseAngle(Point p)
        {
            return Math.Atan2(p.Y - Height / 2.0, p.X - Width / 2.0) * 180 / Math.PI;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            Focus();
            Capture = true;
            dragging = true;
            dragAngle = MouseAngle(e.Location);
            dragPosition = (double)value;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            double dx = e.X - Width / 2.0, dy = e.Y - Height / 2.0;
            if (!dragging || sweepAngle == 0 || dx * dx + dy * dy < 16) return;   // too near the centre to tell an angle
            double angle = MouseAngle(e.Location), turn = angle - dragAngle;
            if (turn > 180) turn -= 360;
            if (turn < -180) turn += 360;
            dragAngle = angle;
            dragPosition += turn * (double)(maxValue - minValue) / sweepAngle;
            double min = (double)minValue, max = (double)maxValue, range = max - min;
            if (FullCircle && range > 0) dragPosition = min + (((dragPosition - min) % range) + range) % range;
            else dragPosition = Math.Max(min, Math.Min(max, dragPosition));
            decimal step = Step;
            SetValueByUser(minValue + Math.Round(((decimal)dragPosition - minValue) / step) * step);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) { dragging = false; Capture = false; }
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            int notches = e.Delta / 120;
            if (notches == 0 && e.Delta != 0) notches = Math.Sign(e.Delta);
            for (int i = 0; i < Math.Abs(notches); i++) SetValueByUser(value + Math.Sign(notches) * Step);
            dragPosition = (double)value;
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        private double AngleOf(decimal v)
        {
            decimal range = maxValue - minValue;
            return startAngle + (range > 0 ? (double)((v - minValue) / range) * sweepAngle : 0);
        }

        private static PointF OnCircle(PointF c, double radius, double degrees)
        {
            double r = degrees * Math.PI / 180;
            return new PointF((float)(c.X + radius * Math.Cos(r)), (float)(c.Y + radius * Math.Sin(r)));
        }

        private void DrawTicks(Graphics g, PointF c, decimal amount, float inner, float outer, Color color, float width, bool labels)
        {
            if (amount <= 0 || maxValue <= minValue || (maxValue - minValue) / amount > 1000) return;
            using (var pen = new Pen(color, width))
            using (var brush = new SolidBrush(ForeColor))
                for (decimal v = minValue; v <= maxValue; v += amount)
                {
                    double a = AngleOf(v);
                    g.DrawLine(pen, OnCircle(c, inner, a), OnCircle(c, outer, a));
                    if (!labels || (FullCircle && v == maxValue)) continue;
                    string text = v.ToString();
                    SizeF size = g.MeasureString(text, Font);
                    PointF p = OnCircle(c, outer + Math.Max(size.Width, size.Height) / 2 + 1, a);
                    g.DrawString(text, Font, brush, p.X - size.Width / 2, p.Y - size.Height / 2);
                }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var c = new PointF(Width / 2f, Height / 2f);
            float radius = Math.Min(Width, Height) / 2f - 2;
            if (showTickLabels) radius -= Font.Height + 2;
            if (radius < 4) return;
            float faceRadius = radius * 0.75f;
            var face = new RectangleF(c.X - faceRadius, c.Y - faceRadius, 2 * faceRadius, 2 * faceRadius);

            GradientFillColor fc = KnobColor.KnobFaceColor, ic = KnobColor.KnobIndicatorColor;
            using (var brush = new LinearGradientBrush(face, fc.Start, fc.End, fc.GradientAngle))
                g.FillEllipse(brush, face);
            using (var pen = new Pen(KnobColor.MajorTickColor))
                g.DrawEllipse(pen, face);

            DrawTicks(g, c, minorTickAmount, radius * 0.85f, radius * 0.95f, KnobColor.MinorTickColor, 1, false);
            DrawTicks(g, c, majorTickAmount, radius * 0.8f, radius, KnobColor.MajorTickColor, 2, showTickLabels);

            double a = AngleOf(value);
            using (var brush = new LinearGradientBrush(face, ic.Start, ic.End, ic.GradientAngle))
            using (var pen = new Pen(brush, Math.Max(2f, radius / 10)) { StartCap = LineCap.Round, EndCap = LineCap.Round })
                g.DrawLine(pen, OnCircle(c, faceRadius * 0.2, a), OnCircle(c, faceRadius * 0.9, a));

            if (focusCuesEnabled && Focused)
                ControlPaint.DrawFocusRectangle(g, ClientRectangle);
        }
    }
}
