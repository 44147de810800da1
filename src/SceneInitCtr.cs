/*
 * On Awake, either at once or after m_fDelay seconds through Invoke, clones each prefab in
 * m_ObjNormal unconditionally. Each prefab in m_ObjOnlyOne is cloned only when no object with its
 * name exists yet. Every clone is named after its prefab.
 */
using UnityEngine;

public class SceneInitCtr : MonoBehaviour
{

    public GameObject[] m_ObjNormal;
    public GameObject[] m_ObjOnlyOne;

    public float m_fDelay = 0;
    void Awake()
    {
        if (m_fDelay > 0) { Invoke("Init", m_fDelay); }
        else { Init(); }
    }

    void Init()
    {
        for (int i = 0; i < m_ObjNormal.Length; i++)
        {
            GameObject obj = Instantiate(m_ObjNormal[i]) as GameObject;
            obj.name = m_ObjNormal[i].name;
        }
        for (int i = 0; i < m_ObjOnlyOne.Length; i++)
        {
            // This check works because clones get the prefab's name instead of Unity's "(Clone)"
            // suffix. GameObject.Find only sees active objects.
            if (GameObject.Find(m_ObjOnlyOne[i].name) == null)
            {
                GameObject obj = Instantiate(m_ObjOnlyOne[i]) as GameObject;
                obj.name = m_ObjOnlyOne[i].name;
            }
        }
    }
}
