/*
 * Builds a route from text. The first line is the duration and each later non-empty line becomes
 * one ShapePoint, in order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Shape
{
    /// <summary>
    /// 路线的ID
    /// </summary>
    public int iShapeID;
    /// <summary>
    /// 使用时长
    /// </summary>
    public float fSceneDuration;
    public List<ShapePoint> liShapePoint;
    public Shape()
    {
    }
    public Shape(int iShapeID, string sText)
    {
        this.iShapeID = iShapeID;
        string[] liPoints = sText.Split('\n');
        // The invariant culture makes "1.5" parse the same on locales that use a comma decimal
        // separator. A missing or non-numeric first line throws here.
        fSceneDuration = float.Parse(liPoints[0], System.Globalization.CultureInfo.InvariantCulture);
        List<ShapePoint> liShapePoint = new List<ShapePoint>();
        for (int i = 1; i < liPoints.Length; i++)
        {
            // Empty lines are skipped, such as the one after a trailing newline.
            if (liPoints[i].Length > 0)
            {
                liShapePoint.Add(new ShapePoint(liPoints[i]));
            }
        }
        this.liShapePoint = liShapePoint;
    }
}
