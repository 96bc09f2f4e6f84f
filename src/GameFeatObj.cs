/*
 * Keeps one object alive across scene loads that sets up an Android ad plugin and shows icon ads.
 * The first instance to run Start sets the static flag, starts the plugin and survives scene
 * changes, and any later instance destroys itself. The ad methods use the plugin and activity that
 * init_GF stores, so init_GF has to run first.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameFeatObj : MonoBehaviour {

	// 個数はぜったいシングルトン
	[NonSerialized]
	public static bool initFlg = false;

	//Android用
	private int yoko;
	private int tate;
	private AndroidJavaClass plugin;
	private AndroidJavaClass unityPlayer;
	private AndroidJavaClass gfAppController;
	private AndroidJavaObject activity;
	private bool IconAdFlg;

	public virtual void Awake ()
    {
		// Android上での、バナー位置決定
		yoko = Screen.width/5;
		tate = Screen.height/9;

	}

	public virtual void Start ()
	{
		if(!initFlg)
		{
			initFlg = true;
			init_GF();
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	// Update is called once per frame
	public virtual void Update (){
	
	}

	public virtual void OnLevelWasLoaded (){

	}

	public virtual void init_GF ()
	{
		//プラグインを呼ぶ
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin = new AndroidJavaClass( "jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		//プラグイン初期化
		plugin.CallStatic("activateGF", activity, true, true, true);
	}

	public virtual void iconAdVisible ()
	{
		plugin.CallStatic("initIconAd",activity);
		// Four icons of one slot size sit in a row at y 0, at x = yoko to 4 × yoko, which is 216,
		// 432, 648 and 864 on a 1080-wide screen.
		plugin.CallStatic("setIconAd", activity, yoko, tate, yoko, 0);
		plugin.CallStatic("setIconAd", activity, yoko, tate, yoko*2, 0);
		plugin.CallStatic("setIconAd", activity, yoko, tate, yoko*3, 0);
		plugin.CallStatic("setIconAd", activity, yoko, tate, yoko*4, 0);
		plugin.CallStatic("loadIconAd",activity);
	}

	public virtual void invisibleIconAd ()
	{
		plugin.CallStatic("invisibleIconAd",activity);
	}

	public virtual void visibleIconAd ()
	{
		plugin.CallStatic("visibleIconAd",activity);
	}

}
