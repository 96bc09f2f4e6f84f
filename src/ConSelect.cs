/*
 * Runs the stage-select screen by polling touches on a timer instead of every frame. Awake
 * collects the stage buttons and adds changeText to each button's first child. Start then finds
 * the arrow buttons, reads the saved clear progress and sets which arrows and stages show. After a
 * 0.3 s wait it casts a ray through the touch every 0.03 s. The arrows page the shared stage
 * buttons by renaming them 20 up or down, return goes to the title scene, and any other hit saves
 * its name as the chosen stage and loads the game. Once polling has begun, the Android back key
 * also returns to the title.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[System.SerializableAttribute]
public class ConSelect : MonoBehaviour
{
    private bool oneTopFlg;
    private Ray ray;
    private RaycastHit hit;
    private Vector3 touchPos;
    private GameObject bt_next;
    private GameObject bt_pre;
    private GameObject[] stage;
    private bool loopFlg;
    /// <summary>
    /// Current page of stage buttons, starting at 1; each arrow hit moves it by one.
    /// </summary>
    private byte page;
    /// <summary>
    /// Highest playable stage number: the saved clear count plus one.
    /// </summary>
    private int clearStage;
    private bool updateOnFlg;
    public ConSelect()
    {
        loopFlg = true;
        page = 1;
    }
    public virtual void Awake()
    {
        // Every tagged stage button, filled in Awake so that Start's methods can use it.
        stage = GameObject.FindGameObjectsWithTag("stage");
        setStageText();
    }
    public virtual System.Collections.IEnumerator Start()
    {
        init();
        settingSelect();
        yield return new WaitForSeconds(0.3f);
        updateOnFlg = true;
        while (loopFlg)
        {
            touchSetting();
            rayHit();
            yield return new WaitForSeconds(0.03f);
        }
    }
    public virtual void Update()
    {
        if (updateOnFlg && Application.loadedLevelName == "select" && Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            Application.LoadLevel("title");
        }
    }
    public virtual void init()
    {
        // Fixed screen point that touchSetting aims at whenever no new touch is being read.
        touchPos = new Vector3(999, 999, 999);
        bt_next = GameObject.Find("Bt_next");
        bt_pre = GameObject.Find("Bt_pre");
    }
    public virtual void touchSetting()
    {
        // oneTopFlg clears only once every finger has lifted, so a held touch is read on a single
        // poll; later polls cast through touchPos instead.
        if(Input.touchCount == 0)
        {
            oneTopFlg = false;
        }
        if (Input.touchCount >= 1 && !oneTopFlg)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            oneTopFlg = true;
        }
        else
        {
            ray = Camera.main.ScreenPointToRay(touchPos);
        }
    }
    public virtual void rayHit()
    {
        // 1024 is 1 << 10, so only colliders on layer 10 are hit.
        int layerMask = 1024;
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask))
        {
            // The sound plays for any hit on that layer, before the name is checked.
            audio.Play();
            if (hit.transform.gameObject.name == "Bt_next")
            {
                page++;
                changeStageText(true);
                arrowActive();
            }
            else
            {
                if (hit.transform.gameObject.name == "Bt_pre")
                {
                    page--;
                    changeStageText(false);
                    arrowActive();
                }
                else
                {
                    if (hit.transform.gameObject.name == "Bt_return")
                    {
                        Application.LoadLevel("title");
                    }
                    else
                    {
                        // Any other name is taken as a stage number, and changeScene parses it, so
                        // such buttons must be named with an integer.
                        StartCoroutine(changeScene(hit.transform.gameObject.name));
                    }
                }
            }
        }
    }
    public virtual void gamefeatShow()
    {
        AndroidJavaObject gfapp = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
        gfapp.Call("show", activity);
    }
    public virtual void settingSelect()
    {
        // Example: a saved clearStage of 5 gives 6, so stages 1 through 6 show and 7 upward are
        // hidden.
        clearStage = PlayerPrefs.GetInt("clearStage", 0) + 1;
        arrowActive();
        invisibleStage();
    }
    public virtual void arrowActive()
    {
        // 40 stages at 20 buttons a page: Bt_next while a next page is left, Bt_pre past page 1.
        bt_next.SetActive(page * 20 < 40);
        bt_pre.SetActive(page > 1);
    }
    public virtual System.Collections.IEnumerator changeScene(string m_name)
    {
        // Saved before the 0.3 s wait and the game scene load.
        PlayerPrefs.SetInt("selectStage", int.Parse(m_name));
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevel("game");
    }
    public virtual void invisibleStage()
    {
        foreach (GameObject m_stg in stage)
        {
            if (clearStage < int.Parse(m_stg.name))
            {
                m_stg.SetActive(false);
            }
            else
            {
                m_stg.SetActive(true);
            }
        }
    }
    public virtual void changeStageText(bool m_up)
    {
        TextMesh txtm;
        foreach (GameObject m_stg in stage)
        {
            if (m_up)
            {
                // Names double as stage numbers: paging up turns buttons 1 to 20 into 21 to 40,
                // and the label text is set to the new name.
                m_stg.name = (int.Parse(m_stg.name) + 20).ToString();
                txtm = (TextMesh)m_stg.transform.GetChild(0).GetComponent(typeof(TextMesh));
                txtm.text = m_stg.name;
            }
            else
            {
                m_stg.name = (int.Parse(m_stg.name) - 20).ToString();
                txtm = (TextMesh)m_stg.transform.GetChild(0).GetComponent(typeof(TextMesh));
                txtm.text = m_stg.name;
            }
        }
        // Visibility is checked again against clearStage because the stage numbers just changed.
        invisibleStage();
    }
    public virtual void setStageText()
    {
        foreach (GameObject m_stg in stage)
        {
            m_stg.transform.GetChild(0).gameObject.AddComponent(typeof(changeText));
        }
    }
    
    
    public virtual void Main()
    {
    }
}
