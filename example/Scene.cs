// The scene, built in code as Unity's Inspector would wire it: the canvases and panels, their
// texts and images, the hero figures, blank placeholder sprites for what the Inspector assigns,
// one component of each script with its fields set, and the backend stand-in with a few players.
// The example and the tests both build it.
using System.Collections.Generic;
using System.Linq;
using Assets.FantasyHeroes.Scripts;
using GameSparks.Api.Messages;
using GameSparks.Backend;
using GameSparks.Core;
using GameSparks.Platforms;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds every wired object, plus the script components and figures that Press and the tests reach
/// directly.
/// </summary>
public class Scene
{
    /// <summary>
    /// Every object made through Make, keyed by its name. A repeated name replaces the earlier
    /// entry, so names must stay unique for Press to reach them. The part renderers that Character
    /// makes on its own are not in here.
    /// </summary>
    public readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
    public GameSparksBackend Backend;
    public MenuHandler Menu;
    public LoginPlayer Login;
    public LoadDummy Loader;
    public CharacterEditor Editor;
    public LoadPlayer Player;
    public StartBotGame Bot;
    public RPSPlayer Rps;
    public LobbyManager Lobby;
    public TourLobbyManager TourLobby;
    public TournamentData Tour;
    public UpdateLeaderboards Leaderboard;
    public LayerManager Layers;
    public SpriteCollection Sprites;
    public Character MyFigure, CharFigure, GameFigure, EnemyFigure, MyHead;
    public Character[] LadderHeads, RivalHeads;

    /// <summary>
    /// A null parent leaves the object at the root. The active flag is applied after parenting, and
    /// the object is recorded under its name.
    /// </summary>
    GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent?.transform);
        made.SetActive(active);
        Objects[name] = made;
        return made;
    }

    /// <summary>
    /// The new object is always active; callers that need it hidden use Make and then AddComponent.
    /// </summary>
    T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// The sprite and its texture both carry the name, which is what Screen prints for images and
    /// renderers.
    /// </summary>
    static Sprite Blank(string name)
    {
        return new Sprite { name = name, texture = new Texture2D { name = name } };
    }

    /// <summary>
    /// Add creates the object active. The requested state is applied only once the Character is on
    /// it.
    /// </summary>
    Character Figure(string name, GameObject parent, bool active = true)
    {
        Character figure = Add<Character>(name, parent);
        figure.gameObject.SetActive(active);
        return figure;
    }

    /// <summary>
    /// A one-element array, because the LoadPlayer fields it fills take arrays.
    /// </summary>
    TextMeshPro[] Texts(string name, GameObject parent)
    {
        return new[] { Add<TextMeshPro>(name, parent) };
    }

    /// <summary>
    /// Builds the scene anew, with the backend listening at the settings' URL, then runs the
    /// first frame (Start).
    /// </summary>
    public static Scene Build()
    {
        // The static match listeners are cleared, so a second Build in the same run does not keep
        // handlers from the previous scene's scripts.
        Engine.Reset();
        MatchFoundMessage.Listener = null;
        MatchNotFoundMessage.Listener = null;
        Scene scene = new Scene();
        // Wiring is finished before any frame runs, so every script finds its fields already set
        // when its first frame comes.
        scene.Wire();
        scene.Frames();
        return scene;
    }

    void Wire()
    {
        Backend = new GameSparksBackend();
        Backend.Listen(GameSparksSettings.ServiceUrl, GameSparksSettings.ApiSecret);
        Backend.AddPlayer("alice", "alice1", "Alice");
        Backend.SetCurrencies("alice", 500, 1200, 3, 1, 1, 1);
        Backend.SetChest("alice", 0, "WOOD", null);
        Backend.SetChest("alice", 1, "GOLD", "0");
        Backend.SetBonusTimer("alice", 90.5);
        Backend.AddPlayer("bob", "bob1", "Bob");
        Backend.SetCurrencies("bob", 100, 400, 0, 0, 0, 0);

        Make("gameSparks", null).AddComponent<DefaultPlatform>();
        Make("gameSparksManager", null).AddComponent<GameSparksManager>();
        Make("gameController", null).AddComponent<GameController>();
        Add<AdScript>("ads", null).adUnitId = "banner-main-menu";
        Sprites = Add<SpriteCollection>("spriteCollection", null);
        Leaderboard = Add<UpdateLeaderboards>("leaderboard", null);
        GameObject logo = Make("logo", null);
        TextMeshPro flag = Add<TextMeshPro>("flag", null);
        flag.text = "Rock Paper Scissors";
        // Fifteen backgrounds, level1 to level15, in one list shared by the bot game and both
        // lobbies.
        List<Sprite> backgrounds = Enumerable.Range(1, 15).Select(i => Blank("level" + i)).ToList();

        // Start, login and register.
        GameObject startCanvas = Make("startCanvas", null);
        // Of the canvases only startCanvas starts active; the rest are hidden until a script shows
        // them.
        GameObject loginCanvas = Make("loginCanvas", null, false);
        GameObject registerCanvas = Make("registerCanvas", null, false);

        // Main menu: the rock-paper-scissors panels, the profile and the player's figure.
        GameObject mainMenuCanvas = Make("mainMenuCanvas", null, false);
        // These names must match public fields of MenuHandler, because the loop further down sets
        // them by reflection. A name without a field makes GetField return null and SetValue
        // throw. Only rpsmenu1 starts shown.
        string[] panels = { "rpsmenu1", "rpspcmenu1", "rpsplayermenu1", "rpspcmenu21", "rpspcmenu22", "rpspcmenu23", "rpspcmenureturn", "rpsplayermenu21", "rpsplayermenu22", "rpsplayermenu23", "rpsplayermenureturn" };
        foreach (string panel in panels)
        {
            Make(panel, mainMenuCanvas, panel == "rpsmenu1");
        }
        MyFigure = Figure("myFigure", mainMenuCanvas);
        MyHead = Figure("myHead", mainMenuCanvas);
        GameObject charCanvas = Make("charCanvas", null, false);
        CharFigure = Figure("charFigure", charCanvas);
        GameObject tournamentCanvas = Make("tournamentCanvas", null, false);
        GameObject workersCanvas = Make("workersCanvas", null, false);
        GameObject shopCanvas = Make("shopCanvas", null, false);
        GameObject inGameCanvas = Make("inGameCanvas", null, false);
        GameFigure = Figure("gameFigure", inGameCanvas);
        EnemyFigure = Figure("enemyFigure", inGameCanvas);
        SpriteRenderer inGameBackground = Add<SpriteRenderer>("inGameBackground", inGameCanvas);
        TextMeshPro player1Text = Add<TextMeshPro>("player1Text", inGameCanvas);
        TextMeshPro player2Text = Add<TextMeshPro>("player2Text", inGameCanvas);

        Menu = Add<MenuHandler>("menu", null);
        Menu.startCanvas = startCanvas;
        Menu.loginCanvas = loginCanvas;
        Menu.registerCanvas = registerCanvas;
        Menu.mainMenuCanvas = mainMenuCanvas;
        Menu.charCanvas = charCanvas;
        Menu.tournamentCanvas = tournamentCanvas;
        Menu.workersCanvas = workersCanvas;
        Menu.shopCanvas = shopCanvas;
        foreach (string panel in panels)
        {
            // Sets each panel field from its object by name, the same names that were made above.
            typeof(MenuHandler).GetField(panel).SetValue(Menu, Objects[panel]);
        }
        Menu.flagText = flag;

        Editor = Add<CharacterEditor>("editor", null);
        Editor.Character = CharFigure;
        Editor.SpriteCollection = Sprites;

        Tour = Add<TournamentData>("tour", null);
        GameObject ladder = Make("tournamentLadder", tournamentCanvas, false);
        // Seven ladder heads and twelve rival heads, all hidden and under the hidden ladder.
        LadderHeads = Enumerable.Range(0, 7).Select(i => Figure("ladderHead" + i, ladder, false)).ToArray();
        RivalHeads = Enumerable.Range(0, 12).Select(i => Figure("rivalHead" + i, ladder, false)).ToArray();
        // Seven chest images on the ladder, one for each ladder head.
        Tour.chest = Enumerable.Range(0, 7).Select(i => Add<Image>("ladderChest" + i, ladder)).ToArray();
        // myHeads takes the ladder heads' objects. enemyHeads and enemyHeadies hold the same
        // twelve rival figures, one as Character components and one as their objects.
        Tour.myHeads = LadderHeads.Select(h => h.gameObject).ToArray();
        Tour.enemyHeads = RivalHeads;
        Tour.enemyHeadies = RivalHeads.Select(h => h.gameObject).ToArray();
        Tour.interfaceWindow = Make("interfaceWindow", tournamentCanvas);
        Tour.chestDecor = Make("chestDecor", tournamentCanvas);
        Tour.tournamentLadder = ladder;
        Tour.searchBttn = Make("searchBttn", ladder);
        // The claim button starts hidden, while the search button starts active.
        Tour.claimRewardBttn = Make("claimRewardBttn", ladder, false);
        Tour.SpriteCollection = Sprites;

        Loader = Add<LoadDummy>("loader", null);
        Loader.SpriteCollection = Sprites;
        // The three full figures. CharFigure is also Dummy here and the editor's Character, so a
        // change made through any of these shows on the same figure.
        Loader.dummies = new[] { MyFigure, CharFigure, GameFigure };
        // Eight heads: MyHead first, then the seven ladder heads in ladder order.
        Loader.headDummies = new[] { MyHead }.Concat(LadderHeads).ToArray();
        Loader.Dummy = CharFigure;
        Loader.enemyDummy = EnemyFigure;
        Loader.editor = Editor;
        Loader.charCanvas = charCanvas;
        Loader.mainMenuCanvas = mainMenuCanvas;

        Login = Add<LoginPlayer>("login", null);
        Login.userNameInput = Add<InputField>("userNameInput", loginCanvas);
        Login.passwordInput = Add<InputField>("passwordInput", loginCanvas);
        Login.loginBttn = Make("loginBttn", loginCanvas);
        Login.loginCanvas = loginCanvas;
        Login.charCanvas = charCanvas;
        Login.mainMenuCanvas = mainMenuCanvas;
        Login.logo = logo;
        Login.flag = flag.gameObject;
        Login.charError = Make("charError", charCanvas, false);
        Login.loader = Loader;
        Login.error = Add<Text>("loginError", loginCanvas);
        Login.editor = Editor;

        Player = Add<LoadPlayer>("player", null);
        Player.goldText = Texts("gold", mainMenuCanvas);
        Player.rankText = Texts("rank", mainMenuCanvas);
        Player.winsText = Texts("wins", mainMenuCanvas);
        Player.lossesText = Texts("losses", mainMenuCanvas);
        Player.displayNameText = Texts("displayName", mainMenuCanvas);
        Player.playerStarsText = Texts("stars", mainMenuCanvas);
        Player.arena1TicketText = Texts("arena1Tickets", tournamentCanvas);
        Player.arena2TicketText = Texts("arena2Tickets", tournamentCanvas);
        Player.arena3TicketText = Texts("arena3Tickets", tournamentCanvas);
        // Four chest slots, each with a text and an image that share an index.
        Player.chestText = Enumerable.Range(0, 4).Select(i => Add<TextMeshPro>("chestText" + i, mainMenuCanvas)).ToArray();
        Player.chest = Enumerable.Range(0, 4).Select(i => Add<Image>("chest" + i, mainMenuCanvas)).ToArray();
        Player.starPrice = Add<TextMeshPro>("starPrice", shopCanvas);
        Player.bonusSkulliesTimer = Add<TextMeshPro>("bonusSkulliesTimer", mainMenuCanvas);
        Player.wood = Blank("rankWood");
        Player.silver = Blank("rankSilver");
        Player.gold = Blank("rankGold");
        Player.sapphire = Blank("rankSapphire");
        Player.emerald = Blank("rankEmerald");
        Player.ruby = Blank("rankRuby");
        Player.king = Blank("rankKing");
        Player.rankSprite = Add<Image>("rankBadge", mainMenuCanvas);
        // Nine chest sprites in this order. The tournament gets only the first six, WOOD to RUBY,
        // because of Take(6).
        Player.chestSprite = new[] { "WOOD", "SILVER", "GOLD", "SAPPHIRE", "EMERALD", "RUBY", "DIAMOND", "EMPTY", "COINS" }.Select(c => Blank("chest" + c)).ToArray();
        Tour.chestsprite = Player.chestSprite.Take(6).ToArray();

        Bot = Add<StartBotGame>("bot", null);
        Bot.SpriteCollection = Sprites;
        Bot.mainMenuCanvas = mainMenuCanvas;
        Bot.inGameCanvas = inGameCanvas;
        Bot.player1Text = player1Text;
        Bot.player2Text = player2Text;
        Bot.enemyDummy = EnemyFigure;
        Bot.inGameBackground = inGameBackground;
        Bot.backgroundArray = backgrounds;

        Rps = Add<RPSPlayer>("rps", null);
        Rps.pvprpsBttns = Make("pvprpsBttns", inGameCanvas);
        Rps.rpsBttns = Make("rpsBttns", inGameCanvas);
        Rps.returnBttn = Make("returnBttn", inGameCanvas, false);
        Rps.mainMenuCanvas = mainMenuCanvas;
        Rps.inGameBotCanvas = inGameCanvas;
        Rps.myDummy = GameFigure;
        Rps.enemyDummy = EnemyFigure;
        Rps.emptyHeart = Blank("emptyHeart");
        Rps.fullHeart = Blank("fullHeart");
        Rps.SpriteCollection = Sprites;
        // Three hearts for each side, all set to the full heart before the first frame.
        Rps.myLifes = Enumerable.Range(0, 3).Select(i => Add<SpriteRenderer>("myLife" + i, inGameCanvas)).ToArray();
        Rps.enemyLifes = Enumerable.Range(0, 3).Select(i => Add<SpriteRenderer>("enemyLife" + i, inGameCanvas)).ToArray();
        foreach (SpriteRenderer heart in Rps.myLifes.Concat(Rps.enemyLifes))
        {
            heart.sprite = Rps.fullHeart;
        }
        Rps.statusText = Add<TextMeshPro>("statusText", inGameCanvas);
        Rps.goldGain = Add<TextMeshPro>("goldGain", inGameCanvas);
        Rps.flagText = flag;

        // The lobby sits under mainMenuCanvas and the tournament lobby under tournamentCanvas.
        // Both share the player texts, the in-game figures, the background renderer and the
        // background list.
        Lobby = Add<LobbyManager>("lobby", mainMenuCanvas);
        Lobby.matchMakingText = Add<TextMeshPro>("matchMakingText", mainMenuCanvas);
        Lobby.player1Text = player1Text;
        Lobby.player2Text = player2Text;
        Lobby.findMatchBttn = Make("findMatchBttn", mainMenuCanvas);
        Lobby.mainMenuCanvas = mainMenuCanvas;
        Lobby.inGameCanvas = inGameCanvas;
        Lobby.myDummy = GameFigure;
        Lobby.enemyDummy = EnemyFigure;
        Lobby.loader = Loader;
        Lobby.inGameBackground = inGameBackground;
        Lobby.backgroundArray = backgrounds;

        TourLobby = Add<TourLobbyManager>("tourLobby", tournamentCanvas);
        TourLobby.matchMakingText = Add<TextMeshPro>("tourMatchMakingText", tournamentCanvas);
        TourLobby.player1Text = player1Text;
        TourLobby.player2Text = player2Text;
        // The tournament lobby's match button is the ladder's search button itself, not a separate
        // object.
        TourLobby.findMatchBttn = Tour.searchBttn;
        TourLobby.inGameCanvas = inGameCanvas;
        TourLobby.tournamentCanvas = tournamentCanvas;
        TourLobby.myDummy = GameFigure;
        TourLobby.enemyDummy = EnemyFigure;
        TourLobby.loader = Loader;
        TourLobby.inGameBackground = inGameBackground;
        TourLobby.backgroundArray = backgrounds;

        // The dummy controller drives MyFigure, the main menu's figure.
        Make("dummyController", null).AddComponent<DummyController>().Dummy = MyFigure;
        // LayerManager goes on MyFigure's own object rather than a new one, so Press reaches it as
        // myFigure, where the Character is also found.
        Layers = MyFigure.gameObject.AddComponent<LayerManager>();
    }

    /// <summary>
    /// Runs frames: enough for the backend's answers, and the requests they start, to arrive.
    /// </summary>
    public void Frames(int count = 30)
    {
        // Runs 30 frames unless told otherwise; a count of zero or less runs none.
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }
}
