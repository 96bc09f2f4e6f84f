/*
 * Loads the stage select scene and checks which stage buttons are shown, that locked stages ignore
 * taps, that the arrows page through the stages and that the return button and back key go to the
 * title. The cleared stage count saved in PlayerPrefs sets how many buttons are unlocked, each one
 * past the highest cleared stage.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectTests : SceneTest
{
    /// <summary>
    /// "1 2 ... 20", the labels of the first page.
    /// </summary>
    static readonly string FirstPage = string.Join(" ", Enumerable.Range(1, 20));

    [Fact]
    public void LabelsShowTheNamesAndEachClearedStageUnlocksTheNext()
    {
        Load("select");
        // With nothing cleared only stage 1 is open; clearing 3 opens 1 to 4.
        Assert.Contains("shown: 1 Bt_next Bt_return |", Do("wait 0.1"));
        PlayerPrefs.SetInt("clearStage", 3);
        Load("select");
        Assert.Contains("shown: 1 2 3 4 Bt_next Bt_return |", Do("wait 0.1"));
        foreach (GameObject button in Game.buttons.Take(20))
            Assert.Equal(button.name, button.transform.GetChild(0).GetComponent<TextMesh>().text);
    }

    [Fact]
    public void AShownStageIsChosenAndALockedOneIsNot()
    {
        PlayerPrefs.SetInt("clearStage", 3);
        Load("select");
        Do("wait 0.4");
        AudioSource click = Find("ConSelect").audio;
        // buttons[4] is stage 5, locked while clearStage is 3, so the touch plays no click.
        Game.Touch(Game.ScreenPoint(Game.buttons[4]), .1f);
        Do("wait 0.4");
        Assert.Empty(click.played);
        Do("tap 2");
        Assert.Equal(new[] { "Play" }, click.played);
        Assert.Equal(2, PlayerPrefs.GetInt("selectStage", 1));
        // The choice is saved at once, but the game scene loads only after a short delay.
        Assert.Equal("select", Application.loadedLevelName);
        Do("wait 0.2");
        Assert.Equal("game", Application.loadedLevelName);
    }

    [Fact]
    public void ArrowsTurnThePageOfStages()
    {
        PlayerPrefs.SetInt("clearStage", 25);
        Load("select");
        Assert.Contains("shown: " + FirstPage + " Bt_next Bt_return |", Do("wait 0.4"));
        // Page two relabels the same 20 buttons 21 to 40 and shows 21 to 26 with clearStage 25.
        Assert.Contains("shown: 21 22 23 24 25 26 Bt_pre Bt_return |", Do("tap Bt_next"));
        Assert.Equal("40", Game.buttons[19].transform.GetChild(0).GetComponent<TextMesh>().text);
        Assert.Contains("shown: " + FirstPage + " Bt_next Bt_return |", Do("tap Bt_pre"));
        Assert.Equal("20", Game.buttons[19].transform.GetChild(0).GetComponent<TextMesh>().text);
    }

    [Fact]
    public void ReturnAndTheBackKeyLoadTheTitle()
    {
        Load("select");
        Do("wait 0.4");
        Assert.Contains("level title", Do("tap Bt_return"));
        Load("select");
        Do("wait 0.4");
        Assert.Contains("level title", Do("back"));
    }

    [Fact]
    public void GamefeatShowOpensTheWall()
    {
        Load("select");
        Do("wait 0.1");
        Find("ConSelect").GetComponent<ConSelect>().gamefeatShow();
        Assert.Contains(Wall, Debug.lines);
    }
}
