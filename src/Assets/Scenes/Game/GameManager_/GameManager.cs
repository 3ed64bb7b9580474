/*
 * Draws the match screen once from the first game state in ClientMetadata, and keeps the small
 * state that turns later clicks into server messages. createObj must run first: it stores the
 * scene objects, grouped by view name, makes the two card factories, resets both choices, and
 * draws hands, hero numbers and avatars, camp and portal boards, units and the phase label. Boards
 * are drawn before units because units are placed on the boards' squares. playCard and moveMinion
 * share chosenCardId and chosenMinionId: a recorded card or unit is spent on the next tile by
 * sending a message through API, and with neither chosen the tile picks my unit standing on it.
 * showMoreInfoAboutMyCard and destroyMoreInfo keep at most one large card view alive in moreInfo.
 */
using System;
using System.Collections.Generic;
using AURORS_kernel;
using AURORS_kernel.Game;
using Assets.Scenes.Game.components.card;
using Assets.Scenes.Game.components.controls.tilesOfTheChoice;
using Assets.Scenes.Game.GameManager_.GameManager_messages_;
using Assets.Scenes.Game.GameManager_.VIEW.field.MinionsOnField;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scenes.Game.GameManager_
{
    /// <summary>
    /// Where the match stands for this client: my phase, from the game state.
    /// </summary>
    public class GameManager_StateMachine
    {
        /// <summary>
        /// Set once in createObj from the first game state and shown on the phase button.
        /// </summary>
        public GAME_PHASE_TYPE stepPhaseI;
    }

    /// <summary>
    /// Draws the game state into the objects that GameRoot hands over, and turns clicks on cards
    /// and tiles into messages to the server.
    /// </summary>
    public static class GameManager
    {
        public static GameManager_StateMachine stateMachine;

        /// <summary>
        /// The outer key is a view group such as "CardsInHand_I", the inner key an element name; a
        /// missing key throws KeyNotFoundException while createObj draws.
        /// </summary>
        static Dictionary<string, Dictionary<string, GameObject>> paths;
        static CardFactory smallCardFactory;
        static CardFactory largeCardFactory;
        /// <summary>
        /// Only camp and portal are filled, so a unit whose location is empty throws in
        /// drawMinionsOnField.
        /// </summary>
        static Dictionary<ENTITY_ON_FIELD_LOCATION_TYPE, GameObject> boards;
        static GameObject moreInfo;
        /// <summary>
        /// ID.dummyGuid here means no card is chosen.
        /// </summary>
        static Guid chosenCardId;
        static Guid chosenMinionId;

        public static void createObj(Dictionary<string, Dictionary<string, GameObject>> paths)
        {
            GameManager.paths = paths;
            smallCardFactory = new CardFactory(CardSize.small);
            largeCardFactory = new CardFactory(CardSize.large);
            moreInfo = null;
            // Reset so that a choice never carries over from an earlier createObj call.
            chosenCardId = ID.dummyGuid;
            chosenMinionId = ID.dummyGuid;

            // The only game state read; moveMinion also reads it later, so it finds units at their
            // first positions even after moves.
            GameToClient game = ClientMetadata.firstGameToClient;
            stateMachine = new GameManager_StateMachine();
            stateMachine.stepPhaseI = game.stepPhaseI;

            drawCardsInHand_I(game);
            drawCardsInHand_Enemy(game);
            drawCanvasElements(game);
            drawFieldElements();
            drawMinionsOnField(paths["MinionsOnField_I"], game.minionsI, "MyMinion");
            drawMinionsOnField(paths["MinionsOnField_Enemy"], game.minionsEnemy, "EnemyMinion");
            // Shows the phase's enum name, such as "main", in the phase button's first child.
            paths["PhaseButton_VIEW"]["phaseButton"].transform.GetChild(0).GetComponent<Text>().text = stateMachine.stepPhaseI.ToString();
        }

        static void drawCardsInHand_I(GameToClient game)
        {
            for (int i = 0; i < game.cardsInHandI.Count; i++)
            {
                Guid cardId = game.cardsInHandI[i];
                // The name "Type=MyCard;Guid=<id>" lets ID.getIdInfo read the card's id back from
                // the object.
                GameObject card = smallCardFactory.getCardByCardInfo<CardBehavior>(ClientMetadata.beforeGame_selectedDeckId, cardId, ID.getIdName("MyCard", cardId), null);
                // Cards line up from the hand's origin: the third card (i = 2) sits at local x 2 *
                // widthFull.
                placeChild(card, paths["CardsInHand_I"]["myHand"], i * smallCardFactory.widthFull);
            }
        }

        static void drawCardsInHand_Enemy(GameToClient game)
        {
            Dictionary<string, GameObject> elements = paths["CardsInHand_Enemy"];
            for (int i = 0; i < game.cardsInHandEnemy.Count; i++)
            {
                // One clone of the face-down template for each hidden card; the card's id is used
                // only in its name.
                GameObject card = UnityEngine.Object.Instantiate(elements["enemyCard"]);
                card.name = ID.getIdName("EnemyCard", game.cardsInHandEnemy[i]);
                card.AddComponent<CardBehavior>();
                placeChild(card, elements["enemyHand"], i * smallCardFactory.widthFull);
            }
        }

        static void drawCanvasElements(GameToClient game)
        {
            Dictionary<string, GameObject> elements = paths["canvasElements"];
            elements["myHealth"].GetComponent<Text>().text = game.healthI.ToString();
            elements["myMithril"].GetComponent<Text>().text = game.mithrilI.ToString();
            elements["enemyHealth"].GetComponent<Text>().text = game.healthEnemy.ToString();
            elements["enemyMithril"].GetComponent<Text>().text = game.mithrilEnemy.ToString();
            string myAvatarName = ClientMetadata.getHeroByDeckId(ClientMetadata.beforeGame_selectedDeckId).getAvatarName();
            elements["myHeroAvatar"].GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/HeroAvatars/" + myAvatarName);
            elements["enemyHeroAvatar"].GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/HeroAvatars/" + game.enemyHeroAvatarName);
        }

        static void drawFieldElements()
        {
            Dictionary<string, GameObject> elements = paths["fieldElements"];
            boards = new Dictionary<ENTITY_ON_FIELD_LOCATION_TYPE, GameObject>();
            // The square counts come from Constans; if Constans.createObj has not run, they are 0
            // and the boards have no squares.
            boards[ENTITY_ON_FIELD_LOCATION_TYPE.camp] = drawBoard("camp", elements["root"], Constans.campSlotsCount, elements["tilesOfTheChoice"]);
            boards[ENTITY_ON_FIELD_LOCATION_TYPE.portal] = drawBoard("portal", elements["portalArea"], Constans.portalSlotsCount, elements["tilesOfTheChoice"]);
        }

        /// <summary>
        /// squareBehaviour reads the zone from the board's name and the slot from "square~index".
        /// </summary>
        static GameObject drawBoard(string type, GameObject parent, int slotsCount, GameObject tile)
        {
            // The board's name carries only its zone, with the dummy id.
            GameObject board = new GameObject(ID.getIdName(type, ID.dummyGuid));
            placeChild(board, parent, 0);
            for (int i = 0; i < slotsCount; i++)
            {
                GameObject square = UnityEngine.Object.Instantiate(tile);
                // This name has no '=', so getIdInfo skips it; drawMinionsOnField finds squares by
                // it.
                square.name = "square~" + i;
                square.AddComponent<squareBehaviour>();
                // Squares run left to right at the tile's width: with a 150-wide tile, the
                // portal's squares sit at local x 0, 150 and 300.
                placeChild(square, board, i * tile.GetComponent<RectTransform>().sizeDelta.x);
            }
            return board;
        }

        static void drawMinionsOnField(Dictionary<string, GameObject> elements, Dictionary<Guid, GameToClient_Minion> minions, string type)
        {
            foreach (KeyValuePair<Guid, GameToClient_Minion> minion in minions)
            {
                MinionOnFieldStruct view = new MinionOnFieldStruct();
                view.avatarName = minion.Value.avatarName;
                view.location = minion.Value.location;
                view.locationIndex = minion.Value.locationIndex;
                view.isActive = minion.Value.isActive;
                view.damage = minion.Value.damage;
                view.health = minion.Value.health;

                GameObject figure = UnityEngine.Object.Instantiate(elements["figure"]);
                figure.name = ID.getIdName(type, minion.Key);
                // The figure hangs under the field root, not under the square, and takes the
                // square's world position once, so it does not follow the square if the square
                // moves.
                figure.transform.SetParent(elements["root"].transform);
                // An index past the board's squares makes Find return null, and reading its
                // position throws.
                figure.transform.position = boards[view.location].transform.Find("square~" + view.locationIndex).position;
                figure.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/CardAvatars/" + view.avatarName);
                figure.transform.Find("damage").GetComponent<Text>().text = view.damage.ToString();
                figure.transform.Find("health").GetComponent<Text>().text = view.health.ToString();
                if (view.scriptBEHAVIOR != null)
                {
                    figure.AddComponent(view.scriptBEHAVIOR);
                }
            }
        }

        static void placeChild(GameObject child, GameObject parent, float x)
        {
            child.transform.SetParent(parent.transform);
            // Resets y to 0, so a child sits on its parent's line, offset only by x.
            child.transform.localPosition = new Vector3(x, 0, 0);
        }

        public static void playCard(string guid)
        {
            // Only records the card; nothing is sent until a tile is clicked. A string that is not
            // a Guid throws FormatException.
            chosenCardId = new Guid(guid);
        }

        /// <summary>
        /// A tile click plays the chosen card or moves the chosen unit there; with neither chosen,
        /// it chooses my unit that stands on it.
        /// </summary>
        public static void moveMinion(ENTITY_ON_FIELD_LOCATION_TYPE location, int index)
        {
            // A chosen card wins over a chosen unit, and only the spent choice is reset, so a unit
            // choice waits for the next tile click.
            if (chosenCardId != ID.dummyGuid)
            {
                GameManager_message_playCard_struct message = new GameManager_message_playCard_struct();
                message.deckCardId = chosenCardId;
                message.location = location;
                message.locationIndex = index;
                // The send is not awaited; the choice is cleared at once, whatever happens to the
                // message.
                API.send(message);
                chosenCardId = ID.dummyGuid;
            }
            else if (chosenMinionId != ID.dummyGuid)
            {
                GameManager_message_moveMinion_struct message = new GameManager_message_moveMinion_struct();
                message.minionId = chosenMinionId;
                message.newLocation = location;
                message.newLocationIndex = index;
                API.send(message);
                chosenMinionId = ID.dummyGuid;
            }
            else
            {
                // If several of my units share the slot, the last one found is chosen; an empty
                // slot leaves nothing chosen.
                foreach (KeyValuePair<Guid, GameToClient_Minion> minion in ClientMetadata.firstGameToClient.minionsI)
                {
                    if (minion.Value.location == location && minion.Value.locationIndex == index)
                    {
                        chosenMinionId = minion.Key;
                    }
                }
            }
        }

        public static void showMoreInfoAboutMyCard(string guid)
        {
            // Removes the previous view first, so only one large card exists at a time.
            destroyMoreInfo();
            moreInfo = largeCardFactory.getCardByCardInfo(ClientMetadata.beforeGame_selectedDeckId, new Guid(guid), "moreInfoCard", null);
            placeChild(moreInfo, paths["moreInfoCard"]["root"], 0);
        }

        public static void destroyMoreInfo()
        {
            if (moreInfo != null)
            {
                UnityEngine.Object.Destroy(moreInfo);
                moreInfo = null;
            }
        }
    }
}
