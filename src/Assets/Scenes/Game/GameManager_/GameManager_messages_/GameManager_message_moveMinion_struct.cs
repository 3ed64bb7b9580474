using System;
using AURORS_kernel;

namespace Assets.Scenes.Game.GameManager_.GameManager_messages_
{
    /// <summary>
    /// Message asking to move an existing field entity to a new location and slot.
    /// </summary>
    internal struct GameManager_message_moveMinion_struct
    {
        /// <summary>
        /// Id of agent's entity, that moves on field. Yeah. It isn't really pretty name, but moving that entity can be done only by botwar agent, so I rename it as 'minion'
        /// </summary>
        public Guid minionId;
        /// <summary>
        /// Target location kind; newLocationIndex is read together with it to pick a slot.
        /// </summary>
        public ENTITY_ON_FIELD_LOCATION_TYPE newLocation;
        /// <summary>
        /// Slot index within newLocation; its range is not checked in this struct.
        /// </summary>
        public int newLocationIndex;
    }
}
