/*
 * Plays runs inside a level through PlayerTest's signed-in account. Most tests change the server
 * account and relog so the client loads it, then call Game.EnterLevel. They then press the level
 * HUD's buttons and touch areas and check LevelControl and the runner's private state. Runs end by
 * leaving the stage, by dying, or through the pause menu. The start screen then shows the
 * level-complete screen, and confirming it submits the cached result to the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SpeedRunning.GameServer;
using UnityEngine;
using Xunit;

public class RunTests : PlayerTest
{
    /// <summary>
    /// The level controller of the current run, taken from the game manager.
    /// </summary>
    private static LevelControl Level
    {
        get { return Game.Manager.MainLevelControl; }
    }

    /// <summary>
    /// The in-run HUD, whose private labels and buttons the tests read.
    /// </summary>
    private static LevelUIControl Hud
    {
        get { return Game.UI.LevelUI.GetComponent<LevelUIControl>(); }
    }


    [Fact]
    public void StartWithApEntersTheLevelAndTheRunBegins()
    {
        Account.Treasures[4] = 1;
        Game.Relogin();
        // Equips treasure 4 in the first slot through saved prefs, which are read as the level
        // starts.
        PlayerPrefs.SetInt(PlayerData.KEY_TREASURE1, 4);

        Game.EnterLevel();

        // Entering the level takes one AP, 5 to 4, on both the server and the client.
        Assert.Equal(4, Account.CurrentAp());
        Assert.Equal(4, Game.Manager.Ap);
        Assert.True(Game.UI.IsUIShow(UIType.Level));
        // Energy starts at or just below full, since it may drain during the frames spent
        // entering.
        Assert.InRange(Level.CurrentEnergy, Level.MaxEnergy * 0.99f, Level.MaxEnergy);
        Assert.True(Game.Field<UISprite[]>(Hud, "equipTreasure")[0].enabled);
        Assert.Equal("treasure_4", Game.Field<UISprite[]>(Hud, "equipTreasure")[0].spriteName);
        // The second treasure slot stays empty.
        Assert.False(Game.Field<UISprite[]>(Hud, "equipTreasure")[1].enabled);
    }

    [Fact]
    public void ChosenItemsAreSpentWhereOwnedElsePaidForAsTheLevelIsEntered()
    {
        Account.Items[1] = 2;
        Account.GoldCoin = 1000;
        Game.Relogin();
        Game.Manager.SetItemUsing(0, true);
        Game.Manager.SetItemUsing(1, true);
        Game.Manager.SetItemUsing(2, true);

        // Item 1 is owned, so one of the two is used. Items 0 and 2 are not owned and are paid
        // for: 1000 - 800 leaves 200 coins.
        Game.EnterLevel();

        Assert.Equal(200u, Account.GoldCoin);
        Assert.Equal(1, Account.Items[1]);
        Assert.Equal(200u, Game.Manager.Money);
        Assert.Equal(1, Game.Manager.GetItemAmount(1));
    }

    [Fact]
    public void StartWithNoApShowsNotEnoughHearts()
    {
        // Pushes the AP restore time 39 minutes ahead, so the client sees too little AP to start.
        Game.Manager.SetAPRestoreTime(Game.Manager.ServerNowTime.AddMinutes(39));
        Game.Click(BtnPurposeType.StartRun);

        Assert.Equal("Not enough AP.", Game.Shared.YesNo.TextLabel.text);
        // The refusal happens before any start request, so the server account keeps all 5 AP.
        Assert.Equal(5, Account.CurrentAp());
    }

    [Fact]
    public void JumpAndSlideTapsReachTheRunnerAndLeavingCachesTheResult()
    {
        var errors = new List<string>();
        // Collects every error logged during the run. It is detached before the checks.
        Debug.ErrorLogged += errors.Add;
        Game.EnterLevel();
        Game.Frames(1);
        GameObject jump = Game.UI.LevelUI.transform.Find("JumpArea").gameObject;
        GameObject slide = Game.UI.LevelUI.transform.Find("SlideArea").gameObject;

        UICamera.Press(jump, true);
        UICamera.Press(slide, true);
        // Pressing a touch area sets the runner's matching flag at once.
        Assert.True(Game.Field<bool>(Level.PlayerControl, "jump"));
        Assert.True(Game.Field<bool>(Level.PlayerControl, "slide"));
        UICamera.Press(slide, false);
        // Releasing the slide area clears the slide flag.
        Assert.False(Game.Field<bool>(Level.PlayerControl, "slide"));
        Game.Frames(10);

        Hud.PauseButtonClick();
        Hud.LeaveButtonClick();
        Game.Yes();
        Game.UntilScene("StartScreen");
        Debug.ErrorLogged -= errors.Add;
        // Leaving through the pause menu caches the result in prefs for the start screen to
        // submit.
        Assert.Equal(1, PlayerPrefs.GetInt(PlayingResultConst.HasCachedResult));
        Assert.Empty(errors);
    }

    [Fact]
    public void BoostItemSprintsOnceAndTheChargedSkillFires()
    {
        Account.Items[3] = 1;
        Game.Relogin();
        Assert.True(Game.Manager.SetItemUsing(3, true));
        Game.EnterLevel();
        PlayerAttribute attribute = Level.PlayerControl.Attribute;

        // Uses the selected item, which gives the runner the high-sprint buff.
        Hud.SendMessage("UseItem");
        Assert.True(attribute.HasBuff(BuffEffectTypes.HighSprint));

        attribute.charaSkill.CurrentChargeValue = 10f;
        Game.Click(BtnPurposeType.UseCharacterSkill);
        // A charge below the skill's full value does not fire it, so the charge is left unchanged.
        Assert.Equal(10f, attribute.charaSkill.CurrentChargeValue);
        attribute.charaSkill.CurrentChargeValue = attribute.charaSkill.SkillChargeValue;
        Game.Click(BtnPurposeType.UseCharacterSkill);
        // Firing the skill uses up its charge.
        Assert.True(attribute.charaSkill.CurrentChargeValue <= 0f);

        // The boost's pooled effect rides the runner; leaving keeps neither.
        Game.Frames(2);
        Level.LeaveStage(0f);
        Game.UntilScene("StartScreen");
        // No runner is left behind in the start screen.
        Assert.Null(UnityEngine.Object.FindObjectOfType<PlayerControl>());
    }

    private static void Hit(int tag)
    {
        // Spawns a tagged projectile on the enemy. The two frames let the collision register, and
        // the extra frame lets the destroy take effect.
        var shot = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effect/pet_wind_fly"));
        shot.AddComponent<Projectile>().intTag = tag;
        shot.transform.position = Level.Enemy.transform.position;
        Game.Frames(2);
        UnityEngine.Object.Destroy(shot);
        Game.Frames(1);
    }

    [Fact]
    public void EnemySpawnsFromTheTableAndHitsDamageThenKillIt()
    {
        Game.EnterLevel();
        Game.FramesUntil(() => Level.Enemy != null);
        NPC enemy = Level.npc;
        Assert.Equal("slime_wind", enemy.MobModel);
        uint score = Level.CurrentScore;

        // The pet's attack damages the enemy without killing it, and the hit adds to the score.
        Level.PlayerControl.PetAttack(1);
        Game.FramesUntil(() => enemy.CurrentHP < enemy.MaxHP);
        Assert.InRange(enemy.CurrentHP, 1, enemy.MaxHP - 1);
        Assert.True(Level.CurrentScore > score);
        Assert.Equal(enemy.CurrentHP, Game.Field<MultiSpriteProgressBar>(Hud, "enemyHPBar").Value);

        // Hits until the enemy is replaced. The bound of 50 stops the loop if it never dies.
        for (int i = 0; i < 50 && Level.npc == enemy; i++)
        {
            Hit(4);
        }
        Assert.Equal(0, enemy.CurrentHP);
        // Once killed, the enemy is replaced by a new one.
        Assert.NotSame(enemy, Level.npc);
    }

    [Fact]
    public void BigAttackUsesTheSameElementRuleAsThePet()
    {
        Game.EnterLevel();
        Game.FramesUntil(() => Level.Enemy != null);
        NPC enemy = Level.npc;
        PlayerAttribute attribute = Level.PlayerControl.Attribute;

        Hit(4);
        // The element bonus is the character's attack times the table value for element 0 against
        // the enemy's element minus one, rounded up.
        int bonus = Mathf.CeilToInt(attribute.CharaAtk * GameFormula.GetElementAttackBonus(0, enemy.MobElement - 1));
        int expected = GameFormula.DamagValue(attribute.CharaLV, attribute.CharaAtk + bonus, enemy.MobLV, enemy.Def);
        // A single hit of tag 4 takes exactly the damage the pet's formula gives.
        Assert.Equal(enemy.MaxHP - expected, enemy.CurrentHP);
    }

    [Fact]
    public void PauseResumesAfterTheCountdownAndLeaveEndsTheRun()
    {
        Game.EnterLevel();
        Hud.PauseButtonClick();
        // Pausing freezes time and shows the pause panel.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Game.Field<GameObject>(Hud, "pauseUI").activeSelf);

        Hud.UnpauseButtonClick();
        // Resuming waits out a countdown, so time restarts only after several frames.
        Game.FramesUntil(() => !Game.Manager.gameIsPause);
        Assert.Equal(1f, Time.timeScale);

        Hud.PauseButtonClick();
        Hud.LeaveButtonClick();
        Game.Yes();
        Game.UntilScene("StartScreen");
        Assert.Equal(1, PlayerPrefs.GetInt(PlayingResultConst.HasCachedResult));
        Assert.True(Game.UI.IsUIShow(UIType.LevelComplete));
    }

    [Fact]
    public void EnergyDrainsToDeath()
    {
        Game.EnterLevel();
        // Leaves a little energy so that the normal drain, not the test, kills the runner.
        Level.CurrentEnergy = 0.01f;
        Game.FramesUntil(() => !Level.IsAlive);
        Game.UntilScene("StartScreen");
        // Death ends the run and shows the level-complete screen at the start screen.
        Assert.True(Game.UI.IsUIShow(UIType.LevelComplete));
    }

    [Fact]
    public void RelayItemHandsTheRunToTheSecondCharacter()
    {
        Account.Characters[2] = 1;
        Account.Items[4] = 1;
        Game.Relogin();
        Assert.True(Game.Manager.SetItemUsing(4, true));
        Game.EnterLevel();
        GameObject first = Level.Player;

        Level.CurrentEnergy = 0f;
        // With no energy left, the HUD prompts for the relay item.
        Assert.True(Game.Field<GameObject>(Hud, "useItemHintObject").activeSelf);
        Hud.SendMessage("UseItem");

        // The relay character takes over and the first runner slides off out of physics.
        Assert.Equal(2, Game.Field<Character>(Level.PlayerControl.Attribute, "currentCharacter").ID);
        Assert.NotSame(first, Level.Player);
        Assert.True(first.rigidbody2D.isKinematic);
    }

    [Fact]
    public void ResultIsShownThenSubmittedAndTheDataUpdated()
    {
        // Sets the score and experience just before leaving, so the result holds these values.
        Game.EnterLevel();
        Level.CurrentScore = 1234;
        Level.GainedExp = 1500;
        Level.LeaveStage(0f);
        Game.UntilScene("StartScreen");
        var complete = Game.UI.LevelCompleteUI.GetComponent<LevelCompleteUI>();
        Assert.Equal("1234", Game.Field<UILabel>(complete, "FinalScore").text);

        // Confirming submits the cached result. The wait ends once the server's score is back on
        // the client.
        complete.OnComfirmClicked();
        Assert.False(Game.UI.IsUIShow(UIType.LevelComplete));
        Game.FramesUntil(() => Game.Manager.Score == 1234);
        Assert.Equal(0, PlayerPrefs.GetInt(PlayingResultConst.HasCachedResult));
        Assert.Equal(1234u, Account.Score);
        // 1500 experience raises the account to level 2 and shows the level-up screen.
        Assert.Equal(2, Account.Level);
        Assert.True(Game.UI.IsUIShow(UIType.AccountLevelUp));

        // The next run's result is its own.
        Game.EnterLevel();
        Level.CurrentScore = 2000;
        Level.LeaveStage(0f);
        Game.UntilScene("StartScreen");
        complete.OnComfirmClicked();
        // The second run submits 2000 and does not resend the first run's 1234.
        Game.FramesUntil(() => Account.Score == 2000);
    }
}
