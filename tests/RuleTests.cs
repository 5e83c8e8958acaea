/*
 * Each test sets up one game rule by calling the game's objects directly (the car's crash damage,
 * the object pool, the map's tile rolling and the panel stack) and checks the result through the
 * same log and scene paths that Session gives the job tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>
/// The rules the jobs rest on, each set up exactly through the game's own objects.
/// </summary>
public class RuleTests
{
    [Fact]
    public void AFrontCrashCostsMoreThanABackOneAndZeroHealthKills()
    {
        using var s = new Session();
        s.Run("click BeginGame", "wait 1.6");
        var car = SceneManagers._Inst.m_PlayerGame.GetComponent<Player>();
        // A crash point one unit along up lies ahead of the car; this front hit leaves 67 health
        // and the car running.
        car.CollisionReduceBlood(car.transform.position + car.transform.up);
        Assert.Equal(67, car.m_Hp);
        Assert.True(car.gameObject.activeSelf);
        // For the hit from behind, the log gets a -13 line yet m_Hp reads 0, and the death
        // switches the car off and opens the revive panel.
        car.CollisionReduceBlood(car.transform.position - car.transform.up);
        Assert.Contains("-13", s.Log.Split('\n'));
        Assert.Equal(0, car.m_Hp);
        Assert.False(car.gameObject.activeSelf);
        Assert.Contains("进入ResurgenceUI", s.Log);
    }

    [Fact]
    public void ThePoolReusesAPutObjectAndKeepsItOnce()
    {
        using var s = new Session();
        var pool = PoolManager.InstanceGet;
        var coin = Resources.Load<GameObject>("Prefab/Obj/Gold");
        var parent = Find("Golds").transform;
        int made = 0;
        GameObject Get() => pool.getPrefabFromCachePool(coin, parent, init: o => made++);
        var a = Get();
        pool.putPool(a);
        // Putting the same object twice must not queue it twice, so the two Gets return a and then
        // a new object, and init runs once per object made: 2.
        pool.putPool(a);
        Assert.False(a.activeSelf);
        Assert.Same(a, Get());
        Assert.True(a.activeSelf);
        Assert.NotSame(a, Get());
        Assert.Equal(2, made);
    }

    [Fact]
    public void TheMapMovesFarTilesByThreeTilesAndLeavesNearOnes()
    {
        using var s = new Session();
        var tiles = MapManager._Inst.objs.transform;
        // After rolling around tile 8, tiles 4 and 8 sit at (0, 0) and (20, 20), while tiles 0, 1
        // and 3 are at 40 on x, y or both.
        MapManager._Inst.InfiniteRoll(tiles.GetChild(8).gameObject);
        var at = Enumerable.Range(0, 9).Select(i => tiles.GetChild(i).position).ToArray();
        Assert.Equal(new Vector3(40, 40, 0), at[0]);
        Assert.Equal(new Vector3(40, 0, 0), at[3]);
        Assert.Equal(new Vector3(0, 40, 0), at[1]);
        Assert.Equal(new Vector3(0, 0, 0), at[4]);
        Assert.Equal(new Vector3(20, 20, 0), at[8]);
    }

    [Fact]
    public void ThePanelStackIgnoresAnEmptyPopAndMakesEachPanelOnce()
    {
        using var s = new Session();
        var ui = UIPanelManager.Instance;
        ui.PopPanel();
        // The first pop removes MainUI; the second finds the stack empty and must do nothing.
        ui.PopPanel();
        Assert.Contains("离开MainUI", s.Log);
        ui.PushPanel("Main");
        // Pushing Main again reuses the panel made at start-up instead of making a second MainUI.
        Assert.Equal(1, Find("Canvas").GetComponentsInChildren<MainUI>().Length);
        Assert.Contains("点击开始", s.Run("click BeginGame"));
    }
}
