/*
 * These xUnit tests drive a logged-in `Scene` through its backend stub and game components, let it
 * run with `Frames()`, and then check sprites, texts and which objects are active. They cover rank
 * badges, chest slots, bot matches, the gold needed for a bet, the tournament ladder,
 * `TimerController`, and a hero saved and loaded again under a culture that uses a comma as its
 * decimal separator. `CountingTimer` and `Shown` are small helpers that the tests share.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.FantasyHeroes.Scripts;
using GameSparks.Platforms;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Adds up every tick count it is given, so a test can compare how far each registered timer
    /// was moved.
    /// </summary>
    class CountingTimer : IControlledTimer
    {
        public long Ticks;

        public void Update(long ticks)
        {
            Ticks += ticks;
        }
    }

    /// <summary>
    /// Reads `activeSelf`, which is the object's own flag; an object can report true here while an
    /// inactive parent still hides it.
    /// </summary>
    static bool Shown(Scene scene, string name)
    {
        return scene.Objects[name].activeSelf;
    }

    [Fact]
    public void RankBadgeStarPriceAndBonusTimerFollowTheirBounds()
    {
        Scene scene = JobTests.LoggedIn();
        // Each key sits on one side of a band edge, for example 499 gives wood and 500 gives
        // silver, so an off-by-one error in a comparison would fail here.
        Dictionary<long, string> bands = new Dictionary<long, string> { [499] = "rankWood", [500] = "rankSilver", [1099] = "rankSilver", [1100] = "rankGold", [4499] = "rankRuby", [4500] = "rankKing" };
        foreach (KeyValuePair<long, string> band in bands)
        {
            scene.Backend.SetCurrencies("alice", 500, band.Key, 0, 1, 1, 1);
            scene.Backend.SetBonusTimer("alice", 0.5);
            scene.Player.LoadThePlayer();
            scene.Frames();
            Assert.Equal(band.Value, scene.Player.rankSprite.sprite.name);
            // The star price and the claim label are expected to stay the same in every band.
            Assert.Equal("10", scene.Player.starPrice.text);
            Assert.Equal("Claim", scene.Player.bonusSkulliesTimer.text);
        }
    }

    [Fact]
    public void ChestSlotsShowTypeAndTime()
    {
        Scene scene = JobTests.LoggedIn();
        // A time of "0" shows "Claim reward", a null time shows "Unlock", and slot 3 is never set,
        // so it must show the empty chest.
        scene.Backend.SetChest("alice", 0, "COINS", "0");
        scene.Backend.SetChest("alice", 1, "DIAMOND", "3600");
        scene.Backend.SetChest("alice", 2, "RUBY", null);
        // Setting this text first shows that a slot with time left keeps its text unchanged during
        // this load.
        scene.Player.chestText[1].text = "before";
        scene.Player.LoadThePlayer();
        scene.Frames();
        Assert.Equal(new[] { "chestCOINS", "chestDIAMOND", "chestRUBY", "chestEMPTY" }, scene.Player.chest.Select(c => c.sprite.name));
        Assert.Equal(new[] { "Claim reward", "before", "Unlock", "Empty slot" }, scene.Player.chestText.Select(c => c.text));
    }

    [Fact]
    public void BotMatchEndsInDefeatAndDrawsCostNoLife()
    {
        Scene scene = JobTests.BotMatch(1, 2, 3, 1);
        scene.Rps.ChooseRockBot();
        scene.Frames();
        // A draw leaves the score at 3 and brings the move buttons back, so no life is lost.
        Assert.Equal("Draw!", scene.Rps.statusText.text);
        Assert.Equal("3", scene.Rps.GetMyScore());
        Assert.True(Shown(scene, "rpsBttns"));
        scene.Rps.ChooseRockBot();
        scene.Frames();
        scene.Rps.ChoosePaperBot();
        scene.Frames();
        scene.Rps.ChooseScissorsBot();
        scene.Frames();
        // After three more rounds the score is 0 and the enemy's is 3, every heart is empty, and
        // the 50-gold bet is taken off the 500.
        Assert.Equal("0", scene.Rps.GetMyScore());
        Assert.Equal("3", scene.Rps.GetEnemyScore());
        Assert.All(scene.Rps.myLifes, heart => Assert.Equal("emptyHeart", heart.sprite.name));
        Assert.Equal("Defeat!", scene.Rps.flagText.text);
        Assert.Equal("500 - 50 = 450", scene.Rps.goldGain.text);
        Assert.True(scene.GameFigure.Animator.GetCurrentAnimatorStateInfo(0).IsName("Die"));
        Assert.False(Shown(scene, "rpsBttns"));
    }

    [Fact]
    public void BotMatchNeedsTheGoldOfItsBet()
    {
        Scene scene = JobTests.LoggedIn();
        // A bet of 501 is refused, so the game canvas never opens.
        scene.Bot.StartGame(501);
        scene.Frames();
        Assert.True(Shown(scene, "mainMenuCanvas") && !Shown(scene, "inGameCanvas"));
        // With no match the backend refuses the move, and the buttons come back.
        scene.Rps.ChooseRockBot();
        scene.Frames();
        Assert.True(Shown(scene, "rpsBttns"));
    }

    [Fact]
    public void LadderShowsItsChestsPortraitsAndButtonsByArenaAndStatus()
    {
        Scene scene = JobTests.LoggedIn();
        scene.Tour.setupBeginner(2, "WON");
        // Arena index 2 shows three ladder heads, the arena index plus one.
        Assert.Equal(3, scene.LadderHeads.Count(h => h.gameObject.activeSelf));
        Assert.True(Shown(scene, "claimRewardBttn") && !Shown(scene, "searchBttn"));
        scene.Tour.setupHard(0, "UNFINISHED");
        // In the hard ladder the chest sprites climb from four silver, through two gold, to one
        // sapphire.
        Assert.Equal(new[] { "chestSILVER", "chestSILVER", "chestSILVER", "chestSILVER", "chestGOLD", "chestGOLD", "chestSAPPHIRE" }, scene.Tour.chest.Select(c => c.sprite.name));
        Assert.True(!Shown(scene, "claimRewardBttn") && Shown(scene, "searchBttn"));
        scene.Tour.setupExpert(1, "WON");
        // Only indexes 0, 4 and 6 are checked, which are the first slot and the two slots after
        // each change of tier.
        Assert.Equal(new[] { "chestSAPPHIRE", "chestEMERALD", "chestRUBY" }, new[] { 0, 4, 6 }.Select(i => scene.Tour.chest[i].sprite.name));
        Assert.True(Shown(scene, "claimRewardBttn") && !Shown(scene, "searchBttn"));
        scene.Tour.finishTournament();
        scene.Frames();
        // After the tournament ends, only the first head is still shown.
        Assert.Equal(new[] { true, false, false }, scene.LadderHeads.Take(3).Select(h => h.gameObject.activeSelf));
    }

    [Fact]
    public void MatchmakingNeedsTheGoldOfItsBet()
    {
        Scene scene = JobTests.LoggedIn();
        // Bob is queued with a bet of 0 while Alice asks for 501; the refusal leaves the
        // matchmaking text null.
        scene.Backend.QueueForMatch("bob", "SINGLE_MATCH", 0);
        scene.Lobby.FindPlayersNormal(501);
        scene.Frames();
        Assert.Null(scene.Lobby.matchMakingText.text);
        Assert.True(Shown(scene, "mainMenuCanvas") && !Shown(scene, "inGameCanvas"));
    }

    [Fact]
    public void TimerControllerTicksEachTimerUntilRemoved()
    {
        TimerController controller = new TimerController();
        CountingTimer kept = new CountingTimer();
        CountingTimer removed = new CountingTimer();
        // `Initialize` runs before any timer is added.
        controller.Initialize();
        controller.AddTimer(kept);
        controller.AddTimer(removed);
        // The short sleep makes the time passed, and so the ticks, greater than zero.
        System.Threading.Thread.Sleep(5);
        controller.Update();
        // Both timers must get the same number of ticks from one `Update`.
        Assert.True(removed.Ticks > 0 && removed.Ticks == kept.Ticks);
        controller.RemoveTimer(removed);
        long before = removed.Ticks;
        System.Threading.Thread.Sleep(5);
        controller.Update();
        // A removed timer gets no more ticks, while the kept one keeps counting.
        Assert.Equal(before, removed.Ticks);
        Assert.True(kept.Ticks > before);
    }

    [Fact]
    public void HeroRoundTripsWithAndWithoutOptionalParts()
    {
        // A device whose decimal separator is a comma reads the colours as they were saved.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Under de-DE, 0.25 is written "0,25", so saving and reading the colours must not depend
        // on the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Scene scene = JobTests.LoggedIn(hero: false);
        foreach (string part in new[] { "Eyebrows", "Beard", "Helmet", "Back" })
        {
            // Index -1 removes an optional part; the null `Beard` and the Helmet dropdown value of
            // -1 later confirm this.
            scene.Editor.SetPart(part, -1);
        }
        scene.Editor.SetPart("Mouth", 5);
        scene.Editor.SetPart("Body", 1);
        scene.Editor.SetPart("Armor", 7);
        scene.Editor.SetColor("Body", 0.25f, 0.5f, 0.75f);
        scene.Loader.SaveTheDummy();
        scene.Frames();
        // The saved hero is copied to bob, so the enemy load reads the same data.
        scene.Backend.CopyHero("alice", "bob");
        scene.Tour.loadHead("P2", 0);
        scene.Loader.LoadEnemyDummy("P2");
        scene.Frames();
        foreach (Character figure in new[] { scene.MyFigure, scene.EnemyFigure })
        {
            Assert.Equal(new[] { "Eyes0", "Mouth5", "Body1", "Armor7" }, new[] { figure.Eyes, figure.Mouth, figure.BodyShin, figure.ArmorTorso }.Select(s => s.name));
            Assert.Null(figure.Beard);
            // The leg renderer shows the body colour that was set, with alpha 1.
            Assert.Equal("RGBA(0.250, 0.500, 0.750, 1.000)", figure.BodyLegRenderers[1].color.ToString());
        }
        Assert.Equal(new[] { "Eyes0", "Mouth5" }, new[] { scene.RivalHeads[0].Eyes, scene.RivalHeads[0].Mouth }.Select(s => s.name));
        Assert.Equal("RGBA(0.250, 0.500, 0.750, 1.000)", scene.RivalHeads[0].EarsRenderer.color.ToString());
        Assert.Equal("Body1", scene.CharFigure.BodyArmL.name);
        Assert.Equal(-1, scene.Editor.Dropdowns["Helmet"]);
        Assert.Equal(7, scene.Editor.Dropdowns["Armor"]);

        // The second save adds a helmet and a beard, and the hair is expected to come out as the
        // first short-hair sprite.
        scene.Editor.SetPart("Helmet", 9);
        scene.Editor.SetPart("Beard", 1);
        scene.Loader.SaveTheDummy();
        scene.Frames();
        Assert.Equal("Helmet9", scene.MyHead.Helmet.name);
        // `Assert.Same` checks that it is the same sprite instance, not just a sprite with the
        // same name.
        Assert.Same(scene.Sprites.HairShort[0].Sprite, scene.MyFigure.Hair);
        Assert.Equal("Beard1", scene.MyFigure.BeardRenderer.sprite.name);
        // The culture is put back so that later tests run under the culture they started with.
        CultureInfo.CurrentCulture = culture;
    }
}
