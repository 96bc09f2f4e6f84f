/*
 * Drives the title screen's touch buttons by polling every 0.03 s after a 0.5 s start delay. Each
 * poll builds a ray the same way as the select screen and starts a rayHit coroutine that checks
 * for a hit within 20 units. Start goes to the select scene, and Tutrial saves stage 0 and loads
 * the game. Other calls show on an Android Java object, passing the current activity. The first
 * two clear loopFlg, so polling ends before their scene load. Once polling has started, the
 * Android back key calls Aid.aidExitbyBackButton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[System.SerializableAttribute]
public class GUItouch : MonoBehaviour
{
    private bool oneTopFlg;
    private Ray ray;
    private RaycastHit hit;
    private Vector3 touchPos;
    private bool loopFlg;
    private bool updateOnFlg;
    public GUItouch()
    {
        loopFlg = true;
    }
    public virtual System.Collections.IEnumerator Start()
    {
        init();
        yield return new WaitForSeconds(0.5f);//なんとなく時間を短縮してる
        updateOnFlg = true;
        while (loopFlg)
        {
            touchSetting();
            // rayHit runs as its own coroutine so that its 0.5 s wait before a scene load doesn't
            // stall this loop.
            StartCoroutine(rayHit());
            yield return new WaitForSeconds(0.03f);
        }
    }
    public virtual void Update()
    {
        if (updateOnFlg && Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            Aid.aidExitbyBackButton();
        }
    }
    public virtual void init()
    {
        touchPos = new Vector3(999, 999, 999);
    }
    public virtual void touchSetting()
    {
        if(Input.touchCount == 0)
        {
            oneTopFlg = false;
        }
        // Only the first poll of a new touch casts from the pointer; every other poll aims at
        // touchPos.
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
    public virtual System.Collections.IEnumerator rayHit()
    {
        // There is no layer mask here, so any collider within 20 units can be hit.
        if (Physics.Raycast(ray, out hit, 20))
        {
            if (hit.transform.gameObject.name == "Start")
            {
                audio.Play();
                // Ends the Start loop at its next check, so no further touches are read during the
                // wait.
                loopFlg = false;
                //なんとなくタイム短縮しとる
                yield return new WaitForSeconds(0.5f);
                Application.LoadLevel("select");
            }
            else
            {
                //チュートリアルを押したときに通れ
                if (hit.transform.gameObject.name == "Tutrial")
                {
                    audio.Play();
                    loopFlg = false;
                    PlayerPrefs.SetInt("selectStage", 0);//ステージ切り替わりの処理
                    //なんとなくタイム短縮しとる
                    yield return new WaitForSeconds(0.5f);
                    Application.LoadLevel("game");
                }
                else
                {
                    if (hit.transform.gameObject.name == "Other")
                    {
                        gfThread();
                        gamefeatShow();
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
    public virtual void gfThread()
    {
    }
    
    public virtual void Main()
    {
    }
}
