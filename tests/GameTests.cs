/*
 * Drives the game headlessly through a Host that takes semicolon-separated commands (joystick
 * moves, waits in seconds, bomb, remote and taps such as replay, next, pause or shop) and answers
 * with a one-line state summary. Each test calls Start first, which points saved progress at a new
 * temporary file, seeds the random generator and keeps the new Host in m_Host, so Run talks to it.
 * The recorded scripts steer the player through map 1 by timing alone, so changing speeds, delays
 * or the map layout breaks them. Printed captures console output for the refusals the host writes
 * there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game lives in static state (the scene, the singletons), so one test runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Breaks the first box: the bomb goes at (2,1) and the player waits at (1,2), out of its reach.
    const string BreakBox = "wait 1; move -1 0; wait 0.4; move 0 0; bomb; move 1 0; wait 0.4; move 0 -1; wait 0.5; move 0 0";
    /// <summary>
    /// Used after BreakBox: walks the player back from its waiting cell and stops it, ready for a
    /// second bomb.
    /// </summary>
    const string BackToBox = "move 0 1; wait 0.5; move -1 0; wait 0.4; move 0 0";
    /// <summary>
    /// Breaks the box, waits, returns and bombs again, then steps aside; the test expects the green
    /// jelly dead by the end, which rests on its patrol timing.
    /// </summary>
    const string KillGreen = BreakBox + "; wait 4; " + BackToBox + "; bomb; move 1 0; wait 0.4; move 0 -1; wait 0.5; move 0 0; wait 2";
    /// <summary>
    /// Runs after KillGreen from where that script leaves the player, and ends with the player at
    /// cell (7,1).
    /// </summary>
    const string KillBlue = "move 0 1; wait 0.5; move -1 0; wait 2.6; move 0 -1; wait 1.24; move 0 0; bomb; move 0 1; wait 2.5";

    /// <summary>
    /// Run always uses this host; a Host built with new and not stored here leaves Run on the
    /// earlier one.
    /// </summary>
    Host m_Host;

    // A fresh game on saved progress of its own, with the random rolls fixed.
    Host Start(params string[] args)
    {
        // A unique file per test, so progress saved in one test never reaches another.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "gridbomb-" + Guid.NewGuid() + ".json");
        // The fixed seed makes the pickup rolled from the first box repeat from run to run.
        UnityEngine.Random.InitState(7);
        return m_Host = new Host(args);
    }

    /// <summary>
    /// Pieces keep their surrounding spaces and go to the host in order; only the state after the
    /// last piece is returned.
    /// </summary>
    string Run(string commands)
    {
        // Split always yields at least one piece, so this is always overwritten.
        string state = null;
        foreach (string command in commands.Split(';'))
        {
            state = m_Host.Run(command);
        }
        return state;
    }

    /// <summary>
    /// Searches every listed enemy, including inactive ones, and throws if the name is missing.
    /// </summary>
    static GameObject Enemy(string name) => GameManager.Instance.listEnemies.First(e => e.name == name);

    /// <summary>
    /// World positions are the negated grid cells: (-2.1, 0, -1) rounds to (-2, 0, -1) and becomes
    /// cell (2, 0, 1).
    /// </summary>
    static Vector3 Cell(GameObject g) => new Vector3(-Mathf.Round(g.transform.position.x), 0, -Mathf.Round(g.transform.position.z));

    /// <summary>
    /// Console.Out is restored in finally, so a throwing action does not leave later output going
    /// into this writer.
    /// </summary>
    static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void MapLoadsWithPlayerEnemiesAndHud()
    {
        Host host = Start();

        Assert.Equal("map 1 | time 02:00 | life 1 | gem 200 | bombs 1 | remote 5 | player 1,1 | enemies 2 | paused no | open -", host.State());
        // Map tiles are the map's children, counted by name.
        var tiles = Enumerable.Range(0, MapManager.Instance.transform.m_Children.Count).Select(i => MapManager.Instance.transform.GetChild(i).gameObject).ToList();
        Assert.Equal(6, tiles.Count(t => t.name == "Wall"));
        Assert.Equal(28, tiles.Count(t => t.name == "Edge"));
        Assert.Equal(4, tiles.Count(t => t.name == "Box"));
        Assert.Equal(new Vector3(6, 0, 5), Cell(Enemy(GameConfig.ENEMY_BLUE_JELLY)));
        Assert.Equal(new Vector3(3, 0, 4), Cell(Enemy(GameConfig.ENEMY_GREEN_JELLY)));
    }

    [Fact]
    public void JoystickMovesPlayerUntilBoxOrWallAndCameraFollows()
    {
        Host host = Start();
        // The camera's starting position is taken as the offset it must keep from the player.
        Vector3 offset = host.Camera.transform.position;

        // Frozen for the first second, then the box at (3,1) stops it, then the wall at (2,2).
        Assert.Contains("player 1,1", Run("move -1 0; wait 0.9"));
        // After a further second of movement the box at (3,1) has stopped the player at x 2.1,
        // which Cell rounds to 2.
        Run("wait 1");
        Assert.Equal(-2.1f, GameManager.Instance.mainPlayer.transform.position.x, 3);
        // The wall at (2,2) blocks this move, so the player stays in cell 2,1.
        Assert.Contains("player 2,1", Run("move 0 -1; wait 0.5"));
        Vector3 behind = GameManager.Instance.mainPlayer.transform.position + offset;
        Assert.True((host.Camera.transform.position - behind).magnitude < 0.01f);
    }

    [Fact]
    public void BombFireStopsBeforeWallTakesBoxRollsPickupAndGivesBombBack()
    {
        Start();

        Assert.Contains("bombs 0", Run(BreakBox));
        // 1.2 seconds later the burnt-out bomb is given back.
        Assert.Contains("bombs 1", Run("wait 1.2"));
        // Fire copies left at the world origin are not counted.
        var fires = PoolManager.Instance.GetListObject(GameConfig.FIREBOMB).Where(f => f.transform.position != Vector3.zero).Select(Cell);
        // Fire covers the bomb cell and reaches the box at (3,1), but never enters the wall cell
        // (2,2).
        Assert.Equal(new[] { new Vector3(1, 0, 1), new Vector3(2, 0, 1), new Vector3(3, 0, 1) }, fires.OrderBy(c => c.x));
        Assert.Equal(3, MapManager.Instance.transform.m_Children.Count(t => t.name == "Box"));
        string[] pickups = { GameConfig.PICKUP_DIAMOND, GameConfig.PICKUP_POISON, GameConfig.PICKUP_BOMB, GameConfig.PICKUP_HEART, GameConfig.PICKUP_HOURGLASS, GameConfig.PICKUP_LIGHTNING };
        // Exactly one pickup of the six kinds is active, and it sits where the box was.
        GameObject pickup = Assert.Single(pickups.SelectMany(PoolManager.Instance.GetListObject), p => p.activeSelf);
        Assert.Equal(new Vector3(3, 0, 1), Cell(pickup));
    }

    [Fact]
    public void RemoteSetsOffBombsAndSpendsAChargeOnlyWhenOneIsDown()
    {
        Start();

        // The HUD shows the bomb given back one frame later.
        Assert.Contains("bombs 0 | remote 5", Run("bomb"));
        // With a bomb down, the remote sets it off and spends a charge.
        Assert.Contains("bombs 0 | remote 4", Run("remote"));
        // With no bomb down no charge is spent, and the bomb is back in the HUD.
        Assert.Contains("bombs 1 | remote 4", Run("remote"));
    }

    [Fact]
    public void EnemiesTurnAtWalls()
    {
        Start();
        GameObject horizontal = Enemy(GameConfig.ENEMY_BLUE_JELLY);
        var xs = new List<float>();
        // Samples every 0.2 seconds for five seconds.
        for (int i = 0; i < 25; i++)
        {
            Run("wait 0.2");
            xs.Add(-horizontal.transform.position.x);
        }

        // It patrols between the box at (4,5) and the edge, both ways.
        Assert.InRange(xs.Min(), 4.89f, 5.1f);
        Assert.InRange(xs.Max(), 6.9f, 7.11f);
        // Turned back at the box, then enabled again, it sets off the starting way.
        Run("wait 1");
        // Velocities are compared exactly with unit vectors, so the jelly moves at speed 1.
        Assert.Equal(Vector3.left, horizontal.GetComponent<Rigidbody>().velocity);
        // Disabling and enabling resets the jelly's direction.
        horizontal.SetActive(false);
        horizontal.SetActive(true);
        Run("wait 0.02");
        Assert.Equal(Vector3.right, horizontal.GetComponent<Rigidbody>().velocity);

        Start("2");
        GameObject both = Enemy(GameConfig.ENEMY_ORANGE_JELLY);
        // Up column 7 to the edge at (7,1), then along one of the two ways that are free there.
        Run("wait 4.2");
        Assert.Equal(new Vector3(7, 0, 1), Cell(both));
        Run("wait 0.5");
        Vector3 velocity = both.GetComponent<Rigidbody>().velocity;
        // Either free way is accepted; the message shows the velocity that was found.
        Assert.True(velocity == Vector3.right || velocity == Vector3.back, velocity.x + "," + velocity.z);
    }

    [Fact]
    public void BossDropsBombsThatBurn()
    {
        Start("2");

        Run("wait 1");
        // One second in, exactly one boss bomb is out, with its effect playing.
        Assert.Single(PoolManager.Instance.GetListObject(GameConfig.BOMBBOSS), b => b.activeSelf);
        Assert.Contains(PoolManager.Instance.GetListObject(GameConfig.EFFECT_BOMBBOSS), e => e.activeSelf);
        Run("wait 2");
        Assert.Contains(PoolManager.Instance.GetListObject(GameConfig.FIREBOMBBOSS), f => f.activeSelf);
    }

    [Fact]
    public void ClearingTheMapOpensLevelCompleteSavesProgressAndNextPlaysMap2()
    {
        Host host = Start();

        Assert.Contains("enemies 1 | paused no | open -", Run(KillGreen));
        Assert.False(Enemy(GameConfig.ENEMY_GREEN_JELLY).activeSelf);
        // 220 gems is the 200 at start plus the 20 bonus for three stars.
        Assert.Contains("gem 220 | bombs 1 | remote 5 | player 7,1 | enemies 0 | paused yes | open complete", Run(KillBlue));
        Assert.Equal(3, Enumerable.Range(0, 3).Count(i => host.Complete.stars.transform.GetChild(i).gameObject.activeSelf));
        Assert.Equal(220, PlayerPrefs.GetInt("Gem", 0));
        // ListMap0 holds the stars of map 1.
        Assert.Equal(3, PlayerPrefs.GetInt("ListMap0", 0));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockMap", 0));
        // Beating map 1 again unlocks nothing more.
        Assert.Contains("open complete", Run("replay; " + KillGreen + "; " + KillBlue));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockMap", 0));
        Assert.Contains("OpenURL market://details?id=com.example.gridbomb", Printed(() => Run("rate")));
        // 240 gems includes a second 20 bonus from the replayed win.
        Assert.Contains("map 2 | time 02:00 | life 1 | gem 240 | bombs 1 | remote 5 | player 1,1 | enemies 2 | paused no | open -", Run("next"));
    }

    [Fact]
    public void GemBonusFollowsTheTimeLeftAndNextStopsAtTheLastMap()
    {
        Host host = Start();

        // TimeMap is set directly: 40 seconds left gives 20 gems and 3 stars, 30.5 gives 10 and 2,
        // and exactly 30 drops to 5 and 1; the bonus call also sets starNumber.
        foreach (var (time, gems, stars) in new[] { (40f, 20, 3), (30.5f, 10, 2), (30f, 5, 1) })
        {
            GameManager.Instance.TimeMap = time;
            Assert.Equal(gems, host.Complete.CalculatorGemBonus());
            Assert.Equal(stars, GameManager.Instance.starNumber);
        }
        // On the last map the complete panel's next button refuses the tap.
        GameManager.Instance.CurrentMap = GameConfig.MAX_MAP;
        host.Complete.gameObject.SetActive(true);
        Assert.Contains("cannot tap BtnNextLevel", Printed(() => Run("next")));
    }

    [Fact]
    public void ProfileLoadsWhatWasSavedAndTheDefaultsAfterResetAll()
    {
        Start();
        Profile profile = Profile.Instance;

        // Values saved with these keys come back through Load, with ListMap2 filling index 2.
        profile.Save("Gem", 750);
        profile.Save("ListMap2", 3);
        profile.Save("SoundSetting", 0.25f);
        profile.Load();
        Assert.Equal(750, profile.Gem);
        Assert.Equal(3, profile.ListMap[2]);
        Assert.Equal(0.25f, profile.SoundVolume);
        profile.ResetAll();
        Assert.Equal(GameConfig.PICKUP_GEM_DEFAULT, profile.Gem);
        Assert.Equal(new int[GameConfig.MAX_MAP], profile.ListMap);
        Assert.Equal(GameConfig.PICKUP_SOUND_DEFAULT, profile.SoundVolume);
        Assert.Equal(1, profile.UnlockMap);
    }

    [Fact]
    public void PoolReusesAFreedCopyAndMakesOneMoreOnlyWhenAsked()
    {
        Start();
        PoolManager pool = PoolManager.Instance;

        // The pool holds two copies of this effect, so the third plain request gets null and only
        // the one passing true makes a third.
        pool.GetFreeObject(GameConfig.EFFECT_BOMB, Vector3.zero);
        GameObject second = pool.GetFreeObject(GameConfig.EFFECT_BOMB, Vector3.zero);
        Assert.Null(pool.GetFreeObject(GameConfig.EFFECT_BOMB, Vector3.zero));
        Assert.True(pool.GetFreeObject(GameConfig.EFFECT_BOMB, Vector3.zero, true).activeSelf);
        Assert.Equal(3, pool.GetListObject(GameConfig.EFFECT_BOMB).Count);
        // A freed copy is reused and moved to the requested position.
        second.SetActive(false);
        Assert.Same(second, pool.GetFreeObject(GameConfig.EFFECT_BOMB, Vector3.one));
        Assert.True(second.activeSelf);
        Assert.Equal(Vector3.one, second.transform.position);
    }

    [Fact]
    public void TouchingAnEnemyCostsALifeAndTheLastOpensGameOver()
    {
        Start();
        // The new Host reads the saved two lives, and storing it in m_Host points Run at it.
        Profile.Instance.Save("Life", 2);
        m_Host = new Host(new string[0]);

        Assert.Contains("life 1 | gem 200 | bombs 1 | remote 5 | player 2,1 | enemies 2 | paused no | open -",
            Run(BreakBox + "; wait 4; " + BackToBox + "; wait 1.6; move -1 0; wait 0.5"));
        // A second touch a second later takes the last life and pauses the game.
        Assert.Contains("life 0 | gem 200 | bombs 1 | remote 5 | player 2,1 | enemies 2 | paused yes | open gameover", Run("wait 1"));
        // Replay starts the map over with the lives of the profile.
        Assert.Equal("map 1 | time 02:00 | life 2 | gem 200 | bombs 1 | remote 5 | player 1,1 | enemies 2 | paused no | open -", Run("replay"));
    }

    [Fact]
    public void TimeRunningOutOpensGameOverAndHelpMeRevives()
    {
        Start();

        Assert.Contains("time 00:00 | life 1 | gem 200 | bombs 1 | remote 5 | player 1,1 | enemies 2 | paused yes | open gameover", Run("wait 120"));
        // Help me adds a minute and resumes, and it can be tapped once.
        Assert.Contains("time 01:00 | life 1 | gem 200 | bombs 1 | remote 5 | player 1,1 | enemies 2 | paused no | open -", Run("helpme"));
        Assert.Contains("cannot tap BtnHelpMe", Printed(() => Run("helpme")));
    }

    [Fact]
    public void PauseAndResumeKeepTheVolumes()
    {
        Start();

        Assert.Contains("paused yes | open pause", Run("pause"));
        Assert.False(SoundManager.Instance.MusicSource.isPlaying);
        Run("sound 0.3; music 0.2");
        Assert.Contains("paused no | open -", Run("resume"));
        Assert.True(SoundManager.Instance.MusicSource.isPlaying);
        // The volume sliders take taps only while the pause panel is open.
        Assert.Contains("cannot tap SliderSound", Printed(() => Run("sound 1")));

        // This host reloads the volumes saved to the same progress file.
        new Host(new string[0]);
        Assert.Equal(0.3f, GameManager.Instance.SoundVolume);
        Assert.Equal(0.2f, SoundManager.Instance.MusicSource.volume);
    }

    [Fact]
    public void ShopPausesRefusesABuyAndCloseResumes()
    {
        Start();

        Assert.Contains("paused yes | open shop", Run("shop"));
        Assert.Contains("Purchase refused: remove_ads", Printed(() => Run("buy remove_ads")));
        Assert.Contains("gem 200", Run("close"));
        // Right after closing, the game has resumed but the shop still counts as open; after 0.3
        // seconds it is gone.
        Assert.Contains("paused no | open shop", m_Host.State());
        Assert.Contains("paused no | open -", Run("wait 0.3"));
    }

    [Fact]
    public void ResetWipesProgressAndCheatAddsGemsInMemory()
    {
        Start();
        Profile.Instance.Save("Gem", 500);

        Assert.Contains("gem 500", new Host(new string[0]).State());
        // --reset wipes the saved 500 gems back to 200.
        Assert.Contains("gem 200", new Host(new[] { "--reset" }).State());
        // --cheat adds 100000 gems in memory only, so reloading still reads 200.
        Assert.Contains("gem 100200", new Host(new[] { "--cheat" }).State());
        Profile.Instance.Load();
        Assert.Equal(200, Profile.Instance.Gem);
    }

    [Fact]
    public void HealthBarWidthFollowsThePercent()
    {
        Start("2");
        HealthBar bar = Enemy(GameConfig.ENEMY_KNIGHT).transform.GetChild(0).GetComponent<HealthBar>();

        bar.SetCurrentPercent(0.4f);
        // The bar's width scale is twice the percent: 0.4 gives 0.8, and NaN gives 0.
        Assert.Equal(0.8f, bar.PercentHealth.localScale.x, 3);
        bar.SetCurrentPercent(float.NaN);
        Assert.Equal(0, bar.PercentHealth.localScale.x);
    }
}
