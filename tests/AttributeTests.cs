/*
 * Tests of the player's run attributes: each test starts the game afresh through the constructor,
 * which xUnit runs once per test. It then builds a runner from a fixed character and skateboard,
 * plus any treasures given, and checks how bumps, item buffs, trigger buffs and a relay character
 * change its numbers.
 */
using UnityEngine;
using Xunit;

public class AttributeTests
{
    public AttributeTests()
    {
        Game.Start();
    }

    private static PlayerAttribute Runner(params Treasure[] treasures)
    {
        // The treasures passed in are the only thing that differs between runners, so a test's
        // bump result can be traced back to them.
        return new PlayerAttribute(new Character(1, 1), new Skateboard(2, 1), treasures);
    }

    [Fact]
    public void BumpsDestroyWhileSprintingPushAwayWhileLargeAndOtherwiseHurtLessByTheGuard()
    {
        float damage = 10f;
        Assert.Equal(BumpedResultType.Damage, Runner(new Treasure(1, 1)).Bumped(ref damage));
        // With treasure (1, 1) held, the 10 damage of the bump still counts as Damage but arrives
        // as 9.
        Assert.Equal(9f, damage);

        PlayerAttribute sprinting = Runner();
        sprinting.GainSprint();
        damage = 10f;
        Assert.Equal(BumpedResultType.Destroy, sprinting.Bumped(ref damage));
        // While sprinting, the bump destroys what hit the runner and no damage is left, so damage
        // goes from 10 to 0.
        Assert.Equal(0f, damage);

        PlayerAttribute large = Runner();
        large.GainEnlarge();
        damage = 10f;
        Assert.Equal(BumpedResultType.BumpAway, large.Bumped(ref damage));
        Assert.Equal(0f, damage);
    }

    [Fact]
    public void ItemBuffsRaiseEnergyPickupsItemTimeAndCoins()
    {
        PlayerAttribute runner = Runner();
        // The three buffs last forever with no source object, so they stay active when the
        // properties are read below.
        runner.AddBuff(new BuffEffect(null, BuffEffectTypes.RegenBonus, false, 1, GameSetting.HPBonusItemValue, LastingTypes.Forever, 0f));
        runner.AddBuff(new BuffEffect(null, BuffEffectTypes.ItemTimeBonus, false, 2, GameSetting.TimeBonusItemValue, LastingTypes.Forever, 0f));
        runner.AddBuff(new BuffEffect(null, BuffEffectTypes.CoinBonus, false, 2, GameSetting.EXPBonusItemValue, LastingTypes.Forever, 0f));

        // These expected values come from the GameSetting item constants passed above, so changing
        // those constants changes these numbers.
        Assert.Equal(40f, runner.HPRestoreBonus);
        Assert.Equal(0.4f, runner.StrengthenItemTimeRateBonus);
        Assert.Equal(1f, runner.CoinBonusRate);
    }

    [Fact]
    public void ARemovedTriggerBuffNoLongerFires()
    {
        PlayerAttribute runner = Runner();
        object source = new object();
        runner.AddBuff(new TriggerBuff(source, BuffEffectTypes.CoinBonus, false, BuffTriggerTypes.TriggerJump, 1f, 2f, 0.5f, LastingTypes.Forever, 5f));
        // The buff is removed by the same source object it was added with, before it has ever
        // fired.
        runner.RemoveBuffFromSource(source);

        runner.UpdateBuffTrigger(BuffTriggerTypes.TriggerJump, 1f);
        // A jump trigger after the removal gives no coin bonus: the rate stays 0 instead of taking
        // the buff's values.
        Assert.Equal(0f, runner.CoinBonusRate);
    }

    [Fact]
    public void ARelayCharacterBringsItsOwnHpAndDefence()
    {
        PlayerAttribute runner = Runner();
        // The HP and defence asserted here belong to the new character, not to the runner's
        // original one.
        runner.ChangeCharacter(new Character(2, 5));

        Assert.Equal(120f, runner.HP);
        Assert.Equal(14, runner.Def);
    }
}
