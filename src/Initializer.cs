/*
 * Holds client-wide state in static form: ClientMetadata keeps scene paths, layout constants and
 * session data carried between scenes, and looks decks, cards and heroes up in the logged-in
 * user's data. InitializerStatics sets up the kernel statics, then ClientMetadata, then API,
 * during authorization.
 */
using AURORS_kernel;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static AURORS_kernel.JSON;

static class ClientMetadata
{
    public const string serverVersion = "2fZavFrIhXAk";

    public const string sceneName_Authorization = "Scenes/Аuthorization/Аuthorization";
    public const string sceneName_Registration = "Scenes/Registration/Registration";
    public const string sceneName_BeforeGame = "Scenes/BeforeGame/BeforeGame";
    public const string sceneName_MainMenu = "Scenes/MainMenu/MainMenu";
    public const string sceneName_Game = "Scenes/Game/Game";
    public const string sceneName_EndMatch = "Scenes/EndMatch/EndMatch";
    public const string sceneName_Bestiary = "Scenes/Bestiary/Bestiary";

    public static UserInfo userInfo; // Data about the user
    public static Guid beforeGame_selectedDeckId; // ID of the selected deck before the start of the game

    /// <summary>
    /// Both feed the hand width in GameRoot: screen width minus 300 minus 50.
    /// </summary>
    public const float marginRight = 50;                // Indent on the right edge of the screen
    public const float distanceToHeroAvatar = 300;      // The distance from the avatar of the hero to the cards on the field;

    // Data of the game
    public static Guid enemyId;                   // Enemy ID;

    // Data transferred between scenes
    public static AURORS_kernel.Game.GameToClient firstGameToClient; // Initial game data
    public static MatchEndType matchEndWindow;         // end of match window

    /// <summary>
    /// Resets the session fields to empty values; the constants, plantsGuid, undeadGuid and
    /// isRegistrationSuccessful are left as they are.
    /// </summary>
    public static void createObj()
    {
        userInfo = null;
        beforeGame_selectedDeckId = AURORS_kernel.ID.dummyGuid;
        enemyId = AURORS_kernel.ID.dummyGuid;
        firstGameToClient = null;
        matchEndWindow = MatchEndType.empty;
    }

    /// <summary>
    /// Null when there is no user or the deck is unknown.
    /// </summary>
    public static AURORS_kernel.Deck_.Deck_Hero_.Deck_Hero getHeroByDeckId(Guid deckId)
    {
        AURORS_kernel.Deck_.Deck deck = getDeckByDeckId(deckId);
        if (deck == null)
        {
            return null;
        }
        return deck.hero;
    }

    /// <summary>
    /// Null on no user, an unknown deck, or a card id missing from that deck; CardFactory turns
    /// that null into its error card.
    /// </summary>
    public static AURORS_kernel.Deck_.Deck_Card_.Deck_Card getCardByDeckIdCardId(Guid deckId, Guid cardId)
    {
        AURORS_kernel.Deck_.Deck deck = getDeckByDeckId(deckId);
        if (deck == null)
        {
            return null;
        }
        if (!deck.cards.ContainsKey(cardId))
        {
            return null;
        }
        return deck.cards[cardId];
    }

    public static AURORS_kernel.Deck_.Deck getDeckByDeckId(Guid deckId)
    {
        // Before login userInfo is null, so every lookup built on this one returns null.
        if (ClientMetadata.userInfo == null)
        {
            return null;
        }
        Dictionary<Guid, AURORS_kernel.Deck_.Deck> decks = ClientMetadata.userInfo.decks.value;
        if (!decks.ContainsKey(deckId))
        {
            return null;
        }
        return decks[deckId];
    }

    public static Guid plantsGuid = new Guid("3C4CA930-0222-4344-91A8-4FE0D3E81C5B");
    public static Guid undeadGuid = new Guid("9FF6A2C0-EB5C-4F46-9760-B4AADBD39340");
    public static bool isRegistrationSuccessful = false;
}

static class InitializerStatics
{
    private static void initializeKernel()
    {
        AURORS_kernel.JSON.createObj();
        AURORS_kernel.ID.createObj();
        AURORS_kernel.Constans.createObj();
    }

    public static void initializeDuringAuthorization()
    {
        // The kernel is set up before ClientMetadata.createObj, which reads ID.dummyGuid.
        initializeKernel();
        ClientMetadata.createObj();
        API.createObj();
    }

    public static void initializeAfterAuthorization()
    {
    }
}
