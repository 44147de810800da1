/*
 * A path point with a jump index, built from values or parsed from comma-separated text with 0.1
 * scaling and a flipped y.
 */
using System;
using UnityEngine;

public class PathPointItem
{
    public Vector3 v3Point = Vector3.zero;      //点
    public int iLastPointID = 0;               //到过这个点后，跳转到另一个列表中去


    public PathPointItem()
    {

    }
    public PathPointItem(Vector3 v3Point, int iLastPointID)
    {
        this.v3Point = v3Point;
        this.iLastPointID = iLastPointID;

    }

    public PathPointItem(string sValue)
    {
        Vector3 v3PanelSize = new Vector3(128, 72, 0);
        sValue = sValue.Trim();
        String[] sSplit = sValue.Split(new char[1] { ',' });
        // Invariant culture keeps the dot as decimal separator; "100,200,50" becomes (10, 52, 5),
        // since 72 − 200×0.1 = 52. Fewer than three fields throws.
        v3Point = new Vector3(float.Parse(sSplit[0], System.Globalization.CultureInfo.InvariantCulture) * 0.1f, v3PanelSize.y - float.Parse(sSplit[1], System.Globalization.CultureInfo.InvariantCulture) * 0.1f, float.Parse(sSplit[2], System.Globalization.CultureInfo.InvariantCulture) * 0.1f);
        if (sSplit.Length >= 4)
            iLastPointID = (int)float.Parse(sSplit[3], System.Globalization.CultureInfo.InvariantCulture);
    }

    public override String ToString()
    {
        string sRes = "(";
        sRes += "v3Point:" + v3Point + "," + "iLastPointID:" + iLastPointID + ""; 
        sRes += ")";

        return sRes;
    }
}
