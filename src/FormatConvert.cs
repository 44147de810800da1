using System;

public class FormatConvert
{
    /// <summary>
    /// Rounds to iDotCount decimals.
    /// </summary>
    public static float Round(float fData, int iDotCount)
    {
        return (float)Math.Round(fData, iDotCount);
    }
}
