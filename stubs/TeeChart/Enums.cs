// Stand-in for the TeeChart ActiveX control (commercial, not available here), written from the
// program's call sites. Only the enum members the program uses.
namespace TeeChart
{
    /// <summary>
    /// Supplies the enum types the chart parts take; members without an explicit value count up
    /// from zero in declaration order.
    /// </summary>
    public enum ESeriesClass { scLine, scPoint, scArrow, scShape, scColorGrid }

    public enum EChartPenStyle { psSolid, psSmallDots, psDashDot }

    public enum EPenEndStyle { esSquare, esFlat }

    public enum EAxisLabelStyle { talValue, talText }

    public enum EAxisLabelAlign { alDefault = 0 }

    public enum ETitleAlignment { taCenter, taLeftJustify }

    public enum ETextAlignment { taCenter, taLeftJustify }

    public enum EChartScroll { pmNone, pmVertical, pmBoth }

    public enum EMouseButton { mbRight = 0 }

    public enum EHorizontalAxis { aBottomAxis }

    public enum EVerticalAxis { aLeftAxis }

    public enum EGradientDirection { gdLeftRight }

    public enum EChartObjectShapeStyle { fosRoundRectangle }

    public enum EMarkStyle { smsLabel }

    public enum EShapeXYStyle { xysAxis }

    public enum ECanvas3DPlane { cpZ }

    public enum EPaletteStyle { psCustom }

    public enum EPointerStyle { psCircle = 0, psCross = 1 }

    public enum EShapeStyle { chasRectangle = 0, chasVertLine = 1, chasCircle = 2 }

    public enum ETeeVertAlign { vtaCenter = 0, vtaBottom = 1 }
}
