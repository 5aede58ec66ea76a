/*
 * Checks pure helpers that need no running game, except the last class, which starts one: request
 * building, a priority queue, the element and damage formulas, and the resource cache.
 */
using System.Collections.Generic;
using Xunit;

public class RulesTests
{
    [Fact]
    public void RequestLeavesOutParamWhenNone()
    {
        var withParam = RequestFactory.CreateRequestDictionary("login", new Dictionary<string, object> { { "guid", "g" } });
        var without = RequestFactory.CreateRequestDictionary("ping", null);

        Assert.Equal("login", withParam["function"]);
        Assert.Equal("g", ((Dictionary<string, object>)withParam["param"])["guid"]);
        // With no parameters, the param key is left out entirely, not sent as null.
        Assert.False(without.ContainsKey("param"));
        Assert.Equal("{\"function\":\"ping\"}", MiniJsonExtension.ToJson(without));
    }

    [Fact]
    public void PriorityQueueOrdersByPriorityThenArrival()
    {
        var queue = new PriorityQueue<string>();
        queue.Enqueue("late", 2);
        queue.Enqueue("first", 1);
        queue.Enqueue("second", 1);
        // Moving "late" to priority 1 places it after the items already at 1, as though it had
        // just arrived.
        queue.Reinsert("late", 1);

        Assert.Equal("first", queue.Dequeue());
        Assert.Equal("second", queue.Dequeue());
        Assert.Equal("late", queue.Dequeue());
        // An empty queue returns null instead of throwing.
        Assert.Null(queue.Dequeue());
    }

    [Fact]
    public void ElementBonusFollowsTheTableAndIgnoresUnknownElements()
    {
        Assert.Equal(0.5f, GameFormula.GetElementAttackBonus(0, 1));
        Assert.Equal(-0.5f, GameFormula.GetElementAttackBonus(1, 0));
        // Element indexes outside the table give no bonus.
        Assert.Equal(0f, GameFormula.GetElementAttackBonus(3, 0));
        Assert.Equal(0f, GameFormula.GetElementAttackBonus(0, -1));
    }

    [Fact]
    public void DamageScalesWithLevelGapAndIsAtLeastOne()
    {
        // Equal levels give attack minus defence (80). A defender five levels higher lowers this
        // to 77.
        Assert.Equal(77, GameFormula.DamagValue(10, 100, 15, 20));
        Assert.Equal(103, GameFormula.DamagValue(15, 200, 10, 100));
        Assert.Equal(80, GameFormula.DamagValue(10, 100, 10, 20));
        // Defence above attack still leaves a damage of 1.
        Assert.Equal(1, GameFormula.DamagValue(10, 5, 10, 50));
    }
}

public class ResourceCenterTests
{
    [Fact]
    public void CacheIsKeyedByTheFileNameAloneAndTextComesFromResources()
    {
        Game.Start();
        UnityEngine.Object first = ResourceCenter.Load("Json/String_C");
        // The cache is keyed by file name alone, ignoring folder and letter case, so both paths
        // return the same object.
        Assert.Same(first, ResourceCenter.Load("Elsewhere/string_c"));
        Assert.StartsWith("[", ResourceCenter.LoadText("Json/Link_C"));
        // A missing text asset gives an empty string instead of null.
        Assert.Equal("", ResourceCenter.LoadText("Json/Missing_C"));
    }
}
