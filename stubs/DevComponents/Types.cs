// Stand-in for the DevComponents KnobControl (commercial, not available here), written from the
// program's call sites: the event arguments, the style enum and the colour tables it sets.
using System;
using System.Drawing;

namespace DevComponents.Instrumentation
{
    public enum eKnobStyle { Style1 }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(decimal oldValue, decimal newValue) { OldValue = oldValue; NewValue = newValue; }
        public decimal OldValue { get; }
        public decimal NewValue { get; }
    }

    /// <summary>A two-colour gradient; every change repaints the owning knob.</summary>
    public class GradientFillColor
    {
        private readonly Action changed;
        private Color start, end;
        private int gradientAngle;
        internal GradientFillColor(Color start, Color end, int angle, Action changed) { this.start = start; this.end = end; gradientAngle = angle; this.changed = changed; }
        public Color Start { get { return start; } set { start = value; changed(); } }
        public Color End { get { return end; } set { end = value; changed(); } }
        public int GradientAngle { get { return gradientAngle; } set { gradientAngle = value; changed(); } }
    }

    /// <summary>The knob's colours; every change repaints the owning knob.</summary>
    public class KnobColorTable
    {
        private readonly Action changed;
        private Color majorTickColor = Color.Black, minorTickColor = Color.DimGray;
        internal KnobColorTable(Action changed)
        {
            this.changed = changed;
            KnobFaceColor = new GradientFillColor(Color.White, Color.DarkGray, 45, changed);
            KnobIndicatorColor = new GradientFillColor(Color.DimGray, Color.Black, 45, changed);
        }
        public GradientFillColor KnobFaceColor { get; }
        public GradientFillColor KnobIndicatorColor { get; }
        public Color MajorTickColor { get { return majorTickColor; } set { majorTickColor = value; changed(); } }
        public Color MinorTickColor { get { return minorTickColor; } set { minorTickColor = value; changed(); } }
    }
}
