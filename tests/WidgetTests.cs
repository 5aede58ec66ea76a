/*
 * Tests two UI components on bare GameObjects placed into the engine loop. One checks how a sprite
 * counter lights and clamps its row, and the other checks a number tween that runs while timeScale
 * is 0.
 */
using UnityEngine;
using Xunit;

public class WidgetTests
{
    public WidgetTests()
    {
        Game.Start();
    }

    [Fact]
    public void SpriteCounterLightsThatManySpritesWithinItsRow()
    {
        var go = new GameObject("Hearts");
        var counter = go.AddComponent<SpriteCounter>();
        EngineLoop.Place(go);

        // A value of 4 lights sprites 0 to 3, so index 3 is on and 4 is off. A value of 9 clamps
        // to 6, the row length, and -1 clamps to 0.
        counter.Value = 4;
        Assert.True(counter.GetSprite(3).enabled);
        Assert.False(counter.GetSprite(4).enabled);
        counter.Value = 9;
        Assert.Equal(6, counter.Value);
        counter.Value = -1;
        Assert.Equal(0, counter.Value);
        Assert.Null(counter.GetSprite(6));
        Assert.Null(counter.GetSprite(-1));
    }

    [Fact]
    public void NumberTweenCountsInRealTimeAndThenFinishes()
    {
        var go = new GameObject("Coins");
        var tween = go.AddComponent<TweenNumberUI_UInt>();
        EngineLoop.Place(go);
        bool finished = false;
        EventDelegate.Add(tween.onFinished, () => finished = true);
        tween.duration = 1f;
        tween.from = 100;
        tween.to = 200;
        // The tween must still advance with timeScale at 0: half of the one-second duration yields
        // 150, midway from 100 to 200.
        Time.timeScale = 0f;

        HelpTools.ReplayTween(tween);
        Game.Frames(1, 0.5f);
        Assert.Equal(150u, go.GetComponent<NumberUI_UInt>().Value);
        // The second half-second reaches the end, so the value is 200, onFinished has fired and
        // the tween has disabled itself.
        Game.Frames(1, 0.5f);

        Assert.Equal(200u, tween.value);
        Assert.True(finished);
        Assert.False(tween.enabled);
    }
}
