/*
 * Fades the fish body's skinned mesh, and an optional Additions mesh, in and out by animating the
 * float shader property _Transparency in Update. Start records the material's value, sets it to 0
 * and fades back up. DoTransparent fades from the current value to 0 and then hides the Body
 * object.
 */
using UnityEngine;

public class TransparentCut : MonoBehaviour
{
    float startTransTime = 0;
    bool startTrans = false;
    float startUnTransTime = 0;
    bool startUnTrans = false;
    float oricolora = 0;
    float nowcolora = 0;
    float startTransColor = 0;
    float lastOffsetX = 0;
    float lastOffsetY = 0;
    float BTransTime = 1;           //默认渐隐时间
    float BUnTransTime = 1;         //默认渐显时间
    float transTime = 1;            //当前循环的渐隐时间
    float unTransTime = 1;          //当前循环的渐显时间
    string propertyname = "_Transparency";
    public bool test = false;

    SkinnedMeshRenderer m_smrRenderer;
    SkinnedMeshRenderer m_smrRendererAdd;
    Material m_mMaterial;
    Material m_mMaterialAdd;
    public Particle system;

    /// <summary>
    /// Start does its setup only when this is false; otherwise no material is cached and Update
    /// returns every frame.
    /// </summary>
    bool closed = true;
    float xx = 0.003f;
    float yy = 0.05f;
    void Awake()
    {
    }
    

	// Use this for initialization
	void Start () {
        if (closed)
        {
            return;
        }
        Transform tFishBody = transform.FindChild("FishBody");
	    if (tFishBody)
        {
            m_smrRenderer = tFishBody.FindChild("Body").GetComponent<SkinnedMeshRenderer>();
            if (m_smrRenderer)
            {
                // sharedMaterial is written directly, so every renderer that shares this material
                // changes with it.
                m_mMaterial = m_smrRenderer.sharedMaterial;
            }
            Transform tAdditions = tFishBody.FindChild("Additions");
            if (tAdditions)
            {
                m_smrRendererAdd = tAdditions.GetComponent<SkinnedMeshRenderer>();
                if (m_smrRendererAdd)
                {
                    m_mMaterialAdd = m_smrRendererAdd.sharedMaterial;
                }
            }
            
        }
        
        // Without a Body material nothing fades, and Update exits early.
        if (!m_mMaterial)
        {
            return;
        }

        // The original value is the fade-in target.
        oricolora = m_mMaterial.GetFloat(propertyname);
        nowcolora = 0;
        SetColorA(nowcolora);
        DoUnTransparent();
	}

    void SetColorA(float value)
    {
        if (m_mMaterial)
        {
            m_mMaterial.SetFloat(propertyname, value); 
        }
        if (m_smrRendererAdd)
        {
            m_mMaterialAdd.SetFloat(propertyname, value);
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (!m_mMaterial)
        {
            return;
        }
        if (startTrans)
        {
            if (Time.time < startTransTime + transTime)
            {
                // Linear from the captured start value: starting at 0.8 over 1 s reads 0.6 after
                // 0.25 s.
                nowcolora = startTransColor * (1 - (Time.time - startTransTime) / transTime);
                SetColorA(nowcolora);
            }
            else
            {
                // When time is up the value is pinned to 0; a zero duration lands here on the
                // first frame, so no division happens.
                SetColorA(0);
                startTrans = false;
                m_smrRenderer.gameObject.SetActive(false);  //彻底消失时隐藏
            }
        }
        // Both fades can be active at once; the fade-in runs second, so its value is the one left
        // for the frame.
        if (startUnTrans)
        {
            if (Time.time < startUnTransTime + unTransTime)
            {
                // Ramps from 0 to the original value: original 1 over 1 s reads 0.5 after 0.5 s.
                nowcolora = oricolora * (Time.time - startUnTransTime) / unTransTime;
                SetColorA(nowcolora);
            }
            else
            {
                SetColorA(oricolora);
                startUnTrans = false;
            }
        }

	}

    /// <summary>
    /// 使渐显
    /// </summary>
    public void DoUnTransparent()
    {
        DoUnTransparent(BUnTransTime);
    }
    public void DoUnTransparent(float time)
    {
        unTransTime = time;
        startUnTransTime = Time.time;
        startUnTrans = true;
    }

    /// <summary>
    /// 使渐隐，基于当前Alpha值
    /// </summary>
    public void DoTransparent()
    {
        DoTransparent(BTransTime);
    }
    public void DoTransparent(float time)
    {
        // Starting from nowcolora lets a fade-out begin partway through a fade-in without a jump.
        startTransColor = nowcolora; 
        transTime = time;
        startTransTime = Time.time;
        startTrans = true;
    }
}
