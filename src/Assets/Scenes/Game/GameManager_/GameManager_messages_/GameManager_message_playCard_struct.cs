/*
 * Carries a deck card's id plus the field location type and index to play it at.
 */
using System;
using AURORS_kernel;

namespace Assets.Scenes.Game.GameManager_.GameManager_messages_
{
    internal struct GameManager_message_playCard_struct
    {
        public Guid deckCardId;
        public ENTITY_ON_FIELD_LOCATION_TYPE location;
        public int locationIndex;
    }
}
