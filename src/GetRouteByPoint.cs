/*
 * Records the route a moving object takes and writes it to disk. StartRun starts a CurveByPoint on
 * the same object, turns on sampling, and does the same for every child that has this component.
 * FixedUpdate then appends a scaled, rounded offset from the origin on each physics step. When the
 * curve reports completion, MoveDoneCallBack stops sampling, writes a server file and a client
 * file, runs the stored callback and passes the completion on to the children. The path ID is
 * parsed from the object's name in Start, so Start must have run before Createtxt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class GetRouteByPoint : MonoBehaviour {
    /// <summary>
    /// Holds the last distinct sample and its sample index, which are used to tag repeated samples.
    /// </summary>
    private struct StPointLine
    {
        public int iPointID;
        public Vector3 v3Point;
    }
    public enum EmPathType
    { 
        small,
        big,
        huge,
        special,
        scene,
        group
    }
    //仅用来编辑路径是否附带父节点
    public bool m_bIncludeSelf = true;
    /// <summary>
    /// The enum's name chooses the server subfolder, and its numeric value chooses the client file
    /// prefix.
    /// </summary>
    public EmPathType m_emPathType;
    private List<Vector3> m_liRoute = new List<Vector3>();
    private List<int> m_liLastPointID = new List<int>();
    private int m_iPathID;

    private int m_iCurPointID = 0;
    private StPointLine m_SPLLast;
    private Vector3 m_v3OriginPos;
    private bool m_bBegin;
    private int m_iDefultCountPrint = 1;
    //记录打印了多少个点
    private int m_iCurCountP;    
    //自定义精度，取小数点后几位
    private int m_iDotCount = 1;
    void Start()
    {
        SetOrigin(new Vector3(0, 72, 0));
        m_SPLLast = new StPointLine();
        // Throws FormatException if the object's name is not an integer.
        m_iPathID = int.Parse(transform.name);
    }
    void FixedUpdate( )
    {
        if (m_bBegin)
        {
            m_iCurCountP++;
            // With m_iDefultCountPrint at 1, every physics step is recorded; a larger value would
            // record every Nth step.
            if (m_iCurCountP % m_iDefultCountPrint == 0)
            {
                m_iCurCountP = 0;
                //精简掉小数点后面的数据，只保留整数
                Vector3 v3Temp = new Vector3(Round((transform.position.x - m_v3OriginPos.x) * 10),
                    Round((m_v3OriginPos.y - transform.position.y) * 10),
                    Round((transform.position.z - m_v3OriginPos.z) * 10));
                m_liRoute.Add(v3Temp);
                int iTemp = 0;
                //如果这个点和上个点重复，则这个点的来源就是上个点的来源（不可以直接写成当前，因为两个点的顺序不一定一一对应）
                if (v3Temp == m_SPLLast.v3Point)
                {
                    iTemp = m_SPLLast.iPointID-2;
                }
                else
                {
                    m_SPLLast.v3Point = v3Temp;
                    m_SPLLast.iPointID = m_iCurPointID;
                }
                m_liLastPointID.Add(iTemp);
                m_iCurPointID++;
            }
        }
    }

    /// <summary>
    /// This callback is invoked once, after this object's own files are written. Children started
    /// by StartRun get no callback.
    /// </summary>
    Action AcCallBack;
    public void StartRun(Action acCallBack=null)
    {
        AcCallBack = acCallBack;
        m_bBegin = true;
        CurveByPoint cbp = gameObject.GetComponent<CurveByPoint>();
        if (cbp)
        {
            cbp.StartMove(MoveDoneCallBack);
        }
        // Children start sampling in the same call, but they only stop when this object's
        // MoveDoneCallBack reaches them.
        foreach (Transform trChild in transform)
        {
            GetRouteByPoint grbp = trChild.GetComponent<GetRouteByPoint>();
            if (grbp)
            {
                grbp.StartRun();
            }
        }        
    }
    public void SetOrigin(Vector3 v3OriginPos)
    {
        m_v3OriginPos = v3OriginPos;
    }
    public void MoveDoneCallBack()
    {
        m_bBegin = false;
        if (m_bIncludeSelf)
        {
            Createtxt();
        }
        if (AcCallBack != null)
        {
            AcCallBack();
        }        
        foreach (Transform trChild in transform)
        {
            GetRouteByPoint grbp = trChild.GetComponent<GetRouteByPoint>();
            if (grbp)
            {
                grbp.MoveDoneCallBack();
            }            
        }

    }
    public void Createtxt()
    {
        //生成两份不同格式的数据，分别用于服务器和客户端
        string sDir4Server = System.Environment.CurrentDirectory + "/Path/Server/path/" + m_emPathType.ToString() + "/";
        string context4Server = (sDir4Server + m_iPathID.ToString()) + ".dat";
        CheckDirectory(sDir4Server);
        // If the file already exists, an "a" is added to the name instead (3.dat becomes 3a.dat).
        // If that file exists too, nothing is written for the server.
        if (File.Exists(context4Server))
        {
            context4Server = context4Server.Replace(".dat", string.Empty);
            context4Server += "a.dat";
            Debug.Log("ServerfileExist:" + context4Server);
        }
        if (!File.Exists(context4Server))
        {
            FileStream fs = new FileStream(context4Server, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);
            // Index 0, the sample taken on the first step, is skipped. Each line holds x, y, z and
            // the tag in parentheses.
            for (int i = 1; i < m_liRoute.Count; ++i)
            {
                sw.WriteLine("(" + m_liRoute[i].x + "," + m_liRoute[i].y + "," + m_liRoute[i].z + "," + m_liLastPointID[i] + ")");
            }
            sw.Close();
            fs.Close();
        }


        string sDir4Client = System.Environment.CurrentDirectory + "/Path/Client/";
        // The client file name uses the enum's numeric value, so small with ID 3 gives 0_3.txt.
        string tmpPath1 = sDir4Client + (int)m_emPathType + "_" + m_iPathID + ".txt";
        CheckDirectory(sDir4Client);
        if (File.Exists(tmpPath1))
        {
            tmpPath1 = tmpPath1.Replace(".txt", string.Empty);
            tmpPath1 += "a.txt";
            Debug.Log("ClientfileExist:" + tmpPath1);
        }
        if (!File.Exists(tmpPath1))
        {
            FileStream fs = new FileStream(tmpPath1, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);
            for (int i = 1; i < m_liRoute.Count; ++i)
            {
                sw.WriteLine("(" + m_liRoute[i].x + "," + m_liRoute[i].y + "," + m_liRoute[i].z + "," + m_liLastPointID[i] + ")");
            }
            sw.Close();
            fs.Close();
        }

    }
    void CheckDirectory(string sDirectory)
    {
        if (!Directory.Exists(sDirectory))
        {
            Directory.CreateDirectory(sDirectory);
        }
    }

    float Round(float data)
    {
        return Round(data, m_iDotCount);
    }
    float Round(float data, int count)
    {
        // Rounds by formatting with the fixed-point specifier and parsing the result back; for
        // example, 12.34 with count 1 becomes "12.3".
        string result = data.ToString("f" + count);
        return float.Parse(result);
    }
}
