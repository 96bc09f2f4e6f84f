/*
 * Loads the title scene and checks its buttons, the back key, the GameFeat object and its icon
 * ads, and the walking figure. After Start is tapped the title ignores further taps and loads
 * select; Tutrial saves stage 0 and loads the game with no stage. The GameFeat object kept from
 * the first load outlives scene changes, and activation is logged once.
 */
using UnityEngine;
using Xunit;

public class TitleTests : SceneTest
{
    [Fact]
    public void StartClicksStopsPollingAndLoadsSelectHalfASecondLater()
    {
        Load("title");
        Do("wait 0.6");
        Do("tap Start");
        // Start plays the click once, and the later tap on Other opens no wall.
        Assert.Equal(new[] { "Play" }, Find("GUItouch").audio.played);
        Do("tap Other");
        Assert.DoesNotContain(Wall, Debug.lines);
        Assert.Equal("title", Application.loadedLevelName);
        Do("wait 0.2");
        // The select scene is loaded within 0.2 s of the tap.
        Assert.Equal("select", Application.loadedLevelName);
    }

    [Fact]
    public void TutorialSavesStageZeroAndLoadsGameWithNoStage()
    {
        Load("title");
        Do("wait 0.6");
        Do("tap Tutrial");
        // Stage 0 is saved at once; the game follows after between 0.2 s and 0.4 s, with no
        // enemies.
        Assert.Equal(0, PlayerPrefs.GetInt("selectStage", 1));
        Do("wait 0.2");
        Assert.Equal("title", Application.loadedLevelName);
        Do("wait 0.2");
        Assert.Equal("game", Application.loadedLevelName);
        Assert.Empty(GameObject.FindGameObjectsWithTag("enemy"));
    }

    [Fact]
    public void OtherOpensTheWallAndTheTitleKeepsTakingTaps()
    {
        Load("title");
        Do("wait 0.6");
        Do("tap Other");
        // After Other the title still takes taps, so Start loads select.
        Assert.Contains(Wall, Debug.lines);
        Do("tap Start");
        Do("wait 0.4");
        Assert.Equal("select", Application.loadedLevelName);
    }

    [Fact]
    public void BackExitsThroughAidOnlyAfterHalfASecond()
    {
        Load("title");
        Do("back");
        Do("wait 0.4");
        // Back is ignored at 0 s and at 0.4 s; only the press at 0.5 s exits through aid.
        Do("back");
        Assert.DoesNotContain("aid: aidExitbyBackButton", Debug.lines);
        Do("wait 0.1");
        Do("back");
        Assert.Contains("aid: aidExitbyBackButton", Debug.lines);
    }

    [Fact]
    public void TitleStartSpeedsTheRunAndActivatesGameFeatOnce()
    {
        string activate = "java: jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin.activateGF(" + Activity + ", True, True, True)";
        Load("title");
        Do("wait 0.6");
        // The title makes the figure's run animation play at double speed.
        Assert.Equal(2, Find("figure").animation["run"].speed);
        GameObject gameFeat = Find("GameFeatObj");
        Do("tap Start");
        Do("wait 0.8");
        // Going to select and back keeps the first GameFeatObj.
        Assert.Same(gameFeat, Find("GameFeatObj"));
        Assert.Contains("level title", Do("tap Bt_return"));
        // The title's own copy has destroyed itself: with the first one hidden, none is left.
        gameFeat.SetActive(false);
        Assert.Null(Find("GameFeatObj"));
        // Only one activateGF call is logged over both title loads.
        Assert.Single(Debug.lines, line => line == activate);
    }

    [Fact]
    public void IconAdsAreSetAlongTheTopInFifthsOfTheScreen()
    {
        Load("title");
        Do("wait 0.1");
        GameFeatObj gameFeat = Find("GameFeatObj").GetComponent<GameFeatObj>();
        Debug.lines.Clear();
        // Icon setup logs one init, four icons 192 by 60 at x 192, 384, 576 and 768 along the top,
        // then a load, before the hide and show calls.
        gameFeat.iconAdVisible();
        gameFeat.invisibleIconAd();
        gameFeat.visibleIconAd();
        string plugin = "java: jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin.";
        Assert.Equal(new[] {
            plugin + "initIconAd(" + Activity + ")",
            plugin + "setIconAd(" + Activity + ", 192, 60, 192, 0)",
            plugin + "setIconAd(" + Activity + ", 192, 60, 384, 0)",
            plugin + "setIconAd(" + Activity + ", 192, 60, 576, 0)",
            plugin + "setIconAd(" + Activity + ", 192, 60, 768, 0)",
            plugin + "loadIconAd(" + Activity + ")",
            plugin + "invisibleIconAd(" + Activity + ")",
            plugin + "visibleIconAd(" + Activity + ")" }, Debug.lines);
    }

    [Fact]
    public void WalkerTurnsBackAtItsLimitsAndOnStageObjects()
    {
        Load("title");
        Do("wait 1");
        Transform figure = Find("figure").transform;
        ConHuman walker = figure.GetComponent<ConHuman>();
        // After 1 s the figure stands at x = 5 facing +x.
        Assert.Equal(5, figure.position.x, 3);
        Assert.Equal(1, figure.forward.x, 3);

        // Past x = 25 it turns and is pulled back to 24.
        figure.position = new Vector3(24.95f, 2, 15);
        Do("wait 0.1");
        Assert.Equal(-5, walker.moveX);
        // It is pulled back to 24 and then walks back 0.2 in the remaining time, reaching 23.8
        // while facing -x.
        Assert.Equal(23.8, figure.position.x, 3);
        Assert.Equal(-1, figure.forward.x, 3);

        GameObject rock = new GameObject("rock");
        rock.tag = "stageObj";
        rock.AddComponent<Collider>().isTrigger = true;
        // A trigger tagged "stageObj" stands 2 behind the figure; walking at 5 it reaches it
        // within 0.3 s and turns to +x.
        rock.transform.position = new Vector3(21.8f, 2, 15);
        Do("wait 0.3");
        Assert.Equal(5, walker.moveX);

        // The larger of the two sets the speed; past z = 15 + 5 it turns and is pulled back to 19.
        walker.moveX = 3;
        walker.moveY = 5;
        figure.position = new Vector3(0, 2, 19.95f);
        Do("wait 0.02");
        Assert.Equal(5, figure.GetComponent<CharacterController>().velocity.magnitude, 3);
        Do("wait 0.02");
        Assert.Equal(-5, walker.moveY);
        Assert.InRange(figure.position.z, 19, 19.1);
    }
}
