/*
 * Builds card GameObjects from deck data. A factory instantiates the CardTemplate prefab once and
 * shapes it for the chosen size; each getCardByCardInfo call clones that shaped template, fills
 * its text, images and colours from the deck and card found through ClientMetadata, and may attach
 * a behaviour component. CardFactory_Substitute carries cost, damage and health values that
 * replace the card's own when it is passed in. When the deck or card cannot be found, the clone is
 * filled as an error placeholder instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AURORS_kernel;
using AURORS_kernel.Deck_;
using AURORS_kernel.Deck_.Deck_Card_;
using AURORS_kernel.Deck_.Deck_Hero_;
using UnityEngine;

public class CardFactory_Substitute
{
    // amount of pieces of mithril required to play
    public string cost;
    // amount of damage
    public string damage;
    // amount of health
    public string health;
}

public class CardFactory
{
    /// <summary>
    /// A live copy shaped once in the constructor; every card is cloned from it, so size and font
    /// changes made here carry over to all cards.
    /// </summary>
    GameObject template;

    /// <summary>
    /// Card body size without the outline; widthFull and heightFull include it.
    /// </summary>
    float width;
    float height;
    public float widthFull;
    public float heightFull;

    public CardFactory(CardSize size)
    {
        template = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/CardTemplate"));

        // Only small changes the template, setting its size and shrinking every font. Large, and
        // any unlisted size through default, keeps the prefab's own size and fonts.
        switch (size)
        {
            // Initialize to Mini
            case CardSize.small:
                width = 112;
                height = 189;
                widthFull = 156; // with outline 
                heightFull = 196; // with outline 
                template.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
                template.transform.Find("name").gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 7;
                template.transform.Find("price").gameObject.transform.Find("text").gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 10;
                template.transform.Find("activityType").gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 8;
                template.transform.Find("damage").gameObject.transform.Find("text").gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 10;
                template.transform.Find("health").gameObject.transform.Find("text").gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 10;
                template.transform.Find("description").gameObject.transform.Find("text").gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 5;
                break;
            // Initialize to Large
            default:
            case CardSize.large:
                width = 252;
                height = 426;
                widthFull = 312; // with outline 
                heightFull = 456; // with outline 
                break;
        }
    }

    public float getCardWidth()
    {
        return width;
    }

    public float getCardHeight()
    {
        return height;
    }

    /// <summary>
    /// Same as the overload below, then adds a component of type BehaviorScript, e.g. CardBehavior
    /// for cards the player can click.
    /// </summary>
    public GameObject getCardByCardInfo<BehaviorScript>(Guid deckId, Guid cardId, string gameObjectName, CardFactory_Substitute substitute)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(template);
        fillCardData(gameObject, deckId, cardId, gameObjectName, substitute);
        gameObject.AddComponent(typeof(BehaviorScript));
        return gameObject;
    }
    public GameObject getCardByCardInfo(Guid deckId, Guid cardId, string gameObjectName, CardFactory_Substitute substitute)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(template);
        fillCardData(gameObject, deckId, cardId, gameObjectName, substitute);
        return gameObject;
    }

    void fillCardData(GameObject gameObject, Guid deckId, Guid cardId, string gameObjectName, CardFactory_Substitute substitute)
    {
        Deck deck = ClientMetadata.getDeckByDeckId(deckId);
        Deck_Card cardInfo = ClientMetadata.getCardByDeckIdCardId(deckId, cardId);
        // The error placeholder keeps the template's picture, stamp and background, and ignores
        // gameObjectName.
        if (deck == null || cardInfo == null)
        {
            getDefaultCard(gameObject);
            return;
        }

        // A null name becomes empty; otherwise the clone would keep the name Unity gives it,
        // ending in "(Clone)".
        gameObject.name = gameObjectName == null ? "" : gameObjectName;

        string avatarName = cardInfo.getAvatarName();
        // A null or empty avatar name leaves the picture without a sprite; Resources.Load also
        // gives null when nothing exists at the path.
        string pathAvatar = (avatarName == null || avatarName == "") ? null : "Images/CardAvatars/" + avatarName;
        gameObject.transform.Find("picture").gameObject.GetComponent<UnityEngine.UI.Image>().sprite =  pathAvatar == null ? null : Resources.Load<Sprite>(pathAvatar);
        
        string displayName = cardInfo.getDisplayName();
        gameObject.transform.Find("name").gameObject.GetComponent<UnityEngine.UI.Text>().text = (displayName == null) ? "" : displayName;
        
        // A non-null substitute replaces cost, damage and health together, even where its own
        // fields are null.
        string cost = substitute == null ? cardInfo.getPrices() : substitute.cost;
        gameObject.transform.Find("price").gameObject.transform.Find("text").gameObject.GetComponent<UnityEngine.UI.Text>().text = (cost == null) ? "" : cost;
        
        string descriptionBehavior = cardInfo.getDescriptionBehavior();
        gameObject.transform.Find("description").gameObject.transform.Find("text").gameObject.GetComponent<UnityEngine.UI.Text>().text = (descriptionBehavior == null) ? "" : descriptionBehavior;

        string typeDisplayName = getTypeDisplayName(deck, cardInfo);
        gameObject.transform.Find("activityType").gameObject.GetComponent<UnityEngine.UI.Text>().text = typeDisplayName;

        GameObject damageObj = gameObject.transform.Find("damage").gameObject;
        string damage = substitute == null ? cardInfo.getDamage() : substitute.damage;
        // Spell cards hide the damage and health badges, but their text is still written below.
        if (cardInfo.getType() == "spell")
        {
            damageObj.SetActive(false);
        }
        damageObj.transform.Find("text").gameObject.GetComponent<UnityEngine.UI.Text>().text = damage;

        GameObject healthObj = gameObject.transform.Find("health").gameObject;
        string health = substitute == null ? cardInfo.getHealth() : substitute.health;
        if (cardInfo.getType() == "spell")
        {
            healthObj.SetActive(false);
        }
        healthObj.transform.Find("text").gameObject.GetComponent<UnityEngine.UI.Text>().text = health;

        // If the deck's colour string does not parse, the template's background colour stays.
        if (ColorUtility.TryParseHtmlString(deck.info.getColorBackground(), out Color colorHTML))
        {
            gameObject.transform.Find("background").gameObject.GetComponent<UnityEngine.UI.Image>().color = colorHTML;
        }

        string iconName = deck.info.getIconName();
        string pathIconName = (iconName == null || iconName == "") ? null : "Images/CardTemplate/Stamps/" + iconName;
        gameObject.transform.Find("stamp").gameObject.transform.Find("iconName").GetComponent<UnityEngine.UI.Image>().sprite = pathIconName == null ? null : Resources.Load<Sprite>(pathIconName);
    }

    /// <summary>
    /// Spells show the deck's spell label; all other cards show their activity types.
    /// </summary>
    string getTypeDisplayName(Deck deck, Deck_Card cardInfo)
    {
        if (cardInfo.getType() == "spell")
        {
            return deck.info.getSpellDisplayName();
        }
        else
        {
            List<string> activityTypes = cardInfo.getActivityTypes();
            string activityTypesDisplayName = getActivityTypesDisplayName(activityTypes);
            return activityTypesDisplayName;
        }
    }

    string getActivityTypesDisplayName(List<string> activityTypes)
    {
        // A null list gives null, which leaves the type label with null text.
        if (activityTypes == null)
        {
            return null;
        }
        Dictionary<string, string> creatureTypeDisplayNameMap = ClientMetadata.userInfo.decks.creatureTypeDisplayNameMap;
        // Each id is looked up in the user's creature type map; unknown ids become empty and are
        // dropped along with blank names. E.g. ids a, b, c with a mapped to "X", c to "Y" and b
        // unmapped give "X Y".
        List<string> activityTypesDisplayName = activityTypes.Select(activityTypesId => {
            return creatureTypeDisplayNameMap.ContainsKey(activityTypesId) ? creatureTypeDisplayNameMap[activityTypesId] : "";
        }).Where(displayName => !String.IsNullOrWhiteSpace(displayName)).ToList();
        return String.Join(" ", activityTypesDisplayName);
    }

    /// <summary>
    /// Fills only the text fields and the object name, never the images or the colour.
    /// </summary>
    void getDefaultCard(GameObject gameObject)
    {
        gameObject.name = "Error";
        gameObject.transform.Find("name").gameObject.GetComponent<UnityEngine.UI.Text>().text = "Error";
        gameObject.transform.Find("price").gameObject.transform.Find("text").GetComponent<UnityEngine.UI.Text>().text = "0";
        gameObject.transform.Find("activityType").gameObject.GetComponent<UnityEngine.UI.Text>().text = "Error";
        gameObject.transform.Find("damage").gameObject.transform.Find("text").gameObject.GetComponent<UnityEngine.UI.Text>().text = "0";
        gameObject.transform.Find("health").gameObject.transform.Find("text").gameObject.GetComponent<UnityEngine.UI.Text>().text = "0";
        gameObject.transform.Find("description").gameObject.transform.Find("text").gameObject.GetComponent<UnityEngine.UI.Text>().text = "This is not normal :)";
    }
}
