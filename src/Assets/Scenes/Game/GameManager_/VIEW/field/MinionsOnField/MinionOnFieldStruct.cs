/*
 * Holds one minion's field state: avatar name, location and index, active flag, damage, health,
 * and a Type for its behaviour script.
 */
using System;
using AURORS_kernel;

namespace Assets.Scenes.Game.GameManager_.VIEW.field.MinionsOnField
{
    public struct MinionOnFieldStruct
    {
        public string avatarName;
        public ENTITY_ON_FIELD_LOCATION_TYPE location;
        public int locationIndex;
        public bool isActive;
        public int damage;
        public int health;
        public Type scriptBEHAVIOR;
    }
}
