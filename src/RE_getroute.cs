/*
 * Records the path that an SWS.splineMove takes and writes it to text files. SetBegin finds the
 * splineMove, starts it and turns sampling on. FixedUpdate then stores one sample every countPrint
 * physics ticks: the offset from origin, scaled and rounded, together with the rotation, the speed
 * and a back-reference ID. When the spline finishes, MoveDone stops sampling and calls Createtxt,
 * which writes a server .dat file and a client .txt file, bumps PathCreator's counter and
 * deactivates the object. spl is only assigned in SetBegin, so sampling and file writing depend on
 * that call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
public class RE_getroute : MonoBehaviour
{
    private List<Vector3> route = new List<Vector3>();
    private List<Vector3> routeangle = new List<Vector3>();
    private List<float> routespeed = new List<float>();

    /// <summary>
    /// One entry per sample, written beside each point: 0 when the rounded position differs from
    /// the last distinct one, otherwise that point's ID minus 2.
    /// </summary>
    private List<int> m_liLastPointID = new List<int>();

    private int m_iCurPointID = 0;

    private PointLine lastPointLine = new PointLine();

    private Vector3 origin;

    private bool begin;

    private float waySpeed = 1;

    SWS.splineMove spl;

    public bool m_bRun = true;

    private int DefultCountPrint = 1;
    private int countPrint = 1;

    private int currentCountP;

    private int iDotCount = 1;

    public string fathername = string.Empty;
    public string addname = string.Empty;

    System.Action AcDoneCallBack;

    bool isMo;

    public void SetWaySpeed(float speed)
    {
        if (spl)
        {
            spl.ChangeSpeed(speed);
        }
    }
    public void SetPauseTime(float time)
    {
        if (spl)
        {
            spl.Pause(time);
        }
    }

    void Start()
    {
        SetOrigin(new Vector3(0, 72, 0));
        // With the defaults this is 1 * 1, so every FixedUpdate tick is sampled; the cast
        // truncates fractional products.
        countPrint = (int)(DefultCountPrint * waySpeed);
        lastPointLine = new PointLine();
        if (!m_bRun)
        {
            gameObject.SetActive(false);
        }
    }

    struct PointLine
    {
        public Vector3 v3Point;
        public int iPointID;
    }

    void FixedUpdate()
    {
        if (!m_bRun)
        {
            return;
        }
        if (begin)
        {           //统计点与点之间的间距
            currentCountP++;
            if (currentCountP % countPrint == 0)
            {
                currentCountP = 0;
                // Positions are scaled by 10 and rounded to iDotCount decimals, and y is measured
                // downward from origin; e.g. x = 3.456 with origin x 0 gives 34.56, stored as
                // 34.6.
                float xV = Round((transform.position.x - origin.x) * 10f);
                float yV = Round((origin.y - transform.position.y) * 10f);
                float zV = Round((transform.position.z - origin.z) * 10f);
                Vector3 v3Pos = new Vector3(xV, yV, zV);
                route.Add(v3Pos);       //添加该点的位置
                routeangle.Add(transform.eulerAngles);      //添加该点旋转角度
                routespeed.Add(waySpeed * spl.speed);

                int iPreID = 0;
                // Trace: sample ID 5 at a new position sets lastPointLine to ID 5 and records 0;
                // if sample 6 rounds to the same position, it records 5 - 2 = 3.
                if (v3Pos == lastPointLine.v3Point)
                {
                    iPreID = lastPointLine.iPointID - 2;
                }
                else
                {
                    lastPointLine.v3Point = v3Pos;
                    lastPointLine.iPointID = m_iCurPointID;
                }

                m_liLastPointID.Add(iPreID);

                ++m_iCurPointID;
            }
        }
    }

    public void SetBegin(string name1, string name2, System.Action AcDoneCallBack = null)
    {
        if (!m_bRun)
        {
            return;
        }
        // Only this overload stores the callback; the Vector3[] overload instead sets isMo, which
        // makes Createtxt name its files "10".
        this.AcDoneCallBack = AcDoneCallBack;
        spl = transform.GetComponent<SWS.splineMove>();
        spl.OnComplete(MoveDone);
        spl.StartMove(0);
        fathername = name1;
        addname = name2;
        begin = true;
    }

    public void SetBegin(string name1, string name2, Vector3[] ve)
    {
        if (!m_bRun)
        {
            return;
        }
        spl = transform.GetComponent<SWS.splineMove>();
        spl.OnComplete(MoveDone);
        spl.StartMove(ve);
        fathername = name1;
        addname = name2;
        begin = true;
        isMo = true;
    }

    public void SetOrigin(Vector3 og)
    {
        origin = og;
    }
    /// <summary>
    /// Registered through spl.OnComplete, so it runs when the spline movement ends.
    /// </summary>
    void MoveDone()
    {
        begin = false;
        Createtxt();
        if (AcDoneCallBack != null)
        {
            AcDoneCallBack();
        }
    }

    public void Createtxt()
    {
        string name = string.Empty;
        if (!isMo)
        {
            name = spl.pathContainer.name;
        }
        else
        {
            name = "10";
        }
        string sDirectory = System.Environment.CurrentDirectory + "/Path/Server/path/" + fathername + "/";
        string dataPath = sDirectory + name + ".dat";

        CheckDirectory(sDirectory);
        // An existing .dat is kept and the data goes to a name with "a" appended instead; an
        // earlier "a" file is deleted first so the new data replaces it.
        if (File.Exists(dataPath))
        {
            dataPath = dataPath.Replace(".dat", string.Empty);
            dataPath += "a.dat";
            Debug.Log("serverfileExist:" + dataPath);

            if (File.Exists(dataPath))
            {
                File.Delete(dataPath);
            }
        }

        if (!File.Exists(dataPath))
        {
            FileStream file = new FileStream(dataPath, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(file);
            // Starts at 1, so the first recorded sample is never written.
            for (int i = 1; i < route.Count; i++)
            {
                sw.WriteLine("(" + route[i].x + "," + route[i].y + "," + route[i].z + "," + m_liLastPointID[i] + ")");
            }

            sw.Close();
            file.Close();
        }

        string cSDirectory = System.Environment.CurrentDirectory + "/Path/Client/";
        string cDataPath = cSDirectory + addname + "_" + name + ".txt";

        CheckDirectory(cSDirectory);

        // Unlike the server file, nothing is deleted here, so if the "a.txt" name also exists, no
        // client file is written.
        if (File.Exists(cDataPath))
        {
            cDataPath = cDataPath.Replace(".txt", string.Empty);
            cDataPath += "a.txt";
            Debug.LogError("clientfileExist:" + cDataPath);
        }

        if (!File.Exists(cDataPath))
        {
            FileStream file = new FileStream(cDataPath, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(file);
            for (int i = 1; i < route.Count; i++)
            {
                sw.WriteLine("(" + route[i].x + "," + route[i].y + "," + route[i].z + "," + m_liLastPointID[i] + ")");
            }
            sw.Close();
            file.Close();
        }

        // Counts finished recordings; the object is then deactivated, which stops FixedUpdate.
        PathCreator.instance.alcount++;      //完成的数量
        gameObject.SetActive(false);
    }

    float Round(float data)
    {
        return Round(data, iDotCount);
    }

    float Round(float data, int count)
    {
        // Rounds by formatting with "f" plus count and parsing the string back, e.g. count 1 turns
        // 34.56 into "34.6".
        string aa = data.ToString("f" + count);
        return float.Parse(aa);
    }

    void CheckDirectory(string sDirectory)
    {
        if (!Directory.Exists(sDirectory))
        {
            Directory.CreateDirectory(sDirectory);
        }
    }
}
