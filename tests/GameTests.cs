/*
 * Drives the game with Program.Run commands, the same path the console example takes, then checks
 * the printed screen and the engine's objects. Each test starts from a freshly loaded home scene
 * with the clock at normal speed, and each frame is 0.02 s. The tests expect the head to move 30
 * canvas units per 0.2 s at normal pace. Helpers read local positions, label text, tag counts and
 * saved results, and Treat drops a food copy where the head will pass.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Engine state is static: one class, so the tests run one at a time, each from the home scene.
public class GameTests
{
    public GameTests()
    {
        // Time.timeScale is static and multiplies every frame's clock, so it is set back to 1
        // before each scene load.
        Time.timeScale = 1;
        Program.Load();
    }

    static string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        // A fresh writer per call, so the returned text holds only what these commands printed.
        Console.SetOut(output);
        Array.ForEach(commands, Program.Run);
        return output.ToString();
    }

    static string At(string name)
    {
        Transform t = GameObject.Find(name).transform;
        // Local values, which under the canvas are already canvas units.
        return t.localPosition.x + " " + t.localPosition.y + " " + t.rotation.eulerAngles.z;
    }

    static string Label(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>
    /// Prefabs are out of the scene, so only placed copies count.
    /// </summary>
    static int Count(string tag) { return Engine.All<Image>().Count(i => i.tag == tag); }

    /// <summary>
    /// Order is lasts, lastl, bests, bestl: "40 4 40 4" means score 40 and length 4, both last and
    /// best.
    /// </summary>
    static string Saved() { return string.Join(" ", new[] { "lasts", "lastl", "bests", "bestl" }.Select(k => PlayerPrefs.GetInt(k, 0))); }

    // Puts a treat, or a bonus, in the head's first column at canvas height y, as CreatFood places one.
    static void Treat(float y, bool bonus = false)
    {
        GameObject prefab = bonus ? CreatFood.Instance.jiafen : CreatFood.Instance.icecreams[0];
        // Instantiate puts it at world (0, y × 0.02), and SetParent keeps that under creatFood,
        // which sits at the origin with scale 1; the head at canvas (0, 60) is world (0, 1.2), the
        // same point as Treat(60).
        MonoBehaviour.Instantiate(prefab, new Vector2(0, y * Program.Scale), Quaternion.identity).transform.SetParent(GameObject.Find("creatFood").transform);
    }

    [Fact]
    public void HomeShowsSavedResultsAndResetsChoices()
    {
        PlayerPrefs.SetInt("lastl", 2);
        PlayerPrefs.SetInt("lasts", 20);
        PlayerPrefs.SetInt("bestl", 5);
        PlayerPrefs.SetInt("bests", 90);
        Run("yellow", "free");
        // The reload must show the saved results and undo the yellow and free choices.
        Program.Load();
        Assert.Equal("上次：长度2，得分20", Label("lastScore"));
        Assert.Equal("最好：长度5，得分90", Label("bestScore"));
        Assert.Equal("blue bianjie", PlayerPrefs.GetString("color", "") + " " + PlayerPrefs.GetString("moshi", ""));
    }

    [Fact]
    public void ChosenColourDressesHeadAndBody()
    {
        // "yellow" also switches the blue toggle off, which must leave yellow stored.
        Assert.Contains("snake: yellow head", Run("yellow", "play"));
        // From 30, three 0.2 s steps of 30 reach 60, 90 and 120, eating each treat.
        Treat(60);
        Treat(90);
        Treat(120);
        Run("wait 0.6");
        Assert.Equal(new[] { "yellow 1", "yellow 2", "yellow 1" }, Engine.All<Image>().Where(i => i.tag == "body").Select(i => i.sprite.name));
    }

    [Fact]
    public void FreeModeWrapsThroughAnEdgeAndWallModeDiesThere()
    {
        // Eight steps from 30 would reach 270, the up edge's line; free mode puts the head at -240
        // and hides the edge images.
        string screen = Run("free", "play", "wait 1.6");
        Assert.DoesNotContain("up:", screen);
        Assert.DoesNotContain("sound: die", screen);
        Assert.Equal("0 -240 0", At("snake"));
        Program.Load();
        Assert.Contains("sound: die", Run("wall", "play", "wait 1.6", "wait 1"));
        Assert.Equal("0 270 0", At("snake"));
    }

    [Fact]
    public void PlayButtonOpensThePlayScene()
    {
        Run("play");
        Assert.Null(GameObject.Find("home"));
        Assert.Equal("0 30 0", At("snake"));
    }

    [Fact]
    public void SnakeStepsTurnsRefusesReversalAndSpeedsUpWithSpace()
    {
        // The s press would reverse the upward heading, so the head just steps up.
        Run("play", "s", "wait 0.2");
        Assert.Equal("0 60 0", At("snake"));
        // d turns right: rotation -90, and x grows by 30.
        Run("d", "s", "wait 0.2");
        Assert.Equal("30 60 -90", At("snake"));
        // With space held, 0.32 s gives three steps, from 30 to 120.
        Run("space down", "wait 0.32");
        Assert.Equal("120 60 -90", At("snake"));
        Run("space up", "wait 0.16");
        Assert.Equal("150 60 -90", At("snake"));
        Run("wait 0.04");
        Assert.Equal("180 60 -90", At("snake"));
    }

    [Fact]
    public void TreatEveryThreeSecondsWhileFewerThanFive()
    {
        Run("free", "play");
        // No treat reaches this column.
        GameObject.Find("snake").transform.localPosition = new Vector3(480, 0, 0);
        // 2.9 s is 145 frames, before the first treat; by 6.4 s two have come.
        Run("wait 2.9");
        Assert.Equal(0, Count("food"));
        Run("wait 3.5");
        Assert.Equal(2, Count("food"));
        Assert.Equal(2, CreatFood.Instance.count);
        CreatFood.Instance.count = 5;
        Run("wait 3.5");
        Assert.Equal(2, Count("food"));
    }

    [Fact]
    public void EatingScoresGrowsAndTheSegmentFollows()
    {
        Run("play");
        // One treat counted, so eating it must bring the count to 0.
        CreatFood.Instance.count = 1;
        Treat(60);
        Treat(90, true);
        Assert.Contains("sound: eat", Run("wait 0.2"));
        Assert.Equal("    长  度：\n1", Label("length"));
        Assert.Equal("    得  分：\n10", Label("score"));
        Assert.Equal(0, CreatFood.Instance.count);
        // The next step eats the bonus at 90, and the new segment takes the head's last place, (0,
        // 60).
        Run("wait 0.2");
        Assert.Equal("0 60 0", At("blue 1(Clone)"));
        Assert.InRange(text.Instance.score, 50, 100);
    }

    [Fact]
    public void RunningIntoItsBodyDiesSavesTheResultAndRestarts()
    {
        PlayerPrefs.SetInt("bests", 0);
        Run("play");
        // Treats at 60, 90, 120 and 150: 0.8 s eats all four, for length 4, score 40 and the head
        // at 150.
        for (int y = 60; y <= 150; y += 30)
        {
            Treat(y);
        }
        // Then right to (30, 150), down to (30, 120) and left into a segment at (0, 120), facing
        // 90.
        string screen = Run("wait 0.8", "d", "wait 0.2", "s", "wait 0.2", "a", "wait 0.2", "wait 1");
        Assert.Contains("sound: die", screen);
        Assert.Contains("DieBoom(Clone)", screen);
        Assert.Equal("0 120 90", At("snake"));
        Assert.Equal("40 4 40 4", Saved());
        // After the restart, a lower score is the last result, not the best.
        Run("wait 2.8");
        Assert.Equal("0 0 40 4", Saved());
    }

    [Fact]
    public void StageTextAndColourFollowScoreBands()
    {
        // Totals of 199, 200, 500 and 800 give stages 1 to 4; each wait 0 runs the frame that
        // shows them.
        Run("play");
        string stages = "";
        foreach (int gain in new[] { 199, 1, 300, 300 })
        {
            text.Instance.UpdateUI(gain);
            Run("wait 0");
            stages += Label("level") + text.Instance.BG.color + " ";
        }
        Assert.Equal("阶段1#FFFFFF 阶段2#9EFF87 阶段3#99FEFF 阶段4#FFA099 ", stages);
    }

    [Fact]
    public void PauseHoldsSnakeTreatsAndKeys()
    {
        // Four paused seconds: no step, no treat though one is due at 3 s, and the d and space
        // presses are ignored.
        Assert.Contains("zanting: go on", Run("play", "pause", "wait 4", "d", "space down"));
        Assert.Equal("0 30 0", At("snake"));
        Assert.Equal(0, Count("food"));
        // On resuming, the head steps up to 60, so the d press had no effect.
        Assert.Contains("zanting: pause", Run("pause", "wait 0.2"));
        Assert.Equal("0 60 0", At("snake"));
    }

    [Fact]
    public void HomeButtonShowsTheLastResult()
    {
        Run("play");
        Treat(60);
        // Eats the treat at 60 for length 1 and score 10 before leaving through the home button.
        Run("wait 1.6", "pause", "home");
        Assert.Equal("上次：长度1，得分10", Label("lastScore"));
        // The new game steps at normal pace, so leaving from pause left the clock running.
        Run("play", "wait 0.2");
        Assert.Equal("0 60 0", At("snake"));
    }
}
