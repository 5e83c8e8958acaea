/*
 * xUnit tests that each start the game in a new Session, type player commands into it (click,
 * wait, press, release, hold, key, gui, show) and check three things: the log text that Run
 * returns, Text components found by scene path, and the game's static instances. A test that needs
 * saved progress passes a prefs JSON that is written before start-up. Most tests dispose their
 * session with using. The shop, settings and progress tests instead hand theirs to Restart, which
 * starts the game again on the same save folder; only the session Restart returns is disposed, and
 * it deletes that folder.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using SELNOVIA;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>
/// One test per job of design.md, driving the host's scene with typed commands as a player would.
/// Seed 3 dies in the first 20 s of a round with 600 points; seed 1 lives past 35 s.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Round presses the main menu's start button, and Play follows it with 20 s of play, which is
    /// enough for the default seed's round to end.
    /// </summary>
    const string Round = "click BeginGame", Play = "wait 20";

    /// <summary>
    /// A property rather than a field, so every read looks up the player object that SceneManagers
    /// holds at that moment.
    /// </summary>
    static Player Car => SceneManagers._Inst.m_PlayerGame.GetComponent<Player>();

    [Fact]
    public void StartUpShowsTheSavedProgressOnTheMainMenu()
    {
        using var s = new Session(prefs: "{\"PlayerGrade\":3,\"PlayerScore\":1234,\"PlayerGold\":777,\"PlayerExp\":2000,\"PlayerHeightExp\":12000}");
        var main = s.Run("show Canvas/Main");
        // Alpha 1 with raycasts on means the main panel is both shown and takes clicks.
        Assert.Contains("Main (0.00, 0.00) rot 0 [CanvasGroup alpha 1.00 raycasts True]", main);
        Assert.Equal("3", Text("Main/t_Grade"));
        Assert.Equal("1234", Text("Main/t_HeightScore"));
        Assert.Equal("777", Text("Main/t_GoldNumber"));
        Assert.Equal("2000", Text("Experience/ExperienceNow"));
        Assert.Equal("12000", Text("Experience/ExperienceMax"));
        // The needed amount is the gap between the saved values: 12000 - 2000 = 10000.
        Assert.Equal("10000 EXP needed", Text("Main/t_disGrade"));
        Assert.Contains("[Slider 2000.00/12000.00]", main);
    }

    [Fact]
    public void ARoundSpawnsEnemiesAndCoinsAndScoresCrashes()
    {
        using var s = new Session(seed: 1);
        // Seed 1 is used so the car lives through the 35 s checked below; holding LeftC for half a
        // second must leave the car turned.
        Assert.Contains("进入CombatUI", s.Run(Round, "press LeftC", "wait 0.5", "release"));
        var car = Car.transform;
        Assert.NotEqual(0, Math.Round(car.eulerAngles.z));
        int Count(string name) => Find(name).transform.childCount;
        s.Run("wait 0.9"); // 1.4 s into the round, then 1.6 s; coins at 2.9 s and 3.1 s
        Assert.Equal(0, Count("Cars"));
        s.Run("wait 0.2");
        Assert.Equal(1, Count("Cars"));
        s.Run("wait 1.3");
        Assert.Equal(0, Count("Golds"));
        s.Run("wait 0.2");
        Assert.Equal(1, Count("Golds"));
        // About 36 s into the round at this point: 3.1 s of waits so far plus 33.
        Assert.DoesNotContain("主角死亡", s.Run("wait 33"));
        Assert.Equal(10, Count("Golds")); // none was eaten, so every coin made is still there
        // Between 1 and 199 means the car was hit but still lives, with 200 being the health a
        // revive gives back.
        Assert.InRange(Car.m_Hp, 1, 199);
        Assert.Equal(SceneManagers._Inst.Grade + "", Text("Combat/Grade"));
        Assert.True(SceneManagers._Inst.Grade > 0);
        // The score rises by 100 for each kill counted in KillSum, so 4 kills would show 400.
        Assert.Equal(100 * DataManager.Instance.taskeData.KillSum, SceneManagers._Inst.Grade);
        Assert.NotEqual("x0", Text("Combat/DounbleNumber"));
        Assert.True(car.position.magnitude > 50);
        // The cast to Vector2 drops z, so only the camera's x and y must stay within 5 units of
        // the car.
        Assert.InRange(((Vector2)(Camera.main.transform.position - car.position)).magnitude, 0, 5);
        var tiles = MapManager._Inst.objs.transform;
        // Although the car is more than 50 units out, one of the nine tiles lies within 10 units
        // of it on both axes, so the tiles have moved after it.
        Assert.Contains(Enumerable.Range(0, 9).Select(i => tiles.GetChild(i).position - car.position), d => Mathf.Abs(d.x) <= 10 && Mathf.Abs(d.y) <= 10);
        // a coin under the car is eaten: +10 gold, back to the pool
        var coin = Find("Golds").transform.GetChild(0);
        coin.position = car.position;
        s.Run("wait 0.05");
        // A new save starts at 0 gold, so one eaten coin is worth 10.
        Assert.Equal(10, Gold);
        Assert.Equal("10", Text("Combat/GoldNumber"));
        Assert.False(coin.gameObject.activeSelf);
        s.Run("wait 3.05"); // the freed place lets a new coin spawn, and the car eats it too
        Assert.Equal(20, Gold);
    }

    [Fact]
    public void DeathRevivesByAVideoOnceOrSkipsToTheResult()
    {
        using (var s = new Session())
        {
            Assert.Contains("进入ResurgenceUI", s.Run(Round, Play));
            Assert.False(Car.gameObject.activeSelf);
            // A short wait after Revive lets the combat panel come back.
            Assert.Contains("进入CombatUI", s.Run("click Revive", "wait 0.05"));
            Assert.True(Car.gameObject.activeSelf);
            Assert.Equal(200, Car.m_Hp);
            Assert.True(SceneManagers._Inst.isPlay);
            // A second death within 30 s goes straight to the result panel, so the revive is
            // offered only once per round.
            var log = s.Run("wait 30");
            Assert.Contains("进入AccountUI", log);
            Assert.DoesNotContain("进入ResurgenceUI", log);
        }
        using (var s = new Session())
        {
            s.Run(Round, Play);
            Assert.Contains("进入AccountUI", s.Run("click Skip"));
        }
    }

    [Fact]
    public void TheResultTurnsTheScoreIntoGoldAndExperienceAndLevelsUpAtTheGradesNeed()
    {
        // The saved best of 600 equals this round's score, and 4399 experience is one short of the
        // 5000 that grade 1 needs once the round adds 600.
        using (var s = new Session(prefs: "{\"PlayerGold\":50,\"PlayerExp\":4399,\"PlayerScore\":600}"))
        {
            var log = s.Run(Round, Play, "click Skip", "wait 3");
            Assert.Equal("600", Text("Account/t_NowScore"));
            // 600 does not beat the saved 600, so no new-best message is logged.
            Assert.DoesNotContain("超越之前的分数", log);
            // The round's 600 points also become gold: 50 + 600 = 650.
            Assert.Equal("650", Text("Account/t_GoldNumber"));
            // Experience also rises by 600: 4399 + 600 = 4999, which stays at grade 1.
            Assert.Equal("4999", Text("Exp/ExpNow"));
            Assert.Equal("1", Text("Account/t_Grade"));
            Assert.Contains("分享", s.Run("click Share"));
            // On the result panel, MySelf opens a different store page from the one the main
            // menu's button opens.
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game", s.Run("click MySelf"));
            Assert.Contains("进入MainUI", s.Run("click Continue"));
            Assert.Equal("650", Text("Main/t_GoldNumber"));
            Assert.Equal("600", Text("Main/t_HeightScore"));
        }
        // 4400 + 600 reaches grade 1's 5000 exactly, and 599 < 600 makes this round a new best.
        using (var s = new Session(prefs: "{\"PlayerExp\":4400,\"PlayerScore\":599}"))
        {
            Assert.Contains("超越之前的分数", s.Run(Round, Play, "click Skip", "wait 3"));
            Assert.Equal("600", Text("Account/t_HeightScore"));
            Assert.Equal("2", Text("Account/t_Grade"));
            // No experience carries past the need (5000 - 5000 = 0), and grade 2 needs 8000.
            Assert.Equal("0", Text("Exp/ExpNow"));
            Assert.Equal("8000", Text("Exp/ExpMax"));
            // After a level-up, Continue leads to the award panel instead of the main menu.
            Assert.Contains("进入AwardUI", s.Run("click Continue"));
        }
    }

    [Fact]
    public void TheAwardPaysAChestThenADoubledOneAfterAVideo()
    {
        using var s = new Session();
        Assert.Contains("进入AwardUI", s.Run("key Q"));
        // A chest pays about 2 s after it is clicked: nothing by 1.9 s, the prize by 2.1 s.
        s.Run("click Box1", "wait 1.9");
        Assert.Equal(0, Gold);
        s.Run("wait 0.2");
        Assert.Contains(Gold, new[] { 500, 1000, 1500 });
        Assert.Equal("x" + Gold, Text("Award/AwardNumber"));
        int before = Gold;
        // Open plays a rewarded video, and the chest opened after it pays twice a plain chest's
        // 500, 1000 or 1500.
        Assert.Contains("rewarded video 3 watched", s.Run("click Open", "click Box2", "wait 2.1"));
        Assert.Contains(Gold - before, new[] { 1000, 2000, 3000 });
        Assert.Equal(Gold + "", Text("Award/PlayeGold"));
        Assert.Contains("进入MainUI", s.Run("click Open"));
        // A second visit checks that the award panel can be opened again and left by Exit.
        s.Run("key Q", "click Box3", "wait 2.1", "click Open");
        Assert.Contains("进入MainUI", s.Run("click Exit"));
    }

    [Fact]
    public void TheShopSellsForGoldOrVideosAndSetsTheSkins()
    {
        // No using here: Restart below ends this session, and r, which takes over the folder,
        // disposes it.
        var s = new Session(prefs: "{\"PlayerGold\":600}");
        // The shop's item list, where Item2 is cars[1], each item sitting one index higher.
        var cars = JsonTest._Inst.GetCommdity.commodity;
        Assert.Contains("进入ShopUI", s.Run("click Shop", "wait 0.6", "click Item2"));
        var shop = ShopUI.Instance;
        Assert.True(shop.m_Purchase.gameObject.activeSelf);
        Assert.False(shop.m_use.gameObject.activeSelf);
        // Item2 costs 500: 600 - 500 = 100.
        s.Run("click Purchase");
        Assert.Equal(100, Gold);
        Assert.True(cars[1].isGet);
        Assert.Null(Find("Item2/Lock"));
        Assert.True(shop.m_use.gameObject.activeSelf);
        // Item4 costs more than the 100 left, so the purchase is refused and gold and ownership
        // stay as they were.
        Assert.Contains("钱不够", s.Run("click Item4", "click Purchase"));
        Assert.Equal(100, Gold);
        Assert.False(cars[3].isGet);
        // Item3 is bought with two videos; the first one only moves its counter to 1/2.
        s.Run("click Item3", "click RVPurchase", "wait 0.05");
        Assert.False(cars[2].isGet);
        Assert.Equal("1/2", Text("Item3/Price"));
        s.Run("click RVPurchase", "wait 0.05");
        Assert.True(cars[2].isGet);
        // RVGold is a video that pays 1000: 100 + 1000 = 1100.
        s.Run("click RVGold", "wait 0.05");
        Assert.Equal(1100, Gold);
        s.Run("click Item2", "click Use", "click PlayerUse", "wait 0.6");
        Assert.Equal(2, SaveManager._Inst.GetSkinID);
        // The player skin is a single clone of skin 2 under PlayerBody, which replaces the skin
        // that was there.
        Assert.Equal("2(Clone)", Find("PlayerBody").transform.GetChild(0).name);
        Assert.Equal(1, Find("PlayerBody").transform.childCount);
        s.Run("click Item3", "click Use", "click EnemyUse", "wait 0.6");
        Assert.Equal(3, SaveManager._Inst.GetEnemySkinID);
        Assert.Contains("进入MainUI", s.Run("click Return"));
        using var r = s.Restart();
        // After the restart only the first three items are owned: the first one without a
        // purchase, Item2 bought with gold and Item3 won by videos.
        Assert.Equal(new[] { true, true, true, false, false }, JsonTest._Inst.GetCommdity.commodity.Select(c => c.isGet));
        Assert.Equal("2(Clone)", Find("PlayerBody").transform.GetChild(0).name);
    }

    [Fact]
    public void SettingsSwitchTheSoundAndKeepIt()
    {
        var s = new Session();
        // Collects the volume of every AudioSource on the AudioManager, of which there are two.
        float[] Volumes() => AudioManager.Instance.GetComponents<AudioSource>().Select(a => a.volume).ToArray();
        var log = s.Run("click Setting");
        Assert.Contains("进入SettingUI", log);
        Assert.Contains("面板停止交互MainUI", log);
        // While settings are open the main panel stops interacting, so a click on BeginGame
        // reaches no target.
        Assert.Contains("nothing to point at", s.Run("click BeginGame"));
        Assert.Contains("Sound off", s.Run("click Music"));
        Assert.Equal(new[] { 0f, 0f }, Volumes());
        using var r = s.Restart();
        // The sound setting is saved as "1" for off and "2" for on, and start-up applies it.
        Assert.Equal("1", SaveManager._Inst.GetMusic);
        Assert.Equal(new[] { 0f, 0f }, Volumes());
        Assert.Contains("Sound on", r.Run("click Setting", "click Music"));
        Assert.Equal(new[] { 1f, 1f }, Volumes());
        Assert.Equal("2", SaveManager._Inst.GetMusic);
        Assert.Contains("面板继续交互MainUI", r.Run("click Close"));
        Assert.Contains("点击开始", r.Run("click BeginGame"));
    }

    [Fact]
    public void MainMenusStoreAndLinkButtonsChangeNothing()
    {
        using var s = new Session();
        // Without a store, all four buttons only log: nothing is bought or restored, and both the
        // ads flag and the Noads button stay.
        var log = s.Run("click Noads", "click Restor", "click MySelf", "click TaskReset");
        Assert.Contains("PurchaseManager: store not reachable, NoAds not bought", log);
        Assert.Contains("PurchaseManager: store not reachable, nothing restored", log);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=YOUR_APP_ID", log);
        Assert.Contains("点击重置任务", log);
        Assert.False(PurchaseManager.isNoAds);
        Assert.NotNull(Find("Main/Noads"));
    }

    [Fact]
    public void TasksCountTestButtonsAndPlayedRounds()
    {
        using var s = new Session();
        // gui presses a debug button by its label; accepting Task1 takes T001, which wants 3
        // Enemy1 kills.
        var log = s.Run("gui 接受任务Task1", "gui 打怪Enemy1", "gui 打怪Enemy1");
        Assert.Contains("SMS: Accepted T001: Defeat 3 Enemy1", log);
        Assert.Contains("SMS: Defeat 3 Enemy1: 2/3", log);
        Assert.DoesNotContain("finished", log);
        // The third kill completes the task and pays 100 gold into the save.
        Assert.Contains("SMS: Task T001 finished: +100 gold", s.Run("gui 打怪Enemy1"));
        Assert.Equal(100, Gold);
        Assert.Matches("T001\\s+Defeat 3 Enemy1", s.Run("gui 显示信息"));
        Assert.Contains("already accepted", s.Run("gui 接受任务Task1"));
        // Called directly because no button names T999; the unknown id is logged and T001 stays
        // the current task.
        TaskManager.Instance.AcceptTask("T999");
        Assert.Contains("SMS: No task T999", s.Log);
        Assert.Equal("T001", TaskManager.Instance.GetTask().taskID);
        // Playing one round finishes T004, while the score task counts the round's 600 toward 1000
        // without finishing.
        log = s.Run("gui 接受任务T004", "gui 接受任务T005", Round, Play, "click Skip", "wait 1", "click Continue");
        Assert.Contains("SMS: Task T004 finished: +300 gold", log);
        Assert.Contains("SMS: Score 1000: 600/1000", log);
    }

    [Fact]
    public void TextsFollowTheSystemLanguageWithEnglishForAMissingCell()
    {
        // The culture sets the system language that the game reads, so fr-FR picks the French
        // texts.
        using (new Session(culture: "fr-FR"))
        {
            Assert.Equal("Jouer", Text("Main/L_PlayGame"));
            Assert.Equal("Mission:", Text("Main/L_Task"));
            // A default save is grade 1 with 0 experience, so 5000 is needed.
            Assert.Equal("5000 EXP requise", Text("Main/t_disGrade"));
        }
        using (new Session(culture: "pt-PT"))
        {
            // Portuguese has no text for this cell, so the English one is shown; a key missing
            // from the table comes back as the key itself.
            Assert.Equal("Play", Text("Main/L_PlayGame"));
            Assert.Equal("no_such_key", LanguageC.GetLanguageText("no_such_key"));
        }
    }

    [Fact]
    public void ProgressOfARoundSurvivesARestart()
    {
        var s = new Session(prefs: "{\"PlayerExp\":4400}");
        // One seed-3 round takes 4400 experience to 5000 and grade 2, and it earns 600 gold and a
        // best score of 600.
        s.Run(Round, Play, "click Skip", "wait 3");
        using var r = s.Restart();
        Assert.Equal("2", Text("Main/t_Grade"));
        Assert.Equal("600", Text("Main/t_GoldNumber"));
        Assert.Equal("600", Text("Main/t_HeightScore"));
        Assert.Equal("0", Text("Experience/ExperienceNow"));
        Assert.Equal("8000", Text("Experience/ExperienceMax"));
    }

    [Fact]
    public void PlayerMoveDrivesOnAndTurnsWithAAndD()
    {
        using var s = new Session();
        var t = Find("PlayerMove").transform;
        var from = t.position;
        s.Run("wait 1");
        // After 1 s the car has moved 5 units along y, compared to one decimal place, which makes
        // 5 units per second.
        Assert.Equal(5, t.position.y - from.y, 1);
        s.Run("hold A 0.5");
        // Half a second on A turns the car 90 degrees, a rate of 180 degrees per second.
        Assert.Equal(90, Math.Round(t.eulerAngles.z));
        s.Run("hold D 0.25");
        // D turns the other way at the same rate, so 0.25 s takes 45 degrees off.
        Assert.Equal(45, Math.Round(t.eulerAngles.z));
    }

    [Fact]
    public void PointingAtAMainButtonLogsIt()
    {
        using var s = new Session();
        // Press and release log the pointer entering and the button's handler, but, unlike click,
        // they don't open the settings panel.
        var log = s.Run("press Setting", "release");
        Assert.Contains("鼠标进入Setting", log);
        Assert.Contains("按钮Setting的操作", log);
        Assert.DoesNotContain("进入SettingUI", log);
    }

    [Fact]
    public void CaptureScreenWritesAPngOfTheRectsSize()
    {
        using var s = new Session();
        MainUI.Instance.CaptureScreen(Camera.main, new Rect(0, 0, 64, 32));
        var png = File.ReadAllBytes(Path.Combine(s.Dir, "save", "ScreenShot.png"));
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, png[..8]);
        // In a PNG, the 8-byte signature is followed by the IHDR chunk's 4-byte length and 4-byte
        // type, so width and height are big-endian ints at offsets 16 and 20.
        Assert.Equal(64, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
        Assert.Equal(32, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
    }

    [Fact]
    public void DebugKeysOpenTheAward()
    {
        using (var s = new Session())
        {
            Assert.Contains("进入AwardUI", s.Run("key Q"));
        }
        using (var s = new Session())
        {
            s.Run(Round, Play, "click Skip");
            // On the result panel, K leaves it for the award panel.
            var log = s.Run("key K");
            Assert.Contains("离开AccountUI", log);
            Assert.Contains("进入AwardUI", log);
        }
    }

    [Fact]
    public void ChangeStatesSwitchesTheAnimatorsState()
    {
        using var s = new Session();
        Assert.DoesNotContain("结束加载的状态", s.Log);
        GameMain._Inst.ChangeStates(GameStateType.Game);
        Assert.Contains("结束加载的状态", s.Run("wait 0.02"));
        // GameStateType.Game maps to the value 1 on the Animator's StateType parameter.
        Assert.Equal(1, GameMain._Inst.GetComponent<Animator>().GetInteger("StateType"));
    }
}
