using UnityEngine;
using Xunit;

// The engine is global state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a new run of the example's scenes.
public abstract class SceneTest
{
    protected const string Activity = "com.unity3d.player.UnityPlayer.currentActivity";
    protected const string Wall = "java: jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController.show(" + Activity + ")";

    protected SceneTest()
    {
        Engine.Reset();
        GameFeatObj.initFlg = false;
        Game.Setup();
    }

    protected static void Load(string level)
    {
        Application.LoadLevel(level);
        Engine.Frame();
    }

    protected static string Do(string command) { return Game.Command(command); }
    protected static GameObject Find(string name) { return GameObject.Find(name); }
}
