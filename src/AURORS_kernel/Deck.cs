using System;
using System.Collections.Generic;

namespace AURORS_kernel.Deck_
{
    /// <summary>
    /// A player's deck: its hero, its cards by id and how its cards look.
    /// </summary>
    public class Deck
    {
        public Deck_Hero_.Deck_Hero hero;
        public Dictionary<Guid, Deck_Card_.Deck_Card> cards;
        public Deck_Info info;
    }

    /// <summary>
    /// How a deck's cards look: background colour, stamp icon and the type name shown on spells.
    /// </summary>
    public class Deck_Info
    {
        public string colorBackground;
        public string iconName;
        public string spellDisplayName;

        public string getColorBackground() { return colorBackground; }
        public string getIconName() { return iconName; }
        public string getSpellDisplayName() { return spellDisplayName; }
    }
}

namespace AURORS_kernel.Deck_.Deck_Card_
{
    /// <summary>
    /// A card of a deck; its numbers are text as printed, and type "spell" marks a spell.
    /// </summary>
    public class Deck_Card
    {
        public string avatarName;
        public string displayName;
        public string prices;
        public string descriptionBehavior;
        public string damage;
        public string health;
        public string type;
        public List<string> activityTypes;  // creature type ids

        public string getAvatarName() { return avatarName; }
        public string getDisplayName() { return displayName; }
        public string getPrices() { return prices; }
        public string getDescriptionBehavior() { return descriptionBehavior; }
        public string getDamage() { return damage; }
        public string getHealth() { return health; }
        public string getType() { return type; }
        public List<string> getActivityTypes() { return activityTypes; }
    }
}

namespace AURORS_kernel.Deck_.Deck_Hero_
{
    /// <summary>
    /// The hero that leads a deck.
    /// </summary>
    public class Deck_Hero
    {
        public string avatarName;

        public string getAvatarName() { return avatarName; }
    }
}
