/*
 * Exercises the geometry and picture helpers without starting a Game. It covers CRect resizing and
 * hit testing, CPoint equality, SnapShotController.CopyRotateBrightnessFlipY on a 2 by 3 texture,
 * and the mapping between factor and value in Slider100ControlNew for each curve.
 */
using System;
using UnityEngine;
using Xunit;

public class GeometryTests
{
    [Fact]
    public void GeometryHelpersJob21()
    {
        var r = new CRect(0, 0, 10, 4);
        // SizeFactor(0.5) keeps the centre (5, 2) and halves both sides. Width 10 becomes 5, from
        // 2.5 to 7.5, and height 4 becomes 2, from 1 to 3.
        r.SizeFactor(0.5f);
        Assert.Equal((2.5f, 1f, 7.5f, 3f), (r.left, r.top, r.right, r.bottom));
        r = new CRect(0, 0, 10, 4);
        // SetSquare shrinks the longer side to the shorter one around the centre: width 10 becomes
        // 4, running from 3 to 7.
        r.SetSquare();
        Assert.Equal((3f, 0f, 7f, 4f), (r.left, r.top, r.right, r.bottom));
        // SizeFactorXY scales each axis separately about the centre (5, 2). Width 4 times 2 gives
        // 1 to 9, and height 4 times 0.5 gives 1 to 3.
        r.SizeFactorXY(2, 0.5f);
        Assert.Equal((1f, 1f, 9f, 3f), (r.left, r.top, r.right, r.bottom));
    }

    [Fact]
    public void QSquareCapsEachHalfSideAtKTimesTheOther()
    {
        var r = new CRect(0, 0, 10, 4);
        // With k = 2, half-width 5 is capped at twice half-height 2, giving 4 around centre 5, so
        // 1 to 9. Half-height 2 is already within twice the half-width and stays at 0 to 4.
        r.SetQSquare(2);
        Assert.Equal((1f, 9f, 0f, 4f), (r.left, r.right, r.top, r.bottom));
        r = new CRect(0, 0, 10, 4);
        // With k = 0 both half sides collapse to zero, leaving only the centre (5, 2).
        r.SetQSquare(0);
        Assert.Equal((5f, 5f, 2f, 2f), (r.left, r.right, r.top, r.bottom));
    }

    [Fact]
    public void PtInRectCountsTheEdgesAsInside()
    {
        var r = new CRect(0, 0, 10, 4);
        // Both corners lie on the edges and count as inside. Points just outside the right edge or
        // the top edge do not.
        Assert.True(r.PtInRect(new CPoint(0, 0)));
        Assert.True(r.PtInRect(new CPoint(10, 4)));
        Assert.False(r.PtInRect(new CPoint(10.01f, 2)));
        Assert.False(r.PtInRect(new CPoint(5, -0.01f)));
    }

    [Fact]
    public void PointEqualityComparesBothCoordinatesAndNullOnlyThroughEquals()
    {
        Assert.True(new CPoint(1, 2) == new CPoint(1, 2));
        Assert.True(new CPoint(1, 2) != new CPoint(1, 3));
        Assert.False(new CPoint(1, 2).Equals(null));
        // Equals(null) returns false, but == with a null operand throws NullReferenceException.
        Assert.Throws<NullReferenceException>(() => new CPoint(1, 2) == null);
    }

    /// <summary>
    /// Builds a texture 2 wide and 3 high whose red channels run from 10 to 60 in pixel order.
    /// Green is 200, so clamping shows on a second channel.
    /// </summary>
    static Texture2D Picture()
    {
        var t = new Texture2D(2, 3, TextureFormat.RGBA32, false);
        var p = new Color32[6];
        for (int i = 0; i < 6; i++) p[i] = new Color32((byte)(10 * (i + 1)), 200, 0, 255);
        t.SetPixels32(p);
        return t;
    }

    /// <summary>
    /// Only the red bytes are kept, since they identify each source pixel.
    /// </summary>
    static byte[] Reds(Texture2D t) => Array.ConvertAll(t.GetPixels32(), c => c.r);

    [Fact]
    public void CopyRotateTurnsEachQuarterAndFlips()
    {
        // source rows from the bottom: (10 20) (30 40) (50 60)
        Texture2D r0 = SnapShotController.CopyRotateBrightnessFlipY(Picture(), 0, 0, false);
        Assert.Equal(new byte[] { 10, 20, 30, 40, 50, 60 }, Reds(r0));
        Texture2D r90 = SnapShotController.CopyRotateBrightnessFlipY(Picture(), 90, 0, false);
        // A quarter turn swaps the size to 3 by 2. The order 50 30 10 / 60 40 20 shows the first
        // output row taken from the first source column, read from the top row down.
        Assert.Equal((3, 2), (r90.width, r90.height));
        Assert.Equal(new byte[] { 50, 30, 10, 60, 40, 20 }, Reds(r90));
        // A half turn reverses the pixel order.
        Assert.Equal(new byte[] { 60, 50, 40, 30, 20, 10 }, Reds(SnapShotController.CopyRotateBrightnessFlipY(Picture(), 180, 0, false)));
        // A turn of -90 builds each output row from a source column read bottom up: 20 40 60, then
        // 10 30 50.
        Assert.Equal(new byte[] { 20, 40, 60, 10, 30, 50 }, Reds(SnapShotController.CopyRotateBrightnessFlipY(Picture(), -90, 0, false)));
        // Flipping swaps the rows, so 50 60 comes first and 10 20 last.
        Assert.Equal(new byte[] { 50, 60, 30, 40, 10, 20 }, Reds(SnapShotController.CopyRotateBrightnessFlipY(Picture(), 0, 0, true)));
    }

    [Fact]
    public void CopyRotateBrightnessScalesAndClamps()
    {
        // Brightness 0.5 raises red 10 to 15, a factor of 1.5. Green 200 would pass 255 and is
        // held there, and alpha stays 255.
        Color32 bright = SnapShotController.CopyRotateBrightnessFlipY(Picture(), 0, 0.5f, false).GetPixels32()[0];
        Assert.Equal((15, 255, 0, 255), (bright.r, bright.g, bright.b, bright.a));
        // Brightness -1 halves the second pixel: red 20 becomes 10 and green 200 becomes 100.
        Color32 dark = SnapShotController.CopyRotateBrightnessFlipY(Picture(), 0, -1f, false).GetPixels32()[1];
        Assert.Equal((10, 100), (dark.r, dark.g));
    }

    [Theory]
    [InlineData(Slider100ControlNew.curveType.Linear)]
    [InlineData(Slider100ControlNew.curveType.Square)]
    [InlineData(Slider100ControlNew.curveType.Cube)]
    [InlineData(Slider100ControlNew.curveType.Power4)]
    public void SliderCurvesSetFactorUndoesSetValueAndSnapsAtTheEnds(Slider100ControlNew.curveType curve)
    {
        var slider = new GameObject("slider").AddComponent<Slider100ControlNew>();
        slider.myCurveType = curve;
        slider.myCurveFactor = 1000;
        slider.factor = 0.5f;
        // SetValue turns factor 0.5 into a value. Factor is then cleared, so SetFactor must
        // rebuild 0.5 from the value alone, to four decimals, on each curve.
        slider.SetValue();
        slider.factor = 0;
        slider.SetFactor();
        Assert.Equal(0.5f, slider.factor, 4);
        // With myCurveFactor 1000, values a hair above 0 or below 1000 must give a factor of
        // exactly 0 or 1.
        slider.value = 0.000001f;
        slider.SetFactor();
        Assert.Equal(0f, slider.factor);
        slider.value = 999.999f;
        slider.SetFactor();
        Assert.Equal(1f, slider.factor);
    }

    [Fact]
    public void LogCurveGivesAFiniteValueAtTheLeftEnd()
    {
        var slider = new GameObject("slider").AddComponent<Slider100ControlNew>();
        slider.myCurveType = Slider100ControlNew.curveType.Log;
        slider.factor = 0;
        slider.SetValue();
        // At factor 0 the Log curve gives Mathf.Log(0.01) instead of the log of zero, which would
        // be negative infinity.
        Assert.Equal(Mathf.Log(0.01f), slider.value);
    }
}
