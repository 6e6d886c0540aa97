/*
 * Tests the game's data store, event dispatcher, inventory and MD5Code round trip, each starting
 * from GameTest's fresh temp save folder. Each test registers its own listeners and removes them
 * before asserting, so none stay on the static dispatcher for later tests even when an assertion
 * fails.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FoundationTests : GameTest
{
    [Fact]
    public void GameValuesKeepTheHighestScoreDispatchTheirEventsAndResetPerRun()
    {
        GameDataManager.Initialize();
        int statusEvents = 0;
        OnGameEvent onStatus = (sender, evt) => statusEvents++;
        GameEventDispatcher.addListener(G_GameStatusEvent.Tag, onStatus);
        int startedLevel = int.MinValue;
        OnGameEvent onStart = (sender, evt) => startedLevel = ((G_StartGameEvent)evt).curLevelId;
        GameEventDispatcher.addListener(G_StartGameEvent.EVT_TAG, onStart);

        // Setting a game score above the stored highest raises the highest to 120. ResetInGame
        // then sets the game score to zero but keeps the highest.
        GameDataManager.setVal(G_DataType.Score_Highest, 100);
        GameDataManager.setVal(G_DataType.Score_Game, 120);
        // Together, the status and level writes must produce one status event and a start event
        // carrying level 4, and must leave level mode entered and a game running.
        GameDataManager.setVal(G_DataType.Game_Status, 3);
        GameDataManager.setVal(G_DataType.Game_Level, 4);
        GameDataManager.ResetInGame();

        GameEventDispatcher.removeListener(G_GameStatusEvent.Tag, onStatus);
        GameEventDispatcher.removeListener(G_StartGameEvent.EVT_TAG, onStart);
        Assert.Equal(1, statusEvents);
        Assert.Equal(120, GameDataManager.getVali(G_DataType.Score_Highest));
        Assert.Equal(0, GameDataManager.getVali(G_DataType.Score_Game));
        Assert.Equal(4, startedLevel);
        Assert.True(GameDataManager.HasEnterLevelMode);
        Assert.True(GameDataManager.CurrentGaming);
    }

    [Fact]
    public void AListenerRemovedDuringADispatchIsStillCalledInItAndGoneAfter()
    {
        List<string> calls = new List<string>();
        OnGameEvent second = (sender, evt) => calls.Add("second");
        OnGameEvent first = (sender, evt) =>
        {
            calls.Add("first");
            // This listener is removed while the dispatch runs. Second is still called in this
            // dispatch but not in the next, which gives first, second, first.
            GameEventDispatcher.removeListener("BusTest", second);
        };
        GameEventDispatcher.addListener("BusTest", first);
        GameEventDispatcher.addListener("BusTest", second);

        GameEventDispatcher.dispatcherEvent(null, new GameEvent("BusTest"));
        GameEventDispatcher.dispatcherEvent(null, new GameEvent("BusTest"));

        GameEventDispatcher.removeListener("BusTest", first);
        OnGameEvent last = (sender, evt) => calls.Add("last");
        OnGameEvent outer = (sender, evt) =>
        {
            // A nested dispatch of another tag inside the outer dispatch must not disturb it: last
            // still runs once and is then gone.
            GameEventDispatcher.dispatcherEvent(null, new GameEvent("BusInner"));
            GameEventDispatcher.removeListener("BusOuter", last);
        };
        GameEventDispatcher.addListener("BusOuter", outer);
        GameEventDispatcher.addListener("BusOuter", last);

        GameEventDispatcher.dispatcherEvent(null, new GameEvent("BusOuter"));
        GameEventDispatcher.dispatcherEvent(null, new GameEvent("BusOuter"));

        GameEventDispatcher.removeListener("BusOuter", outer);
        Assert.Equal(new[] { "first", "second", "first", "last" }, calls);
    }

    [Fact]
    public void TheInventoryAddsUsesAndUpgradesAnnouncesEachChangeAndKeepsItSaved()
    {
        ItemManager items = new ItemManager();
        List<int> counted = new List<int>();
        List<int> upgraded = new List<int>();
        OnGameEvent onCount = (sender, evt) => counted.Add((int)((ItemCountChangeEvent)evt).itemId);
        OnGameEvent onUpgrade = (sender, evt) => upgraded.Add((int)((ItemUpgradeEvent)evt).itemId);
        GameEventDispatcher.addListener(ItemCountChangeEvent.ITEM_COUNT_CHANGE_EVENT_TAG, onCount);
        GameEventDispatcher.addListener(ItemUpgradeEvent.ITEM_UPGRADE_EVENT_TAG, onUpgrade);

        items.AddItem(2, 50);
        // Only 50 are held, so using 80 fails, changes nothing and sends no count event. Using 30
        // then leaves 20.
        bool usedTooMany = items.UseItem(2, 80);
        bool used = items.UseItem(2, 30);
        items.UpgradeItemTo(1100, 3);

        GameEventDispatcher.removeListener(ItemCountChangeEvent.ITEM_COUNT_CHANGE_EVENT_TAG, onCount);
        GameEventDispatcher.removeListener(ItemUpgradeEvent.ITEM_UPGRADE_EVENT_TAG, onUpgrade);
        Assert.False(usedTooMany);
        Assert.True(used);
        // There is one count event for the add and one for the successful use.
        Assert.Equal(new[] { 2, 2 }, counted);
        Assert.Equal(new[] { 1100 }, upgraded);
        // A fresh manager reads the saved state back, so the changes must already be saved.
        ItemManager reopened = new ItemManager();
        Assert.Equal(20, reopened.GetItem(2).Count);
        Assert.Equal(3, reopened.GetItem(1100).Level);
        Assert.Equal("金币", reopened.GetItem(2).name);
    }

    [Fact]
    public void Md5CodeDecodeGivesBackTheEncodedText()
    {
        foreach (string text in new[] { "_key_v__c_v_k_", "0", "12", "版本7" })
        {
            // Each text, including a non-ASCII one, must survive an encode followed by a decode.
            Assert.Equal(text, MD5Code.Decode(MD5Code.Encode(text)));
        }
    }
}
