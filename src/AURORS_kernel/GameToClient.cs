using System;
using System.Collections.Generic;

namespace AURORS_kernel.Game
{
    /// <summary>
    /// The match as this player sees it; "I" is this player.
    /// </summary>
    public class GameToClient
    {
        public GAME_PHASE_TYPE stepPhaseI;
        public int healthI;
        public int mithrilI;
        public int healthEnemy;
        public int mithrilEnemy;
        public string enemyHeroAvatarName;
        public List<Guid> cardsInHandI;         // deck card ids
        public List<Guid> cardsInHandEnemy;     // ids of the hidden cards
        public Dictionary<Guid, GameToClient_Minion> minionsI;
        public Dictionary<Guid, GameToClient_Minion> minionsEnemy;
    }

    /// <summary>
    /// A unit on the field.
    /// </summary>
    public class GameToClient_Minion
    {
        public ENTITY_ON_FIELD_LOCATION_TYPE location;
        public int locationIndex;
        public string avatarName;
        public bool isActive;
        public int damage;
        public int health;
    }
}
