/*
 * Drives the game scene through scripted waits, holds and taps and checks what the run does over
 * time: the countdown, steering, the moving rotation point, enemy hits, penalties, game over,
 * stage clear and the end buttons. Play stores the chosen stage in PlayerPrefs before loading, so
 * the scene reads it at load. Stops counts "Finish"-tagged objects, which these tests use as the
 * number of penalties that took effect. The timings come from the run of stage 1 with no input.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// With no input the run of stage 1 hits enemy1 at about 5.5 s, enemy2 at 6.4 s, hitObj at 7.2 s,
// the penalty at 8.7 s and the goal at 10.7 s.
public class GameTests : SceneTest
{
    static void Play(int stage)
    {
        // The stage has to be saved before the level loads; the game scene picks it from
        // "selectStage".
        PlayerPrefs.SetInt("selectStage", stage);
        Load("game");
    }

    static int Stops() { return GameObject.FindGameObjectsWithTag("Finish").Length; }

    [Fact]
    public void TheStageLoadsAndTheSceneStartsHidden()
    {
        Play(3);
        Do("wait 0.1");
        Assert.NotNull(Find("Stage3(Clone)"));
        // None of the end-of-run objects exist while the run is still going.
        foreach (string name in new[] { "goal", "particle_clear", "Bt_other", "Bt_retry", "Bt_next", "Bt_select" })
            Assert.Null(Find(name));
        Assert.Equal(0, Stops());
        // Each enemy must share its mesh with some object tagged "stage".
        Mesh[] meshes = GameObject.FindGameObjectsWithTag("stage").Select(g => g.GetComponent<MeshFilter>().mesh).ToArray();
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy"))
            Assert.Contains(enemy.GetComponent<MeshFilter>().mesh, meshes);
        Assert.Equal("nend: Hide", Debug.lines.Last());
    }

    [Fact]
    public void TheCountdownStartsThePipesTheMusicAndTheRun()
    {
        Play(1);
        // At 0.9 s the pipe clips are set but no sound has played; se_kidou and the "start" clip
        // come by 1.1 s.
        Do("wait 0.9");
        Animation pipe = Find("pipe").animation;
        Assert.Same(Game.control.anime_start, pipe["start"].clip);
        Assert.Same(Game.control.anime_change, pipe["change"].clip);
        Assert.Same(Game.control.anime_end, pipe["end"].clip);
        Assert.Empty(Game.control.audio.played);
        Do("wait 0.2");
        Assert.Equal(new[] { "se_kidou" }, Game.control.audio.played);
        Assert.Equal("start", pipe.playing);
        AudioSource bgm = Find("bgm").audio;
        Do("wait 2.8");
        // The run speed is still 0 at 3.9 s and reaches 10, with the music, by 4.2 s.
        Assert.Equal(0, Game.rotPoint.speed);
        Assert.Empty(bgm.played);
        Do("wait 0.3");
        Assert.Equal(10, Game.rotPoint.speed);
        Assert.Equal(new[] { "Play" }, bgm.played);
        Do("wait 2.8");
        Assert.Equal("start", pipe.playing);
        Do("wait 0.1");
        Assert.Equal("change", pipe.playing);
        // The "start" clip gives way to "change" between 7.0 s and 7.1 s, played at 0.3 speed.
        Assert.Equal(.3f, pipe["change"].speed);
    }

    /// <summary>
    /// The player's roll in degrees about the z axis, measured from the world x axis to its right
    /// vector.
    /// </summary>
    static double Angle(Transform t) { return Math.Atan2(t.right.y, t.right.x) * 180 / Math.PI; }

    [Fact]
    public void SteeringTurnsThePlayerByRotSpeedOnceTheRunStarts()
    {
        Play(1);
        Transform player = Game.control.transform;
        // Steering during the countdown leaves the player unturned.
        Do("hold right 1");
        Assert.Equal(0, Angle(player), 3);
        Do("wait 3.1");
        Do("hold right 0.5");
        // Half a second at the default rotSpeed of 90 turns the player by 45 degrees, and the same
        // time to the left turns it back.
        Assert.Equal(45, Angle(player), 1);
        Do("hold left 0.5");
        Assert.Equal(0, Angle(player), 1);
    }

    [Fact]
    public void RotPointCentresOnTheWallsAndMovesAlongZ()
    {
        Play(1);
        Do("wait 0.1");
        Transform point = Game.rotPoint.transform;
        point.position = new Vector3(2, 1, 0);
        // One frame is enough for the point to recentre between the walls.
        Engine.Frame();
        // The mean of the hits at (2, ±4.5) and (±4.5, 1).
        Assert.Equal(1, point.position.x, 3);
        Assert.Equal(.5, point.position.y, 3);
        // By 4.2 s the point has moved back to x = 0.
        Do("wait 4.2");
        Assert.Equal(0, point.position.x, 3);
        float z = point.position.z;
        Do("wait 1");
        // At speed 10 the point moves 10 along z in one second.
        Assert.Equal(z + 10, point.position.z, 3);
    }

    [Fact]
    public void AnEnemyHitSpeedsUpTheRunAndBreaksTheEnemy()
    {
        Play(1);
        Do("wait 5.6");
        GameObject enemy = Find("enemy1");
        Assert.Contains("se_hit", Game.control.audio.played);
        // The hit at about 5.5 s raises speed from 10 to 11 and rotSpeed from 90 to 95.
        Assert.Equal(11, Game.rotPoint.speed);
        Assert.Equal(95, Game.control.rotSpeed);
        Assert.False(enemy.GetComponent<MeshRenderer>().enabled);
        Assert.False(enemy.collider.enabled);
        Transform piece = enemy.transform.GetChild(0);
        Assert.StartsWith("break", piece.name);
        // The first child is a break piece, placed at the enemy and scaled to 0.5.
        Assert.Equal(enemy.transform.position, piece.position);
        Assert.Equal(.5f, piece.localScale.x);

        // The caps hold, and an enemy wider than 15 breaks into smaller pieces.
        GameObject wide = Find("enemy2");
        wide.transform.localScale = new Vector3(20, 3, 20);
        Game.rotPoint.speed = 100;
        Game.control.rotSpeed = 500;
        // Made 20 wide, enemy2 reaches the player in this one frame and breaks, so its pieces are
        // scaled to 0.2.
        Engine.Frame();
        Assert.Equal(100, Game.rotPoint.speed);
        Assert.Equal(500, Game.control.rotSpeed);
        Assert.Equal(.2f, wide.transform.GetChild(0).localScale.x);
        Do("wait 4.9");
        // Both broken enemies are still present at 10.5 s and gone by 10.6 s.
        Assert.NotNull(Find("enemy2"));
        Do("wait 0.1");
        Assert.Null(Find("enemy1"));
        Assert.Null(Find("enemy2"));
    }

    [Fact]
    public void PenaltiesOneSecondApartStopTheRunAtTheThird()
    {
        Play(1);
        Do("wait 0.1");
        iTweenEvent itween = Game.control.itween;
        // Two extra penalty pieces, "tooSoon" at 40 and "third" at 70, join the stage's own hitObj
        // and penalty.
        Game.Piece("tooSoon", "penalty", 40, null);
        Game.Piece("third", "penalty", 70, null);
        Do("wait 7.3");
        // At 7.4 s the hitObj penalty has made the first stop.
        Assert.Equal(1, Stops());
        Do("wait 0.3");
        Assert.Contains("se_damage", Game.control.audio.played);
        // The se_damage penalty at 7.7 s comes too soon after that one: it adds no stop and
        // doesn't replay the tween.
        Assert.Equal(1, Stops());
        Assert.Equal(1, itween.played);
        Do("wait 1.2");
        // The stage's penalty at 8.7 s makes the second stop.
        Assert.Equal(2, Stops());
        Assert.Equal(2, itween.played);
        // The third stop ends the run: speed drops to 0, the retry buttons appear, the ad icon
        // shows and the pipe plays "end".
        Assert.Contains("shown: Bt_other Bt_retry Bt_select | selectStage 1, clearStage 0 | speed 0.0, rotSpeed 105, stops 3", Do("wait 2.1"));
        Assert.True(NendAdIcon.Instance.shown);
        Assert.Equal("end", Find("pipe").animation.playing);
    }

    [Fact]
    public void HitObjTouchingConColIsAPenalty()
    {
        Play(1);
        Do("wait 7.4");
        Assert.Contains("se_damage2", Game.control.audio.played);
        Assert.Equal(1, Stops());
    }

    [Fact]
    public void TheRunClearsTheStageAndOffersTheNextUpToForty()
    {
        PlayerPrefs.SetInt("clearStage", 5);
        Play(1);
        // At 11 s the goal is shown but no button yet; the buttons come by 13 s.
        Assert.Contains("shown:  |", Do("wait 11"));
        Assert.NotNull(Find("goal"));
        Assert.NotNull(Find("particle_clear"));
        Assert.NotNull(Find("breakGoal10(Clone)"));
        Assert.Contains("se_goal", Game.control.audio.played);
        Assert.True(NendAdIcon.Instance.shown);
        Assert.Equal("end", Find("pipe").animation.playing);
        // clearStage stays at 5 after clearing stage 1, so it is never lowered.
        Assert.Contains("shown: Bt_other Bt_next Bt_select | selectStage 1, clearStage 5 | speed 0.0", Do("wait 2"));
        Play(40);
        // Clearing stage 40 raises clearStage to 40 and offers no Bt_next.
        Assert.Contains("shown: Bt_other Bt_select | selectStage 40, clearStage 40", Do("wait 13"));
    }

    [Fact]
    public void OtherAndNextAfterAClearAndTheBackKey()
    {
        Play(1);
        Do("wait 13");
        Do("tap Bt_other");
        Assert.Contains(Wall, Debug.lines);
        Do("tap Bt_next");
        // Bt_next saves the following stage before the game reloads it.
        Assert.Equal(2, PlayerPrefs.GetInt("selectStage", 1));
        Do("wait 0.4");
        Assert.NotNull(Find("Stage2(Clone)"));
        Assert.Contains("level select", Do("back"));
    }

    [Fact]
    public void RetryAfterAGameOverAndSelectAfterAClear()
    {
        Play(1);
        Do("wait 0.1");
        // With hitObj and the stage's penalty this is the third stop, so the run ends before 11 s.
        Game.Piece("third", "penalty", 70, null);
        Do("wait 11");
        Do("tap Bt_retry");
        // A retry resets the stops to 0 and rotSpeed to 90.
        Assert.Contains("level game | shown:  | selectStage 1, clearStage 0 | speed 0.0, rotSpeed 90, stops 0", Do("wait 0.4"));
        Do("wait 13");
        Do("tap Bt_select");
        // Leaving for the select scene hides the ad icon.
        Assert.False(NendAdIcon.Instance.shown);
        Assert.Contains("level select", Do("wait 0.4"));
    }

    [Fact]
    public void ConDirectionFacesThePlayerAsItMoves()
    {
        Play(1);
        Do("wait 5");
        Transform arrow = Find("ConDirection").transform;
        Vector3 expected = (Game.control.transform.position - arrow.position).normalized;
        // Only the y and z parts are checked: the arrow turns to point from itself towards the
        // player.
        Assert.Equal(expected.y, arrow.forward.y, 3);
        Assert.Equal(expected.z, arrow.forward.z, 3);
    }
}
