/*
 * Tests the game's core services without a server: the data tables, item costs, the AP clock,
 * pausing, announcements of changed values, the resource cache, press listeners and the message
 * queue. Each test starts the game afresh, which resets the engine, deletes saved preferences,
 * sets the language back to index 0 and shows the login screen. Most tests feed player data
 * straight into the GameManager the way a server reply would, then read the result back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests
{
    public CoreTests()
    {
        Game.Start();
    }

    [Fact]
    public void StartLoadsTablesAndShowsTheLoginScreen()
    {
        Assert.True(UnitySingleton<UIManager>.Instance.IsUIShow(UIType.Login));
        Assert.False(UnitySingleton<UIManager>.Instance.IsUIShow(UIType.Main));
        // String 5068 is read in the default language 0 that Game.Start sets.
        Assert.Equal("OK", DataTableManager.GetString(5068));
        Assert.NotNull(Game.Manager.LinkUrls);
    }

    [Fact]
    public void KeysMatchByNumberAndUnknownKeysGiveBlankRows()
    {
        // The same row object comes back whether the key is a byte, an int or a ushort;
        // Assert.Same compares references.
        var byByte = DataTableManager.GetData(EnumDataTables.LV, (byte)3) as LVData;
        var byInt = DataTableManager.GetData(EnumDataTables.LV, 3) as LVData;
        Assert.Same(byByte, byInt);
        Assert.Same(byInt, DataTableManager.GetData(EnumDataTables.LV, (ushort)3));

        // An unknown key in a real table gives a blank row with ID 0, while the Null table gives
        // null itself.
        var missing = DataTableManager.GetData(EnumDataTables.Ability, 0) as AbilityData;
        Assert.NotNull(missing);
        Assert.Equal(0, missing.ID);
        Assert.Null(DataTableManager.GetData(EnumDataTables.Null, 1));
    }

    [Fact]
    public void RowsKeepTheFilesOrderAndStringsFollowTheLanguage()
    {
        var spawns = DataTableManager.GetAllDataOfOneType(EnumDataTables.MobDebut).Cast<MobDebut>().Select(m => (int)m.MobID);
        // Mob IDs repeat in the spawn table, and the rows keep the file's order with no sorting or
        // merging.
        Assert.Equal(new[] { 1, 2, 3, 2, 1 }, spawns);

        Assert.Equal("OK", DataTableManager.GetString(StringIdConst.YesStringId));
        // The language is switched only for this test; the next Game.Start sets it back to 0.
        StringData.LanguageSettingIndex = 1;
        Assert.Equal("確定", DataTableManager.GetString(StringIdConst.YesStringId));
        // An ID with no string gives an empty string, not null.
        Assert.Equal("", DataTableManager.GetString(1));
    }

    [Fact]
    public void ItemsAreRefusedWhenUnpaidAndOwnedOnesAreFree()
    {
        var gm = Game.Manager;
        gm.UpdatePlayerData(new Dictionary<string, object>
        {
            { "Items", new List<object>
                {
                    new Dictionary<string, object> { { "Id", 1L }, { "Level", 2L } },
                    new Dictionary<string, object> { { "Id", 7L }, { "Level", 1L } },
                } },
            { "GoldCoin", 800L },
        });

        Assert.True(gm.SetItemUsing(0, true));    // 300
        Assert.True(gm.SetItemUsing(1, true));    // owned: free
        Assert.False(gm.SetItemUsing(3, true));   // 800 more than the 500 left
        Assert.True(gm.SetItemUsing(2, true));    // 500
        // The paid choices are 300 and 500, and the owned item adds nothing: 300 + 0 + 500 = 800.
        Assert.Equal(800u, gm.GetTotalItemCost());

        gm.UpdatePlayerData(new Dictionary<string, object> { { "GoldCoin", 400L } });
        // With 400 coins, item 0 (300) and the owned item 1 stay chosen, but item 2's 500 no
        // longer fits and is dropped, leaving a total of 300.
        gm.CheckItemUsingSetting();
        Assert.True(gm.GetItemUsing(0));
        Assert.True(gm.GetItemUsing(1));
        Assert.False(gm.GetItemUsing(2));
        Assert.Equal(300u, gm.GetTotalItemCost());
    }

    [Fact]
    public void ApClockFollowsTheReplysFullTime()
    {
        var gm = Game.Manager;
        // The server clock is fixed at 12:00 against the client's current time, so the AP restore
        // time of 12:30 is 30 minutes away, less the moments the test itself takes.
        gm.InitClientLoginTime(DateTime.Now);
        gm.InitServerLoginTime(new DateTime(2026, 1, 1, 12, 0, 0));
        gm.UpdatePlayerData(new Dictionary<string, object> { { "ApFullTime", "2026-01-01 12:30:00" } });

        Assert.Equal(new DateTime(2026, 1, 1, 12, 30, 0), gm.APRestoreTime);
        TimeSpan left = gm.APRestoreTime - gm.ServerNowTime;
        Assert.InRange(left.TotalMinutes, 29.9, 30.0);
    }

    [Fact]
    public void PauseStopsTimeAndTellsWatchers()
    {
        var heard = new List<bool>();
        Action<bool> watcher = heard.Add;
        Game.Manager.WatchGameIsPause(watcher);
        // The same watcher is registered twice, yet the log holds only one true, so a repeat
        // registration adds no second call.
        Game.Manager.WatchGameIsPause(watcher);

        Game.Manager.PauseGame(true);
        Assert.Equal(0f, Time.timeScale);
        // The watcher is removed before the unpause, so the false of the unpause is never heard.
        Game.Manager.StopWatchGameIsPause(watcher);
        Game.Manager.PauseGame(false);

        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { true }, heard);
    }

    [Fact]
    public void RelayChoiceIsAnnouncedApartFromTheMainChoice()
    {
        var gm = Game.Manager;
        var relayHeard = new List<object>();
        var mainHeard = new List<object>();
        gm.WatchingValue("relaycharacter", relayHeard.Add);
        gm.WatchingValue("character", mainHeard.Add);
        gm.UpdatePlayerData(new Dictionary<string, object>
        {
            { "Characters", new List<object>
                {
                    new Dictionary<string, object> { { "Id", 1L }, { "Level", 1L } },
                    new Dictionary<string, object> { { "Id", 2L }, { "Level", 1L } },
                } },
        });
        // Loading the characters may itself announce values, so both logs are cleared and only the
        // relay selection's announcements are counted.
        relayHeard.Clear();
        mainHeard.Clear();

        gm.SelectRelayCharacter(2);

        Assert.Equal(2, gm.CurrentRelayCharacter.ID);
        Assert.Single(relayHeard);
        Assert.Empty(mainHeard);
    }

    [Fact]
    public void CachedAssetsAreLoadedAgainOnceDestroyedOrWhenAnotherTypeIsAsked()
    {
        UnityEngine.Object clip = ResourceCenter.Load("Sound/hit");
        UnityEngine.Object.DestroyImmediate(clip);
        UnityEngine.Object again = ResourceCenter.Load("Sound/hit");
        // Unity's overloaded comparison treats a destroyed object as equal to null, so this shows
        // a live object was loaded again.
        Assert.True(again != null);

        Sprite sprite = ResourceCenter.LoadFromResources<Sprite>("Sprites/Gift/hit");
        Assert.True(sprite != null);
        // A second request for the same type returns the same cached sprite.
        Assert.Same(sprite, ResourceCenter.LoadFromResources<Sprite>("Sprites/Gift/hit"));
        // Keeping the destroyed clip reachable makes sure the reload above is caused by its
        // destruction, not by its being collected.
        GC.KeepAlive(clip);
    }

    private class PressListener : MonoBehaviour
    {
        public int Presses;

        public void Heard(bool pressed)
        {
            Presses++;
        }
    }

    [Fact]
    public void APressReachesNoListenerWhoseObjectIsDestroyed()
    {
        var go = new GameObject("Listener");
        PressListener listener = go.AddComponent<PressListener>();
        Game.UI.AddGenericPress(listener.Heard);
        // The handler is still a delegate on a live C# object; only its GameObject is destroyed
        // before the press.
        UnityEngine.Object.DestroyImmediate(go);

        UICamera.Press(null, true);
        Assert.Equal(0, listener.Presses);
    }

    [Fact]
    public void MessagesShowOneAtATime()
    {
        var shared = UnitySingleton<SharedMsgUI>.Instance;
        bool firstClosed = false;
        shared.ShowMsg("first", "OK", () => firstClosed = true);
        // The second message is queued for the main thread, and the frame below runs the queue
        // while the first message is still shown.
        shared.AddMsgToMainThread("second", "OK", null);
        Game.Frames(1);

        Assert.Equal("first", shared.YesNo.TextLabel.text);
        shared.YesNo.YesOnlyButton.OnClick();

        // OK on the first message runs its callback and leaves the dialog open with the queued
        // second message.
        Assert.True(firstClosed);
        Assert.True(shared.YesNo.gameObject.activeSelf);
        Assert.Equal("second", shared.YesNo.TextLabel.text);
    }
}
