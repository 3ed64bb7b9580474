/*
 * Turns pointer events on a card object into GameManager calls, reading the card's type and Guid
 * from the object's name through ID.getIdInfo: hovering shows or removes the detail view, and
 * clicking plays the card.
 */
using AURORS_kernel;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scenes.Game.components.card
{
    public class CardBehavior : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        private Dictionary<string, string> getIdInfo()
        {
            return ID.getIdInfo(name);
        }

        public void OnPointerClick(PointerEventData e)
        {
            Dictionary<string, string> idInfo = getIdInfo();
            // A missing Type reads as empty, which matches neither branch, so the click does
            // nothing.
            string type = idInfo.ContainsKey("Type") ? idInfo["Type"] : "";

            if (type.Equals("EnemyCard"))
                return;

            // Only own cards are played, and only while the state machine's own step phase is
            // main.
            if (type.Equals("MyCard") && Game.GameManager_.GameManager.stateMachine.stepPhaseI == GAME_PHASE_TYPE.main)
            {
                Game.GameManager_.GameManager.playCard(idInfo["Guid"]);
            }
        }

        public void OnPointerEnter(PointerEventData e)
        {
            Game.GameManager_.GameManager.showMoreInfoAboutMyCard(getIdInfo()["Guid"]);
        }

        public void OnPointerExit(PointerEventData e)
        {
            Game.GameManager_.GameManager.destroyMoreInfo();
        }
    }
}
