/*
 * Exports a formation layout on request. Ticking m_bGetPos makes the next Update clear the flag
 * and run GetPos once. GetPos walks each group under m_trFathers, reads the group's YuZhenMsg, and
 * builds one entry per member with its offset from the group's reference point, fish type, path,
 * staggered delay and layer. Createtxt then writes the scene duration followed by one line per
 * entry to a shape file named by m_iShapeID.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class GetShapePos : MonoBehaviour {

    private struct LinePoint
    {
        public Vector3 v3Point;
        public int iFishType;
        public string sName;
        public int iPathID;
        public float fDelay;
        public int iLayer;
    }

    List<LinePoint> m_liOffsetPos;
    public Transform m_trFathers;
    public int m_iShapeID;
    public float m_fSceneDuration=30;//30秒退出场景

    int m_iDotCount = 0;
    public bool m_bGetPos;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (m_bGetPos)
        {
            m_bGetPos = false;
            GetPos();
        }
	}

    void GetPos()
    {
       
        m_liOffsetPos = new List<LinePoint>();
        int iFather=0;
        foreach (Transform trF in m_trFathers)
        {            
            // Every child of m_trFathers needs a YuZhenMsg, because ym is dereferenced straight
            // away.
            YuZhenMsg ym = trF.GetComponent<YuZhenMsg>();
            Vector3 v3Temp = Vector3.zero;
            if (ym.m_bHasPix)
            {                
                v3Temp = ym.m_trReferencePoint.position;
            }
            float fDelayCurrent = 0;
            foreach (Transform trP in trF)
            {
                LinePoint lp = new LinePoint();
                if (ym.m_bHasPix)
                {
                    // Offsets are taken from the reference point with y negated. Groups without
                    // m_bHasPix store a zero offset for every member.
                    lp.v3Point = (trP.position - v3Temp);
                    lp.v3Point.y *= -1;
                }else
                {
                    lp.v3Point = Vector3.zero;
                }
                lp.iFishType = ym.m_iFishType;
                lp.sName = trF.name + "_" + trP.name;
                lp.iPathID = ym.m_iPathID;
                // Members are staggered in child order; for example, m_fDelay 1 and m_fDelayPer
                // 0.2 give 1, 1.2 and 1.4.
                lp.fDelay = ym.m_fDelay + fDelayCurrent;
                lp.iLayer = ym.m_iLayer;
                m_liOffsetPos.Add(lp);                
                fDelayCurrent += ym.m_fDelayPer;
            }
            iFather++;
        }
        Createtxt();
    }
    void Createtxt()
    {
        string sid = m_iShapeID.ToString();
        string tmpPath1 = "Path/Shape/" + "shape_" + sid;
        string sDir = System.Environment.CurrentDirectory;
        string sContext = sDir + "/" + tmpPath1;
        sContext += ".txt";
        Debug.Log(sContext);
        {
            // If shape_<id>.txt exists, the output goes to shape_<id>a.txt instead, after deleting
            // any older copy. The first file is therefore kept, and the "a" file holds the latest
            // export.
            if (File.Exists(sContext))
            {
                sContext = sContext.Replace(".txt", string.Empty);
                sContext += "a.txt";
                Debug.Log("serverfileExist:" + tmpPath1);
                if (File.Exists(sContext))
                {
                    File.Delete(sContext);
                }
            }
            if (!File.Exists(sContext))
            {
                // The Path/Shape folder must already exist, because FileStream does not create
                // directories.
                FileStream fs = new FileStream(sContext, FileMode.Create, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);
                //下行的时间代表整个场景的时间
                sw.WriteLine(m_fSceneDuration.ToString());
                for (int i = 0; i < m_liOffsetPos.Count; ++i)
                {                    
                    // Coordinates are scaled by 10 and rounded through FormatConvert.Round with
                    // m_iDotCount (0) digits; the delay is rounded to one digit.
                    sw.WriteLine("(" 
                        + Round(m_liOffsetPos[i].v3Point.x * 10) + "," 
                        + Round(m_liOffsetPos[i].v3Point.y * 10) + "," 
                        +Round(m_liOffsetPos[i].v3Point.z * 10) + "," 
                        +m_liOffsetPos[i].iFishType + "," 
                        + m_liOffsetPos[i].iPathID + "," 
                        +Round(m_liOffsetPos[i].fDelay, 1) + "," 
                        +m_liOffsetPos[i].iLayer + ")");
                }
                sw.Close();
                fs.Close();
            }
        }

    }
    float Round(float data)
    {
        return FormatConvert.Round(data, m_iDotCount);
    }
    float Round(float data, int iDotCount)
    {
        return FormatConvert.Round(data,  iDotCount);
    }
    
}
