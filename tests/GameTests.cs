/*
 * Drives the client end to end against a WebSocket server on this machine. Each test builds the
 * example scene, then acts through pointer handlers, SendMessage and Tab presses, and checks the
 * objects drawn or the messages the server received. start opens the listener and begins
 * accepting, sets up client state, loads match.json and builds the scene, then hands the accepted
 * socket to GameServer.serve, which queues each incoming message in received for next to take.
 * Tests run one at a time because they share the listener and static client state.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AURORS_kernel;
using Assets.Scenes.Game;
using Assets.Scenes.Game.components.card;
using Assets.Scenes.Game.components.controls.tilesOfTheChoice;
using Assets.Scenes.Game.GameManager_;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the client does, through the scene as the example builds it, against a server on this machine.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The card ids below are the ones the tests expect in match.json's hand and deck data.
    /// </summary>
    static readonly Guid deckId = ClientMetadata.plantsGuid;
    static readonly Guid wolfId = new Guid("c0000000-0000-0000-0000-000000000001");
    static readonly Guid fireballId = new Guid("c0000000-0000-0000-0000-000000000002");
    /// <summary>
    /// Created once and reused by every later start, so the port is bound only a single time per
    /// run.
    /// </summary>
    static HttpListener listener;
    /// <summary>
    /// Filled by GameServer.serve with each message the client sends. It is read in order, so next
    /// always returns the oldest unread message.
    /// </summary>
    BlockingCollection<string> received = new BlockingCollection<string>();
    WebSocket server;
    /// <summary>
    /// Built with no event system and reused for every pointer call, because the handlers under
    /// test only need an argument.
    /// </summary>
    PointerEventData pointer = new PointerEventData(null);
    GameRoot root;

    void start()
    {
        if (listener == null)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:5081/");
            listener.Start();
        }
        API.serverUri = "ws://localhost:5081/";
        // Accepting starts before the client side is set up and is only awaited afterwards, so the
        // connection opened during that setup is the one taken.
        Task<WebSocket> accepted = GameServer.accept(listener);
        InitializerStatics.initializeDuringAuthorization();
        Example.loadMatch(Path.Combine(AppContext.BaseDirectory, "match.json"));
        Example.buildScene();
        root = Example.gameRoot;
        server = accepted.Result;
        _ = GameServer.serve(server, received.Add);
        // Waits up to five seconds for the client to report the connection before any test acts.
        Assert.True(SpinWait.SpinUntil(() => API.connected, 5000));
    }

    string next()
    {
        // Fails the test if no message arrives within five seconds, which also catches a click
        // that should have sent something and did not.
        Assert.True(received.TryTake(out string message, 5000));
        return message;
    }

    Transform board(string type)
    {
        // Zones are named by ID.getIdName with an empty Guid. "camp" is looked up under rootField
        // and any other type under portalArea.
        return (type == "camp" ? root.rootField : root.portalArea).transform.Find(ID.getIdName(type, Guid.Empty));
    }

    void mouseDown(Transform tile)
    {
        // Goes through SendMessage so that an OnMouseDown that is not public is still reached.
        tile.gameObject.SendMessage("OnMouseDown");
    }

    static string text(Transform card, string path)
    {
        // Each path segment is looked up among the direct children of the previous one, so
        // "price/text" finds the text child of price.
        foreach (string name in path.Split('/'))
        {
            card = card.Find(name);
        }
        return card.GetComponent<Text>().text;
    }

    [Fact]
    public void gameSceneStart_sizesFromScreenAndHandsObjectsToGameManager()
    {
        start();
        Assert.Equal(new Vector2(1570, 112), root.myHand.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(new Vector2(1570, 112), root.enemyHand.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(new Vector2(0, 540), root.enemyHalf.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(540, root.enemyHalf.transform.position.y);
        Assert.Equal(new Vector3(125, 125, 0), root.myHero.transform.localPosition);
        // Three cards in hand match the three hand entries the other tests read from the same
        // match.json.
        Assert.Equal(3, root.myHand.transform.childCount);
    }

    [Fact]
    public void board_drawsTheFirstGameState()
    {
        start();
        Transform myCard = root.myHand.transform.GetChild(1);
        Assert.Equal(ID.getIdName("MyCard", fireballId), myCard.name);
        // The fireball is the second card in hand, so its x of 156 is the offset of the second
        // hand slot.
        Assert.Equal(156, myCard.localPosition.x);
        Assert.Equal("EnemyCard", ID.getIdInfo(root.enemyHand.transform.GetChild(1).name)["Type"]);
        Assert.NotNull(root.enemyHand.transform.GetChild(1).GetComponent<CardBehavior>());
        // Health and mithril are read as displayed text, in the order mine, then the enemy's.
        Assert.Equal(new[] { "30", "5", "28", "4" }, new[] { root.myHealth, root.myMithril, root.enemyHealth, root.enemyMithril }.Select(o => o.GetComponent<Text>().text));
        Assert.Equal("druid", root.myHeroAvatar.GetComponent<Image>().sprite.name);
        Assert.Equal("lich", root.enemyHeroAvatar.GetComponent<Image>().sprite.name);
        Assert.Equal(5, board("camp").childCount);
        Assert.Equal(3, board("portal").childCount);
        Assert.Equal("square~2", board("portal").GetChild(2).name);
        Assert.NotNull(board("portal").GetChild(2).GetComponent<squareBehaviour>());
        Transform myMinion = root.rootField.transform.Find(ID.getIdName("MyMinion", new Guid("a0000000-0000-0000-0000-000000000001")));
        // A minion is placed on its tile's world position: camp slot 0 for mine, portal slot 1 for
        // the enemy's.
        Assert.Equal(board("camp").GetChild(0).position, myMinion.position);
        Assert.Equal("wolf", myMinion.GetComponent<Image>().sprite.name);
        Assert.Equal("3 2", text(myMinion, "damage") + " " + text(myMinion, "health"));
        Transform enemyMinion = root.rootField.transform.Find(ID.getIdName("EnemyMinion", new Guid("b0000000-0000-0000-0000-000000000001")));
        Assert.Equal(board("portal").GetChild(1).position, enemyMinion.position);
        Assert.Equal("main", text(root.phaseButton.transform, "Text"));
    }

    [Fact]
    public void cardInfo_enterShowsTheLargeCardAndExitRemovesIt()
    {
        start();
        CardBehavior wolf = root.myHand.transform.GetChild(0).GetComponent<CardBehavior>();
        wolf.OnPointerEnter(pointer);
        // Entering twice must still leave a single large card on the canvas, as the Single check
        // below proves.
        wolf.OnPointerEnter(pointer);
        Transform canvas = Example.canvas.transform;
        Assert.Single(Enumerable.Range(0, canvas.childCount), i => canvas.GetChild(i).name == "moreInfoCard");
        Transform shown = canvas.Find("moreInfoCard");
        Assert.Equal(252, shown.GetComponent<RectTransform>().sizeDelta.x);
        Assert.Equal("Wolf 2", text(shown, "name") + " " + text(shown, "price/text"));
        wolf.OnPointerExit(pointer);
        Assert.Null(canvas.Find("moreInfoCard"));
    }

    [Fact]
    public void playCard_sendsThePlayMessageOnlyForMyCardInMyMainPhase()
    {
        start();
        // The enemy card click and the click made in the waiting phase must send nothing. next
        // returns the oldest message, so the final assertion fails if either did.
        root.enemyHand.transform.GetChild(0).GetComponent<CardBehavior>().OnPointerClick(pointer);
        mouseDown(board("camp").GetChild(3));
        CardBehavior wolf = root.myHand.transform.GetChild(0).GetComponent<CardBehavior>();
        GameManager.stateMachine.stepPhaseI = GAME_PHASE_TYPE.waiting;
        wolf.OnPointerClick(pointer);
        mouseDown(board("camp").GetChild(3));
        GameManager.stateMachine.stepPhaseI = GAME_PHASE_TYPE.main;
        wolf.OnPointerClick(pointer);
        mouseDown(board("camp").GetChild(2));
        // Only the last attempt, made in the main phase on camp slot 2, reaches the server.
        Assert.Equal("{\"deckCardId\":\"" + wolfId + "\",\"location\":\"camp\",\"locationIndex\":2}", next());
    }

    [Fact]
    public void moveMinion_sendsTheMoveMessageAndOtherZonesAsEmpty()
    {
        start();
        string minionId = "{\"minionId\":\"a0000000-0000-0000-0000-000000000001\"";
        mouseDown(board("camp").GetChild(0));
        mouseDown(board("portal").GetChild(1));
        Assert.Equal(minionId + ",\"newLocation\":\"portal\",\"newLocationIndex\":1}", next());

        // A tile whose zone is neither camp nor portal is reported with location "empty" but keeps
        // its own index, 4 here.
        GameObject otherZone = new GameObject("Type=graveyard");
        GameObject tile = new GameObject("square~4");
        tile.transform.SetParent(otherZone.transform);
        tile.AddComponent<squareBehaviour>();
        mouseDown(board("camp").GetChild(0));
        mouseDown(tile.transform);
        Assert.Equal(minionId + ",\"newLocation\":\"empty\",\"newLocationIndex\":4}", next());
    }

    [Fact]
    public void cardFactory_rendersCardsFromDeckData()
    {
        start();
        CardFactory small = new CardFactory(CardSize.small);
        CardFactory large = new CardFactory(CardSize.large);
        Transform wolf = small.getCardByCardInfo(deckId, wolfId, "wolf", null).transform;
        Assert.Equal(new Vector2(112, 189), wolf.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal("Beast Nocturnal", text(wolf, "activityType"));
        Assert.Equal("2 3 2", text(wolf, "price/text") + " " + text(wolf, "damage/text") + " " + text(wolf, "health/text"));
        Assert.Equal(new Color(0x3A / 255f, 0x5F / 255f, 0x2B / 255f, 1), wolf.Find("background").GetComponent<Image>().color);
        Assert.Equal("plants", wolf.Find("stamp").Find("iconName").GetComponent<Image>().sprite.name);

        // Substitute values replace the deck's cost, damage and health on the drawn card.
        CardFactory_Substitute substitute = new CardFactory_Substitute { cost = "1", damage = "7", health = "8" };
        Transform substituted = small.getCardByCardInfo(deckId, wolfId, "wolf", substitute).transform;
        Assert.Equal("1 7 8", text(substituted, "price/text") + " " + text(substituted, "damage/text") + " " + text(substituted, "health/text"));

        Transform fireball = large.getCardByCardInfo(deckId, fireballId, "fireball", null).transform;
        Assert.Equal(new Vector2(252, 426), fireball.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal("Spell", text(fireball, "activityType"));
        // Large spells hide the damage and health objects instead of removing them.
        Assert.False(fireball.Find("damage").gameObject.activeSelf || fireball.Find("health").gameObject.activeSelf);

        // "green" is not a hex string, so the colour fails to parse and the background stays
        // white.
        ClientMetadata.getDeckByDeckId(deckId).info.colorBackground = "green";
        Assert.Equal(new Color(1, 1, 1, 1), large.getCardByCardInfo(deckId, wolfId, "wolf", null).transform.Find("background").GetComponent<Image>().color);

        // An id missing from the deck still yields a card, named and titled "Error" with price 0.
        Transform unknown = large.getCardByCardInfo(deckId, Guid.NewGuid(), "unknown", null).transform;
        Assert.Equal("Error Error 0", unknown.name + " " + text(unknown, "name") + " " + text(unknown, "price/text"));
    }

    [Fact]
    public async Task connection_passesAFragmentedMessageWholeAndClosesOnQuit()
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // The log is synchronized because the client writes to the console from its receive loop
        // while the test reads it.
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            start();
            string text = "{\"stepPhaseI\":\"waiting\"}";
            byte[] message = Encoding.UTF8.GetBytes(text);
            // Sends 10-byte fragments with the end flag on the last one only. The 24-byte message
            // goes out as 10, 10 and 4 bytes, and only the third has i + 10 >= 24.
            for (int i = 0; i < message.Length; i += 10)
            {
                await server.SendAsync(new ArraySegment<byte>(message, i, Math.Min(10, message.Length - i)), WebSocketMessageType.Text, i + 10 >= message.Length, default);
            }
            Assert.True(SpinWait.SpinUntil(() => log.ToString().Contains(text), 5000));
            // The current receive task is kept before quitting, because API.connection is read
            // again afterwards and both must finish.
            Task receiving = API.connection;
            root.gameObject.SendMessage("OnApplicationQuit");
            // Quitting must make the client send "close" to the server.
            Assert.Equal("close", next());
            Assert.True(Task.WaitAll(new[] { receiving, API.connection }, 5000));
            string[] lines = log.ToString().Split('\n');
            // The message must be logged exactly once and whole, proving the fragments were joined
            // before handling.
            Assert.Single(lines, line => line.Trim() == text);
            Assert.Single(lines, line => line.Trim() == "Connection closed: True");
        }
        finally
        {
            // Restores the console even when an assertion fails, so later tests log normally.
            Console.SetOut(console);
        }
    }

    [Fact]
    public void tabNavigation_cyclesWrapsAndFollowsTheMouseSelection()
    {
        start();
        Transform form = Example.form.transform;
        Example.pressTab();
        Assert.Equal("login", EventSystem.current.currentSelectedGameObject.name);
        Assert.True(form.Find("login").GetComponent<InputField>().isFocused);
        // The presses go login, then password, then enter. A fourth press wraps back to login.
        Example.pressTab();
        Example.pressTab();
        Assert.Equal("enter", EventSystem.current.currentSelectedGameObject.name);
        Example.pressTab();
        Assert.Equal("login", EventSystem.current.currentSelectedGameObject.name);
        // Selecting password as if by mouse makes the next Tab continue from there to enter.
        EventSystem.current.SetSelectedGameObject(form.Find("password").gameObject, pointer);
        Example.pressTab();
        Assert.Equal("enter", EventSystem.current.currentSelectedGameObject.name);
    }

    [Fact]
    public void clientState_resetsAtAuthorizationAndLookupsGiveNullForUnknowns()
    {
        // This test does not call start, so it runs with no listener on this port.
        API.serverUri = "ws://localhost:5082/";     // nothing listens there
        ClientMetadata.matchEndWindow = MatchEndType.victory;
        InitializerStatics.initializeDuringAuthorization();
        Assert.True(API.connection.Wait(5000));     // the refusal reaches the connect callback
        Assert.Equal(MatchEndType.empty, ClientMetadata.matchEndWindow);
        Assert.Null(ClientMetadata.firstGameToClient);
        Assert.Equal("\"portal\"", JSON.serialize(ENTITY_ON_FIELD_LOCATION_TYPE.portal));
        // Before any match is loaded, every lookup gives null.
        Assert.Null(ClientMetadata.getDeckByDeckId(deckId));
        Assert.Null(ClientMetadata.getCardByDeckIdCardId(deckId, wolfId));

        Example.loadMatch(Path.Combine(AppContext.BaseDirectory, "match.json"));
        Assert.Null(ClientMetadata.getDeckByDeckId(Guid.NewGuid()));
        Assert.Null(ClientMetadata.getCardByDeckIdCardId(deckId, Guid.NewGuid()));
        Assert.Null(ClientMetadata.getHeroByDeckId(Guid.NewGuid()));
        Assert.Equal("druid", ClientMetadata.getHeroByDeckId(deckId).getAvatarName());
    }
}
