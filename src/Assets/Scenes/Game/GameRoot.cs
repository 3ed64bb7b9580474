/*
 * Lays out the game screen's two halves, heroes and hands against the current screen size, then
 * gathers the scene objects set in the inspector into named groups and hands them to
 * GameManager.createObj. Awake runs the layout first, so the objects are already sized and placed
 * when the manager receives them. On quit it closes the shared web socket connection through API.
 */
using AURORS_kernel;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scenes.Game
{
    public class GameRoot : MonoBehaviour
    {
        public GameObject myHalf;                   // my half
        public GameObject myHand;                   // my hand
        /// <summary>
        /// Passed to the manager in the CardsInHand_Enemy group, next to the enemy hand container.
        /// </summary>
        public GameObject prefabEnemyCard;          // EnemyOnCard

        public GameObject enemyHalf;                // enemy half
        public GameObject enemyHand;                // enemy hand

        public GameObject figure;                   // square on the field
        public GameObject rootField;                // Field object element
        public GameObject rootCanvas;               // Object canvas element
        public GameObject prefabTilesOfTheChoice;   // An object of the camp and portal board
        public GameObject portalArea;               // Zone Portal

        public GameObject phaseButton;              // Phase switch button

        public GameObject myHero;                   // My hero
        public GameObject myHeroAvatar;             // My hero avatar
        public GameObject myHealth;                 // My hero health
        public GameObject myMithril;                // Amount of my mithril

        public GameObject enemyHero;                // Enemy hero
        public GameObject enemyHeroAvatar;          // Avatar enemy hero
        public GameObject enemyHealth;              // Enemy hero health
        public GameObject enemyMithril;             // Amount of mithril the enemy

        void Awake()
        {
            scaleCalculation();

            // Outer keys name groups and inner keys name the objects in a group; both are the
            // names the manager is given, so renaming a key here changes what it receives.
            // Dictionary.Add throws on a repeated key, so each key may appear only once per
            // dictionary.
            Dictionary<string, Dictionary<string, GameObject>> paths = new Dictionary<string, Dictionary<string, GameObject>>();

            var fieldElements = new Dictionary<string, GameObject>();
            fieldElements.Add("root", rootField);
            fieldElements.Add("tilesOfTheChoice", prefabTilesOfTheChoice);
            fieldElements.Add("portalArea", portalArea);
            paths.Add("fieldElements", fieldElements);

            // The own and enemy minion groups hold the same field root and the same square object;
            // only the group key tells them apart.
            var minionsOnField_I = new Dictionary<string, GameObject>();
            minionsOnField_I.Add("root", rootField);
            minionsOnField_I.Add("figure", figure);
            paths.Add("MinionsOnField_I", minionsOnField_I);

            var minionsOnField_Enemy = new Dictionary<string, GameObject>();
            minionsOnField_Enemy.Add("root", rootField);
            minionsOnField_Enemy.Add("figure", figure);
            paths.Add("MinionsOnField_Enemy", minionsOnField_Enemy);

            var canvasElements = new Dictionary<string, GameObject>();
            canvasElements.Add("myHealth", myHealth);
            canvasElements.Add("myMithril", myMithril);
            canvasElements.Add("myHeroAvatar", myHeroAvatar);
            canvasElements.Add("enemyHealth", enemyHealth);
            canvasElements.Add("enemyMithril", enemyMithril);
            canvasElements.Add("enemyHeroAvatar", enemyHeroAvatar);
            paths.Add("canvasElements", canvasElements);

            var phaseButtonElement = new Dictionary<string, GameObject>();
            phaseButtonElement.Add("phaseButton", phaseButton);
            paths.Add("PhaseButton_VIEW", phaseButtonElement);

            var cardsInHand_I = new Dictionary<string, GameObject>();
            cardsInHand_I.Add("myHand", myHand);
            paths.Add("CardsInHand_I", cardsInHand_I);

            var cardsInHand_Enemy = new Dictionary<string, GameObject>();
            cardsInHand_Enemy.Add("enemyHand", enemyHand);
            cardsInHand_Enemy.Add("enemyCard", prefabEnemyCard);
            paths.Add("CardsInHand_Enemy", cardsInHand_Enemy);

            // The card detail view is grouped under the canvas rather than the field.
            var moreInfoCard = new Dictionary<string, GameObject>();
            moreInfoCard.Add("root", rootCanvas);
            paths.Add("moreInfoCard", moreInfoCard);

            Game.GameManager_.GameManager.createObj(paths);
        }

        private void scaleCalculation()
        {
            // Screen.height is an int, so the halving is integer division before the result
            // becomes a float: 1080 gives 540, and 1081 also gives 540.
            float halfHeight = Screen.height / 2;
            float heroesSize = 250;

            // The hand spans the screen width less the hero avatar gap and the right margin, e.g.
            // 1920 - 300 - 50 = 1570.
            float handsWidth = Screen.width - ClientMetadata.distanceToHeroAvatar - ClientMetadata.marginRight;    // hand width
            float handsHeight = 112;     // hand height

            // Each half gets half the screen height; the zero x delta leaves its width to the
            // anchors.
            myHalf.GetComponent<RectTransform>().sizeDelta = new Vector2(0, halfHeight);
            Vector3 myHeroPosition = myHero.transform.localPosition;
            // Shifts the hero right and up by half of the 250 hero size, 125 on each axis, from
            // where the scene placed it.
            myHero.transform.localPosition = new Vector3(myHeroPosition.x + heroesSize / 2, myHeroPosition.y + heroesSize / 2, myHeroPosition.z);

            myHand.GetComponent<RectTransform>().sizeDelta = new Vector2(handsWidth, handsHeight);
            Vector3 myHandPosition = myHand.transform.localPosition;
            // Moves the hand left by half its width plus the margin and up by half its height: at
            // 1570 by 112 that is 835 left and 56 up.
            myHand.transform.localPosition = new Vector3(myHandPosition.x - (handsWidth / 2) - ClientMetadata.marginRight, myHandPosition.y + (handsHeight / 2), myHandPosition.z);

            enemyHalf.GetComponent<RectTransform>().sizeDelta = new Vector2(0, halfHeight);
            // Sets the world position, not the local one, so the enemy half starts at y =
            // halfHeight, e.g. 540 on a 1080 screen.
            enemyHalf.GetComponent<RectTransform>().position = new Vector3(0, halfHeight, 0);

            Vector3 enemyHeroPosition = enemyHero.transform.localPosition;
            // Mirrors my hero: right by 125, but down instead of up.
            enemyHero.transform.localPosition = new Vector3(enemyHeroPosition.x + heroesSize / 2, enemyHeroPosition.y - heroesSize / 2, enemyHeroPosition.z);

            enemyHand.GetComponent<RectTransform>().sizeDelta = new Vector2(handsWidth, handsHeight);
            Vector3 enemyHandPosition = enemyHand.transform.localPosition;
            // Same horizontal shift as my hand, but down by half the hand height, i.e. 56.
            enemyHand.transform.localPosition = new Vector3(enemyHandPosition.x - (handsWidth / 2) - ClientMetadata.marginRight, enemyHandPosition.y - (handsHeight / 2), enemyHandPosition.z);
        }

        private void OnApplicationQuit()
        {
            API.CloseWebSocket();
        }
    }
}
