using System;
using System.IO;
using System.Linq;
using Assets.FantasyHeroes.Scripts;
using GameSparks.Api.Requests;
using GameSparks.Backend;
using GameSparks.Core;
using GameSparks.Platforms;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the design, run through the scene as the example builds it.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The bot's moves in turn, for a backend whose matches must end one way.
    /// </summary>
    public class BotMoves : System.Random
    {
        /// <summary>
        /// The bot's moves, used in turn; there must be at least one, or the modulo in `Next`
        /// divides by zero.
        /// </summary>
        readonly int[] moves;
        /// <summary>
        /// Index of the next move. It counts every call and is reduced modulo the array length when
        /// read.
        /// </summary>
        int next;

        /// <summary>
        /// The moves are kept as given, not copied, so a caller changing the array afterwards
        /// changes what the bot plays.
        /// </summary>
        public BotMoves(params int[] moves)
        {
            this.moves = moves;
        }

        /// <summary>
        /// Ignores both bounds and cycles through the moves. For example, with moves {2, 3},
        /// successive calls return 2, 3, 2, 3. Only this overload is replaced; other
        /// `System.Random` methods keep their own draws.
        /// </summary>
        public override int Next(int minValue, int maxValue)
        {
            return moves[next++ % moves.Length];
        }
    }

    /// <summary>
    /// Alice logged in, with a hero of the editor's first look unless told otherwise.
    /// </summary>
    public static Scene LoggedIn(bool hero = true)
    {
        // Builds a fresh scene, goes to the login screen and logs in as alice with her right
        // password.
        Scene scene = Scene.Build();
        scene.Menu.goToLogin();
        scene.Login.userNameInput.text = "alice";
        scene.Login.passwordInput.text = "alice1";
        scene.Login.AuthorizePlayerBttn();
        // The login answer arrives only during frames; without them the scene would still show the
        // login canvas.
        scene.Frames();
        // Without a saved hero, login leaves alice in the character editor, which is what the
        // editor tests need.
        if (hero)
        {
            // Saves the editor's figure as it stands, which is the first look unless a test has
            // changed it.
            scene.Loader.SaveTheDummy();
            scene.Frames();
        }
        return scene;
    }

    /// <summary>
    /// Alice in a bot match of 50 gold whose bot plays the given moves in turn.
    /// </summary>
    public static Scene BotMatch(params int[] botMoves)
    {
        // The match needs a saved hero, so `LoggedIn` is called with its default.
        Scene scene = LoggedIn();
        // Set before `StartGame`, so every draw that goes through the backend's `Random` from this
        // point comes from the given moves.
        scene.Backend.Random = new BotMoves(botMoves);
        scene.Bot.StartGame(50);
        scene.Frames();
        return scene;
    }

    /// <summary>
    /// Reads only the object's own flag, not its parents', so an object switched on under a hidden
    /// canvas still counts as shown.
    /// </summary>
    static bool Shown(Scene scene, string name)
    {
        return scene.Objects[name].activeSelf;
    }

    /// <summary>
    /// The sprites a figure's renderers show.
    /// </summary>
    static string[] Drawn(Character figure)
    {
        // Inactive parts are included, and renderers without a sprite are skipped, so the result
        // lists only the sprites actually set.
        return figure.GetComponentsInChildren<SpriteRenderer>(true).Where(r => r.sprite != null).Select(r => r.sprite.name).ToArray();
    }

    /// <summary>
    /// What the scripts log while a handler and the frames after it run.
    /// </summary>
    static string Logged(Scene scene, Action press)
    {
        // `Debug.Log` writes through `Console.WriteLine`, so swapping `Console.Out` captures it.
        // `Debug.LogError` goes to `Console.Error` and is not captured.
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        press();
        scene.Frames();
        // Restores the real output so later tests log normally again.
        Console.SetOut(console);
        return log.ToString();
    }

    [Fact]
    public void StartScreensGoToLoginAndRegisterAndBack()
    {
        Scene scene = Scene.Build();
        scene.Menu.goToLogin();
        Assert.True(Shown(scene, "loginCanvas") && !Shown(scene, "startCanvas"));
        scene.Menu.goBackLogin();
        scene.Menu.goToRegister();
        Assert.True(Shown(scene, "registerCanvas") && !Shown(scene, "loginCanvas") && !Shown(scene, "startCanvas"));
        scene.Menu.goBackRegister();
        Assert.True(Shown(scene, "startCanvas") && !Shown(scene, "registerCanvas"));
    }

    [Fact]
    public void MainMenuMovesBetweenItsScreens()
    {
        Scene scene = Scene.Build();
        // Switched on by hand, since the menu's moves are tested without logging in.
        scene.Objects["mainMenuCanvas"].SetActive(true);
        scene.Menu.mainTochar();
        scene.Menu.chartotour();
        scene.Menu.tourtowork();
        scene.Menu.worktoshop();
        // `Where` keeps the listed order, so this checks that the shop is the only one of the five
        // canvases still shown.
        Assert.Equal(new[] { "shopCanvas" }, new[] { "mainMenuCanvas", "charCanvas", "tournamentCanvas", "workersCanvas", "shopCanvas" }.Where(c => Shown(scene, c)));
        scene.Menu.shoptomain();
        Assert.True(Shown(scene, "mainMenuCanvas") && !Shown(scene, "shopCanvas"));
    }

    [Fact]
    public void RockPaperScissorsMenusSetTheHeader()
    {
        Scene scene = Scene.Build();
        scene.Menu.clickvsComputer();
        Assert.Equal("Player vs Computer", scene.Menu.flagText.text);
        scene.Menu.toPcMenu22();
        Assert.True(Shown(scene, "rpspcmenu22") && !Shown(scene, "rpspcmenu1"));
        scene.Menu.returnPcMenu22();
        scene.Menu.returnPcMenu();
        Assert.Equal("Rock Paper Scissors", scene.Menu.flagText.text);
        scene.Menu.clickvsPlayer();
        Assert.Equal("Player vs Player", scene.Menu.flagText.text);
        scene.Menu.toPlayerMenu23();
        Assert.True(Shown(scene, "rpsplayermenu23") && !Shown(scene, "rpsplayermenu1") && !Shown(scene, "rpsmenu1"));
    }

    [Fact]
    public void ExitGameQuitsThePlayer()
    {
        Scene scene = Scene.Build();
        bool quit = false;
        Action quitting = () => quit = true;
        // `Application.quitting` is static, so the handler is removed right after the call and
        // later tests cannot set this test's flag.
        Application.quitting += quitting;
        scene.Menu.exitGame();
        Application.quitting -= quitting;
        Assert.True(quit);
    }

    [Fact]
    public void LogInShowsErrorOpensEditorOrLoadsHero()
    {
        Scene scene = Scene.Build();
        scene.Login.userNameInput.text = "alice";
        scene.Login.passwordInput.text = "wrong";
        scene.Login.AuthorizePlayerBttn();
        scene.Frames();
        // A wrong password makes the backend's error details appear as raw JSON in the error text.
        Assert.Equal("{\"DETAILS\":\"UNRECOGNISED\"}", scene.Login.error.text);

        scene = LoggedIn(hero: false);
        Assert.True(Shown(scene, "charCanvas") && !Shown(scene, "loginCanvas") && !Shown(scene, "logo"));
        Assert.Contains("Armor0", Drawn(scene.CharFigure));

        scene.Loader.SaveTheDummy();
        scene.Frames();
        // Puts the scene back at the login canvas and clears the head sprite, so the second login
        // must load the saved hero to draw it again.
        scene.Objects["mainMenuCanvas"].SetActive(false);
        scene.Objects["loginCanvas"].SetActive(true);
        scene.MyFigure.HeadRenderer.sprite = null;
        scene.Login.AuthorizePlayerBttn();
        scene.Frames();
        Assert.True(Shown(scene, "mainMenuCanvas") && !Shown(scene, "loginCanvas"));
        Assert.Equal("Head0", scene.MyFigure.HeadRenderer.sprite.name);
    }

    [Fact]
    public void CreatedHeroShowsInTheMainMenu()
    {
        Scene scene = LoggedIn(hero: false);
        scene.Editor.SetPart("Hair", 3);
        scene.Editor.SetColor("Hair", 0.5f, 0.25f, 1f);
        scene.Editor.SetPart("Mouth", 7);
        scene.Editor.SetPart("Helmet", 12);
        scene.Editor.SetPart("Back", 4);
        scene.Loader.SaveTheDummy();
        scene.Frames();
        Assert.True(Shown(scene, "mainMenuCanvas") && !Shown(scene, "charCanvas"));
        Assert.Equal("Hair3", scene.MyFigure.HairRenderer.sprite.name);
        Assert.Subset(Drawn(scene.MyFigure).ToHashSet(), new[] { "Mouth7", "Helmet12", "Back4" }.ToHashSet());
        Assert.Equal("RGBA(0.500, 0.250, 1.000, 1.000)", scene.MyFigure.HairRenderer.color.ToString());
    }

    [Fact]
    public void OwnLookLoadsOntoFiguresAndHeadPortraits()
    {
        Scene scene = LoggedIn();
        scene.Loader.LoadMyDummy();
        scene.Frames();
        // The same saved look must reach the main figure, the game figure, the head portrait and
        // one ladder portrait.
        foreach (Character figure in new[] { scene.MyFigure, scene.GameFigure, scene.MyHead, scene.LadderHeads[6] })
        {
            Assert.Equal("Eyes0", figure.EyesRenderer.sprite.name);
        }
        Assert.Equal("Body0", scene.GameFigure.BodyTorsoRenderer.sprite.name);
        // A head portrait has no torso part, so loading a look leaves it null.
        Assert.Null(scene.MyHead.BodyTorso);
    }

    [Fact]
    public void OpponentLookLoadsOntoTheEnemyFigure()
    {
        Scene scene = LoggedIn(hero: false);
        scene.Editor.SetPart("Mouth", 7);
        scene.Loader.SaveTheDummy();
        scene.Frames();
        // Bob gets alice's saved look, including mouth 7, so the enemy figure loaded for "P2"
        // shows that mouth.
        scene.Backend.CopyHero("alice", "bob");
        scene.Loader.LoadEnemyDummy("P2");
        scene.Frames();
        Assert.Equal("Mouth7", scene.EnemyFigure.Mouth.name);
        Assert.Equal("Head0", scene.EnemyFigure.HeadRenderer.sprite.name);
    }

    [Fact]
    public void ProfileLoadsEveryWidget()
    {
        Scene scene = LoggedIn();
        Assert.Contains("Banner ad failed to load", Logged(scene, scene.Player.LoadThePlayer));
        // Read in the order of the expected array: gold, rank, stars, name, tickets, wins, losses,
        // star price, bonus timer.
        Assert.Equal(new[] { "500", "1200", "3", "Alice", "1", "Won: 0", "Lost: 0", "30", "90 mins" }, new[] { scene.Player.goldText[0], scene.Player.rankText[0], scene.Player.playerStarsText[0], scene.Player.displayNameText[0], scene.Player.arena3TicketText[0], scene.Player.winsText[0], scene.Player.lossesText[0], scene.Player.starPrice, scene.Player.bonusSkulliesTimer }.Select(t => t.text));
        Assert.Equal("rankGold", scene.Player.rankSprite.sprite.name);
        Assert.Equal(new[] { "chestWOOD", "chestGOLD", "chestEMPTY", "chestEMPTY" }, scene.Player.chest.Select(c => c.sprite.name));
        Assert.Equal(new[] { "Unlock", "Claim reward", "Empty slot", "Empty slot" }, scene.Player.chestText.Select(c => c.text));
    }

    [Fact]
    public void BotMatchStartsWithABet()
    {
        Scene scene = LoggedIn();
        scene.Bot.StartGame(50);
        scene.Frames();
        Assert.True(Shown(scene, "inGameCanvas") && !Shown(scene, "mainMenuCanvas"));
        Assert.Equal("Alice", scene.Bot.player1Text.text);
        Assert.Equal("Bot Lucky", scene.Bot.player2Text.text);
        Assert.NotNull(scene.EnemyFigure.HeadRenderer.sprite);
        Assert.Contains(Drawn(scene.EnemyFigure), name => name.StartsWith("Helmet"));
        Assert.StartsWith("level", scene.Bot.inGameBackground.sprite.name);
    }

    [Fact]
    public void BotRoundsPlayToVictory()
    {
        // The bot plays move 3 every round, and three rocks must give three straight wins.
        Scene scene = BotMatch(3);
        for (int round = 0; round < 3; round++)
        {
            scene.Rps.ChooseRockBot();
            scene.Frames();
        }
        Assert.Equal("0", scene.Rps.GetEnemyScore());
        Assert.Equal("3", scene.Rps.GetMyScore());
        Assert.Equal("Victory!", scene.Rps.flagText.text);
        // Alice starts with 500 gold and wins the bet of 50, so the text reads 500 + 50 = 550.
        Assert.Equal("500 + 50 = 550", scene.Rps.goldGain.text);
        Assert.All(scene.Rps.enemyLifes, heart => Assert.Equal("emptyHeart", heart.sprite.name));
        Assert.True(scene.GameFigure.Animator.GetCurrentAnimatorStateInfo(0).IsName("Jump"));
        Assert.True(Shown(scene, "returnBttn"));
    }

    [Fact]
    public void ReturnToMenuAfterAMatchResetsLivesAndHearts()
    {
        // Move 2 against one rock ends the round in some way; returning to the menu must then
        // restore all three lives and hearts.
        Scene scene = BotMatch(2);
        scene.Rps.ChooseRockBot();
        scene.Frames();
        scene.Rps.ReturnToMenu();
        Assert.Equal("3", scene.Rps.GetMyScore());
        Assert.All(scene.Rps.myLifes, heart => Assert.Equal("fullHeart", heart.sprite.name));
        Assert.True(Shown(scene, "mainMenuCanvas") && !Shown(scene, "inGameCanvas") && !Shown(scene, "returnBttn"));
        Assert.True(scene.GameFigure.Animator.GetCurrentAnimatorStateInfo(0).IsName("Stand"));
    }

    [Fact]
    public void PlayerMatchIsFoundOrNotAtEachLevel()
    {
        Scene scene = LoggedIn();
        // Bob waits in the queue at 2. Normal and Hard searches must fail, and only after bob has
        // a hero must the Expert search pair the two players.
        scene.Backend.QueueForMatch("bob", "SINGLE_MATCH", 2);
        scene.Lobby.FindPlayersNormal(50);
        scene.Frames();
        Assert.Equal("No Match Found...", scene.Lobby.matchMakingText.text);
        scene.Lobby.FindPlayersHard(50);
        scene.Frames();
        Assert.Equal("No Match Found...", scene.Lobby.matchMakingText.text);
        scene.Backend.CopyHero("alice", "bob");
        scene.Lobby.FindPlayersExpert(50);
        scene.Frames();
        Assert.Equal("Player vs Player", scene.Lobby.matchMakingText.text);
        Assert.Equal("Bob", scene.Lobby.player2Text.text);
        Assert.Equal("Alice", scene.Lobby.player1Text.text);
        Assert.True(Shown(scene, "inGameCanvas") && !Shown(scene, "mainMenuCanvas"));
        Assert.Equal("Head0", scene.EnemyFigure.HeadRenderer.sprite.name);
    }

    [Fact]
    public void MoveGoesThroughTheRealTimeSession()
    {
        Scene scene = LoggedIn();
        scene.Backend.CopyHero("alice", "bob");
        scene.Backend.QueueForMatch("bob", "SINGLE_MATCH", 0);
        scene.Lobby.FindPlayersNormal(50);
        scene.Frames();
        // Bob joins the room so the backend records what reaches him.
        scene.Backend.JoinRoom("bob");
        scene.Rps.ChoosePaper();
        // Choosing paper sends exactly one packet, op 1 from peer 2, whose second value is a
        // 36-character hexadecimal id with dashes.
        Assert.Matches("^bob received op 1 from peer 2: 1=2, 2=[0-9a-f-]{36}, 3=2$", Assert.Single(scene.Backend.Received));
        // The move buttons hide once a move is sent, so a second move can't be chosen in the same
        // round.
        Assert.False(Shown(scene, "pvprpsBttns"));
    }

    [Fact]
    public void TournamentLadderStartsShowsAndFinishes()
    {
        Scene scene = LoggedIn();
        scene.Backend.CopyHero("alice", "bob");
        // A one-player tournament. After starting, exactly one ladder head and one rival head must
        // show, and the rival must have bob's copied look.
        scene.Tour.startTournament(1);
        scene.Frames();
        Assert.True(Shown(scene, "tournamentLadder") && !Shown(scene, "interfaceWindow") && Shown(scene, "searchBttn"));
        Assert.True(Shown(scene, "ladderHead0") && !Shown(scene, "ladderHead1"));
        Assert.True(Shown(scene, "rivalHead0") && !Shown(scene, "rivalHead1"));
        Assert.Equal("Head0", scene.RivalHeads[0].HeadRenderer.sprite.name);
        scene.Tour.finishTournament();
        scene.Frames();
        Assert.True(Shown(scene, "interfaceWindow") && !Shown(scene, "tournamentLadder") && !Shown(scene, "rivalHead0"));
        // Starting again after the tournament has finished must not reopen the ladder.
        scene.Tour.startTournament(1);
        scene.Frames();
        Assert.False(Shown(scene, "tournamentLadder"));
    }

    [Fact]
    public void TournamentMatchIsFound()
    {
        Scene scene = LoggedIn();
        scene.Backend.CopyHero("alice", "bob");
        // Alice's unfinished tournament must pair her with bob, who waits in the tournament queue.
        scene.Backend.SetTournament("alice", "TOUR2", 1, "UNFINISHED");
        scene.Backend.QueueForMatch("bob", "SINGLE_TOURNAMENTMATCH", 201);
        scene.Menu.mainTotour();
        scene.Frames();
        scene.TourLobby.FindPlayersTournament();
        scene.Frames();
        Assert.True(Shown(scene, "inGameCanvas") && !Shown(scene, "tournamentCanvas"));
        Assert.Equal("Bob", scene.TourLobby.player2Text.text);
        // A found tournament match leaves the matchmaking text empty.
        Assert.Equal("", scene.TourLobby.matchMakingText.text);
    }

    [Fact]
    public void LeaderboardRanksPostedWinsAndLosses()
    {
        Scene scene = LoggedIn();
        scene.Leaderboard.winMatch();
        scene.Leaderboard.loseMatch();
        scene.Leaderboard.winMatch();
        scene.Frames();
        // Two wins and one loss give a ratio of 2 / 3 = 0.6666666666666666, printed in full double
        // precision.
        Assert.Contains("Rank:1 Name:Alice \n Ratio:0.6666666666666666", Logged(scene, scene.Leaderboard.getLeaderboards));
    }

    [Fact]
    public void LayerOrderIsReadAndSet()
    {
        Scene scene = Scene.Build();
        // The lowest order puts the hair renderer first once `ReadSpriteList` has sorted the list.
        scene.MyFigure.HairRenderer.sortingOrder = -5;
        scene.Layers.ReadSpriteList();
        Assert.Same(scene.MyFigure.HairRenderer, scene.Layers.Sprites[0]);
        Assert.Equal(scene.MyFigure.GetComponentsInChildren<SpriteRenderer>(true).Length, scene.Layers.Sprites.Count);
        scene.Layers.SetLayerOrder();
        // `SetLayerOrder` numbers the sorted renderers 0, 10, 20 and so on, in steps of ten.
        Assert.Equal(Enumerable.Range(0, scene.Layers.Sprites.Count).Select(i => i * 10), scene.Layers.Sprites.Select(s => s.sortingOrder));
    }

    [Fact]
    public void FigureTakesItsAttackPoseAtSceneStart()
    {
        Scene scene = Scene.Build();
        Assert.True(scene.MyFigure.Animator.GetCurrentAnimatorStateInfo(0).IsName("Attack1H"));
    }

    [Fact]
    public void ConnectionWithAWrongSecretFailsItsRequestsInTime()
    {
        Scene scene = Scene.Build();
        // A second backend listens at the service URL with a secret the scene's platform does not
        // share.
        new GameSparksBackend().Listen(GameSparksSettings.ServiceUrl, "another secret");
        // A second platform on its own object; its `Start` runs in the next frames, as
        // `Engine.Frame` starts each new behaviour once.
        new GameObject("other device").AddComponent<DefaultPlatform>();
        scene.Frames(3);
        GameSparks.Api.Responses.AccountDetailsResponse answer = null;
        new AccountDetailsRequest().Send((response) => answer = response);
        int timeout = GameSparksSettings.RequestTimeout;
        // A zero timeout makes the pending request due at the next timer check. The old value is
        // restored afterwards because the setting is static.
        GameSparksSettings.RequestTimeout = 0;
        scene.Frames(3);
        // The request is still pending, because the timeout check has not yet seen time pass.
        Assert.Null(answer);
        // Waits over a second of real time so the frame after it finds the request overdue and
        // answers it with a timeout error.
        System.Threading.Thread.Sleep(1100);
        scene.Frames(1);
        GameSparksSettings.RequestTimeout = timeout;
        Assert.Equal("{\"error\":\"timeout\"}", answer.Errors.JSON);
    }
}
