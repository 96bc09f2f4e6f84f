/*
 * Runs one stage of a game in which the player's object is steered by touch while rpChash.speed
 * drives it forward. Awake loads the stage prefab and Start finds the scene objects, then steps
 * through three phases: a countdown coroutine, a play loop that polls touches every 0.03 s, and a
 * result loop that waits for a GUI button. OnTriggerEnter changes speed, applies penalties and
 * detects the goal. The flags loopFlg, velocityFlg, ignissionFlg and guiTouched carry state
 * between the coroutines, Update and the trigger handler. Stage progress is kept in the
 * PlayerPrefs keys "selectStage" and "clearStage".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CameraRelativeControl : MonoBehaviour
{
    public RotPoint rpChash;

    Transform thisTransform;
    GameObject bt_other;
    GameObject bt_next;
    GameObject bt_retry;
    GameObject bt_select;
    GameObject goal;
    Camera GUIcamera;

    bool oneTopFlg;
    Ray ray;
    RaycastHit hit;
    Vector3 touchPos;
    Transform particlesTrs;

    public bool loopFlg;
    public bool velocityFlg = true;
    bool gameoverFlg;
    bool guiTouched;
    bool ignissionFlg;

    public AudioClip se_select;
    public AudioClip se_goal;
    public AudioClip se_start;
    public AudioClip se_ready;
    public AudioClip se_hit;
    public AudioClip se_damage;
    public AudioClip se_damage2;
    public AudioClip se_kidou;

    GameObject[] stopObj;
    int stopCount;
    float penaltyInterval;

    public int rotSpeed = 90;

    GameObject[] pipeObjs;

    public AnimationClip anime_change;
    public AnimationClip anime_start;
    public AnimationClip anime_end;

    public GameObject bgm;

    public iTweenEvent itween;

    public virtual void Awake() { stageBurn(); }

    public virtual void init()
    {
        // The ray is aimed at this fixed point whenever it is not aimed at a new touch.
        touchPos = new Vector3(999, 999, 999);
        GUIcamera = GameObject.Find("GUICamera").camera;
        bt_other = GameObject.Find("Bt_other");
        bt_retry = GameObject.Find("Bt_retry");
        bt_next = GameObject.Find("Bt_next");
        bt_select = GameObject.Find("Bt_select");
        goal = GameObject.Find("goal");
        stopObj = GameObject.FindGameObjectsWithTag("Finish");

        goal.SetActive(false);
        btVisible(false, false, false, false);
        particlesTrs = GameObject.Find("particle_clear").transform;
        particlesTrs.gameObject.SetActive(false);

        foreach (var item in stopObj)
            item.SetActive(false);

        // Needs at least one "stage"-tagged object when any enemy exists: Range(0, 0) returns 0
        // and stages[0] would then throw.
        GameObject[] stages = GameObject.FindGameObjectsWithTag("stage");
        GameObject[] enemys = GameObject.FindGameObjectsWithTag("enemy");

        foreach (var enemy in enemys)
        {
            // The integer overload excludes the upper bound, so the index runs from 0 to
            // stages.Length - 1.
            int rnd = UnityEngine.Random.Range(0, stages.Length);
            enemy.GetComponent<MeshFilter>().mesh = stages[rnd].GetComponent<MeshFilter>().mesh;
        }
    }

    public virtual IEnumerator Start()
    {
        thisTransform = GetComponent<Transform>();
        // init runs after Awake's stageBurn, so the instantiated stage is already in the scene
        // when it searches by tag.
        init();
        NendAdIcon.Instance.Hide();

        // Holds the object still until countDown sets loopFlg, about 4 s later.
        rpChash.speed = 0;
        StartCoroutine_Auto(countDown());
        while (!loopFlg)
            yield return new WaitForSeconds(.1f); 
        rpChash.speed = 10;
        
        // Only reaching the goal clears loopFlg; after a game over velocityFlg is false but this
        // loop keeps running, so the retry and select buttons still respond.
        while (loopFlg)
        {
            touchSetting();
            // oneTopFlg stays true for the whole touch, but touchSetting aims the ray at the touch
            // only on the poll where the touch is first seen.
            if(oneTopFlg && !guiTouched)
                StartCoroutine_Auto(rayHit());

            yield return new WaitForSeconds(.03f);
        }
        NendAdIcon.Instance.Show();
        clearEffect();
        endAnime();
        velocityFlg = false;
        yield return new WaitForSeconds(2);

        nextStageSetting();
        while (!guiTouched)
        {
            touchSetting();
            if (oneTopFlg)
                StartCoroutine_Auto(rayHit());
            yield return new WaitForSeconds(.03f);
        }
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        // Hit objects hide their meshes, burst into debris and are destroyed after 5 s; outRag
        // disables their collider, so one object triggers this only once.
        if (col.tag == "enemy" || col.tag == "penalty" || col.tag == "hitObj")
        {
            if (col.tag == "enemy" || col.tag == "hitObj")
            {
                audio.pitch = UnityEngine.Random.Range(.7f, 1.2f);
                audio.PlayOneShot(se_hit);
                // Example: after 82 hits rotSpeed goes from 90 to 500 and then stays capped.
                rpChash.speed += 1;
                if (rpChash.speed > 100) rpChash.speed = 100;
                rotSpeed += 5;
                if (rotSpeed > 500) rotSpeed = 500;
            }
            else
            {
                // With a float bound, Range returns a float pitch between 1.2 and 2.
                audio.pitch = UnityEngine.Random.Range(1.2f, 2);
                audio.PlayOneShot(se_damage);
                penalty();
            }

            Component[] components;
            components = col.GetComponentsInChildren(typeof(MeshRenderer));
            foreach (MeshRenderer item in components)
                item.enabled = false;

            outRag(col.gameObject);
            Destroy(col.gameObject, 5);
        }
        else if (col.name == "GoalObj" && velocityFlg)
        {
            audio.pitch = 1.5f;
            loopFlg = false;
            outGoalPiece(col.gameObject);
        }
    }

    public virtual void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
            Application.LoadLevel("select");

        // The decrement stops once the value is below zero, and penalty() acts only while it is
        // negative.
        if (penaltyInterval >= 0)
            penaltyInterval -= Time.deltaTime;

        if (ignissionFlg)
        {
            // Screen.width / 2 is integer division; on a 1080-pixel screen, a touch at x = 540 or
            // more turns the object +rotSpeed degrees per second about z, and anything left of it
            // turns it the other way.
            if (Input.touchCount > 0 && velocityFlg)
                if (Input.GetTouch(0).position.x >= Screen.width / 2)
                    thisTransform.Rotate(new Vector3(0,0,rotSpeed) * Time.deltaTime);
                else
                    thisTransform.Rotate(new Vector3(0,0,-rotSpeed) * Time.deltaTime);

            if (!velocityFlg)
            {
                // Speed falls by 20 per second, so from 10 it reaches the 0.1 snap in about half a
                // second.
                rpChash.speed -= 20 * Time.deltaTime;
                if(rpChash.speed<.1f)
                    rpChash.speed = 0;
            }
        }
    }

    /// <summary>
    /// Argument order is other, select, next, retry.
    /// </summary>
    public virtual void btVisible(bool m_oth, bool m_sel, bool m_nex, bool m_try)
    {
        bt_other.SetActive(m_oth);
        bt_select.SetActive(m_sel);
        bt_next.SetActive(m_nex);
        bt_retry.SetActive(m_try);
    }

    public virtual IEnumerator countDown()
    {
        // pipeObjs is filled before the first yield, which lets endAnime rely on it once Start has
        // begun this coroutine.
        pipeObjs = GameObject.FindGameObjectsWithTag("pipe");

        // The clips are registered under the names that countDown and endAnime later cross-fade to.
        foreach (GameObject tmpPipe in pipeObjs)//初期アニメーション設定
        {
            tmpPipe.AddComponent(typeof(Animation));
            tmpPipe.animation.AddClip(anime_start, "start");
            tmpPipe.animation.AddClip(anime_change, "change");
            tmpPipe.animation.AddClip(anime_end, "end");
        }

        yield return new WaitForSeconds(1);
        // Timeline: 1 s wait, start animation, 3 s wait, then steering and the play loop are
        // enabled and music starts, and after 3 s more the pipes cross-fade to "change" at 0.3
        // speed.
        audio.PlayOneShot(se_kidou,.6f);

        foreach (GameObject tmpPipe in pipeObjs)
        {
            tmpPipe.animation.CrossFade("start");
        }
        yield return new WaitForSeconds(3);
        
        loopFlg = true;
        ignissionFlg = true;
        bgm.audio.Play();
        yield return new WaitForSeconds(3);

        foreach (GameObject tmpPipe in pipeObjs)
        {
            tmpPipe.animation["change"].speed = 0.3f;
            tmpPipe.animation.CrossFade("change");
        }
    }

    public virtual void touchSetting()
    {
        // With no touch, oneTopFlg resets so that the next touch counts as new.
        if (Input.touchCount == 0)
        {
            oneTopFlg = false;
            ray = GUIcamera.ScreenPointToRay(touchPos);
        }

        // Only the first poll of a touch aims the ray at the touch position; while the same touch
        // is held, later polls aim it back at touchPos.
        if (Input.touchCount >= 1 && !oneTopFlg)
        {
            ray = GUIcamera.ScreenPointToRay(Input.mousePosition);
            oneTopFlg = true;
        }
        else
            ray = GUIcamera.ScreenPointToRay(touchPos);

    }

    public virtual IEnumerator rayHit()
    {
        // 1 << 10 = 1024, so the cast tests only layer 10, up to 50 units away.
        int layerMask = 1 << 10; //10レイヤー
        if (Physics.Raycast(ray, out hit, 50, layerMask))
        {
            audio.pitch = 1;

            if (hit.transform.gameObject.name == "Bt_next")
            {
                guiTouched = true;
                // Example: a stored 5 becomes 6; with no key the default 1 becomes 2. The value is
                // saved before the reload so the next stage reads it.
                int tmpInt = PlayerPrefs.GetInt("selectStage", 1) + 1;
                PlayerPrefs.SetInt("selectStage", tmpInt);
                PlayerPrefs.Save();
                audio.PlayOneShot(se_select);
                yield return new WaitForSeconds(.5f);
                Application.LoadLevel("game");
            }
            else if (hit.transform.gameObject.name == "Bt_retry")
            {
                guiTouched = true;
                audio.PlayOneShot(se_select);
                yield return new WaitForSeconds(.5f);
                Application.LoadLevel("game");
            }
            else if (hit.transform.gameObject.name == "Bt_select")
            {
                audio.PlayOneShot(se_select);
                guiTouched = true;
                NendAdIcon.Instance.Hide();
                yield return new WaitForSeconds(.5f);
                Application.LoadLevel("select");
            }
            else if (hit.transform.gameObject.name == "Bt_other")
            {
                gfThread();
                gamefeatShow();
            }
            else if (hit.transform.gameObject.name == "Bt_return")
            {
                Aid.showDialog();
                Application.LoadLevel("select");
            }
        }
    }

    public virtual void gamefeatShow()
    {
        // Builds the Java controller through AndroidJavaObject and calls its "show" method with
        // the Unity player's current activity.
        var appController = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
        var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var activity = player.GetStatic<AndroidJavaObject>("currentActivity");
        appController.Call("show", activity);
    }

    public virtual void gfThread()
    {
    }

    public virtual void nextStageSetting()
    {
        int tmpSelectStage = PlayerPrefs.GetInt("selectStage", 1);
        int tmpClear = PlayerPrefs.GetInt("clearStage", 0);
        // Stage 40 hides the next button, as with no further stage.
        if (tmpSelectStage == 40)
            btVisible(true, true, false, false);
        else
            btVisible(true, true, true, false);

        // clearStage keeps the highest selected stage: select 7 with clear 5 stores 7, and select
        // 3 leaves it at 5.
        if (tmpSelectStage > tmpClear) PlayerPrefs.SetInt("clearStage", tmpSelectStage);
        StartCoroutine_Auto(popupAid(tmpSelectStage));
    }

    public virtual IEnumerator popupAid(int m_stg)
    {
        yield return new WaitForSeconds(.7f);
        // Range(1, 4) gives 1 to 3, so the dialog shows one time in three; past stage 15, Range(1,
        // 3) gives 1 or 2, making it one time in two.
        byte aidRnd = (byte)UnityEngine.Random.Range(1, 4);
        if (m_stg > 15) aidRnd = (byte)UnityEngine.Random.Range(1,3);
        if (aidRnd == 1) Aid.showDialog();
    }

    public virtual void stageBurn()
    {
        int tmpStage = PlayerPrefs.GetInt("selectStage", 1);
        int i = 0;

        // Only the pass where i equals the stored stage instantiates, so "selectStage" 3 loads
        // "Stage/Stage3" once, and a stored value of 0 or less loads nothing.
        while (i < tmpStage)
        {
            i++;
            if (tmpStage == i) myInstantiate("Stage/Stage" + tmpStage);
        }
    }

    public virtual void myInstantiate(string m_src) { Instantiate(Resources.Load(m_src, typeof(GameObject))); }

    public virtual void clearEffect()
    {
        goal.SetActive(true);
        particlesTrs.gameObject.SetActive(true);
        audio.PlayOneShot(se_goal);
    }

    public virtual void checkGameOver()
    {
        // The buttons are shown on every call, but the dialog roll, ad icon and end animation run
        // only on the first.
        btVisible(true, true, false, true);
        if (!gameoverFlg)
        {
            gameoverFlg = true;
            StartCoroutine_Auto(popupAid(1));
            NendAdIcon.Instance.Show();
            endAnime();
        }
    }

    public virtual void se_hitObj()
    {
        audio.pitch = 1;
        audio.PlayOneShot(se_damage2);
    }

    public virtual void penalty()
    {
        //3回ペナルティ食らうとゲームオーバー
        if (velocityFlg && !(penaltyInterval >= 0))
        {
            itween.Play();
            penaltyInterval = 1;
            stopObj[stopCount].SetActive(true);
            stopCount++;
            if (stopCount == 3)
            {
                checkGameOver();
                velocityFlg = false;
            }
        }
    }

    public virtual void outRag(GameObject m_obj)
    {
        string breakSize = null;

        // Used only for enemies, picking one of three debris prefabs evenly.
        byte rnd = (byte)UnityEngine.Random.Range(0, 3);
        if (m_obj.tag == "penalty")
            breakSize = "breakPenalty10";
        else if (m_obj.tag == "hitObj")
            breakSize = "breakHit10";
        else if (rnd == 0)
            breakSize = "breakCube10";
        else if (rnd == 1)
            breakSize = "breakCube8";
        else if (rnd == 2)
            breakSize = "breakCube";

        GameObject tmpBreakCube = (GameObject)Instantiate(Resources.Load(breakSize, typeof(GameObject)));
        tmpBreakCube.transform.parent = m_obj.transform;
        tmpBreakCube.transform.localPosition = Vector3.zero;

        // Large parents (x scale above 15) get smaller debris in local scale.
        if (m_obj.transform.localScale.x > 15)
            tmpBreakCube.transform.localScale = new Vector3(.2f, .2f, .2f);
        else
            tmpBreakCube.transform.localScale = new Vector3(.5f, .5f, .5f);

        // Forces scale with the truncated speed: a speed of 12.7 gives 12 and a forward push of
        // 1200; the random integer ranges give -30 to 29 sideways and 50 to 499 upward.
        int speed = (int)rpChash.speed;
        m_obj.collider.enabled = false;

        Component[] components;
        components = tmpBreakCube.GetComponentsInChildren(typeof(Rigidbody));
        foreach (Rigidbody item in components)
        {
            item.AddRelativeForce(new Vector3(UnityEngine.Random.Range(-30, 30) * speed, UnityEngine.Random.Range(  50,  500), 0));
            item.AddForce        (new Vector3(0, 0, 100 * speed));
            item.AddTorque       (new Vector3(UnityEngine.Random.Range(-50,  50) * speed, UnityEngine.Random.Range(-50,  50) * speed, UnityEngine.Random.Range(-50,  50) * speed));
        }
    }

    public virtual void outGoalPiece(GameObject m_obj)
    {
        // Same burst as outRag, but with one fixed prefab, scale 0.2 and a weaker forward push of
        // 60 per unit of speed.
        GameObject tmpBreakCube = (GameObject)Instantiate(Resources.Load("breakGoal10", typeof(GameObject)));
        tmpBreakCube.transform.parent = m_obj.transform;
        tmpBreakCube.transform.localPosition = Vector3.zero;
        tmpBreakCube.transform.localScale = new Vector3(.2f,.2f,.2f);

        int speed = (int)rpChash.speed;
        m_obj.collider.enabled = false;

        Component[] components;
        components = tmpBreakCube.GetComponentsInChildren(typeof(Rigidbody));
        foreach (Rigidbody item in components)
        {
            item.AddRelativeForce(new Vector3(UnityEngine.Random.Range(-30, 30) * speed, UnityEngine.Random.Range(50, 500), 0));
            item.AddForce(new Vector3(0, 0, 60*speed));
            item.AddTorque(new Vector3(UnityEngine.Random.Range(-50, 50) * speed, UnityEngine.Random.Range(-50, 50) * speed, UnityEngine.Random.Range(-50, 50) * speed));
        }
    }

    public virtual void endAnime()
    {
        foreach (GameObject tmpPipe in pipeObjs)
        {
            // The one-second cross-fade blends the pipes from their current clip into "end".
            tmpPipe.animation.CrossFade("end",1);
        }
    }
}
