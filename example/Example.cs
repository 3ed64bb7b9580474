// Plays Unity's part for the Game scene, which is not written here: it builds the objects that the
// scene holds, starts GameRoot, and turns commands on standard input into Unity's events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using AURORS_kernel;
using Assets.Scenes.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The input file: what the Authorization and BeforeGame scenes leave in ClientMetadata.
/// </summary>
public class Example_Match
{
    public JSON.UserInfo userInfo;
    /// <summary>
    /// Id of the deck this player chose; GameManager looks up the hero and the hand's cards under
    /// this id in the user's decks.
    /// </summary>
    public Guid selectedDeckId;
    /// <summary>
    /// Enum values in the file may be written by name, such as "main", since JSON's settings carry
    /// a StringEnumConverter.
    /// </summary>
    public AURORS_kernel.Game.GameToClient firstGameToClient;
}

/// <summary>
/// Builds the Game scene's objects, prints the screen and runs commands on it.
/// </summary>
public static class Example
{
    /// <summary>
    /// Root of everything printScreen walks and numbers; objects made with no parent, such as the
    /// prefabs, are never listed.
    /// </summary>
    public static GameObject canvas;
    public static GameRoot gameRoot;
    public static GameObject form;
    /// <summary>
    /// Objects in the order of the last printout; N in a command is a 1-based index into this list,
    /// and it is rebuilt on every print, so numbers can shift after a command.
    /// </summary>
    static List<GameObject> shown = new List<GameObject>();

    static void Main(string[] args)
    {
        // Must leave API.connection set, since the wait below reads it when the connection is not
        // yet up.
        InitializerStatics.initializeDuringAuthorization();
        // The match file path is the first argument; running with no argument throws here.
        loadMatch(args[0]);
        // Waits at most 5000 ms, until the connection is up or its task has ended either way; on a
        // timeout the next line reports not connected and the example goes on offline.
        SpinWait.SpinUntil(() => API.connected || API.connection.IsCompleted, 5000);
        Console.WriteLine(API.connected ? "Connected to " + API.serverUri : "Not connected to " + API.serverUri);
        // Runs after loadMatch, so ClientMetadata is filled before GameRoot is activated at the
        // end of buildScene.
        buildScene();
        printScreen();
        Console.WriteLine("Commands: enter N, exit N, click N, mousedown N, tab, quit");
        string line;
        // End of input ends the loop just as "quit" does.
        while ((line = Console.ReadLine()) != null && line != "quit")
        {
            try
            {
                run(line);
            }
            catch (Exception e)
            {
                // A bad command, such as a missing or out-of-range number, only prints its
                // message; the loop goes on and the screen is printed again.
                Console.WriteLine(e.Message);
            }
            printScreen();
        }
        // Lets GameRoot's components react to quitting before the process ends.
        gameRoot.gameObject.SendMessage("OnApplicationQuit");
        // Waits at most 2000 ms for API.connection, which CloseWebSocket replaces with the closing
        // task; WhenAny's task does not fault, so a failed connection does not throw here.
        Task.WhenAny(API.connection, Task.Delay(2000)).Wait();
    }

    public static void loadMatch(string path)
    {
        Example_Match match = JSON.deserialize<Example_Match>(File.ReadAllText(path));
        ClientMetadata.userInfo = match.userInfo;
        ClientMetadata.beforeGame_selectedDeckId = match.selectedDeckId;
        ClientMetadata.firstGameToClient = match.firstGameToClient;
    }

    /// <summary>
    /// The scene on a 1920x1080 screen, y up; prefabs stand outside the canvas, as assets do.
    /// </summary>
    public static void buildScene()
    {
        Screen.width = 1920;
        Screen.height = 1080;
        EventSystem.current = new GameObject("EventSystem").AddComponent<EventSystem>();
        canvas = new GameObject("Canvas");
        GameObject scene = new GameObject("GameRoot");
        // Kept inactive while GameRoot's fields are assigned, and activated only once all of them
        // are set.
        scene.SetActive(false);
        gameRoot = scene.AddComponent<GameRoot>();

        gameRoot.myHalf = make("myHalf", canvas, 0, 0);
        // Positions are local to the parent; with myHalf at 0,0 the hand sits at world x 1920.
        gameRoot.myHand = make("myHand", gameRoot.myHalf, 1920, 0);
        gameRoot.myHero = make("myHero", gameRoot.myHalf, 0, 0);
        gameRoot.myHeroAvatar = make("avatar", gameRoot.myHero, 0, 0, typeof(Image));
        gameRoot.myHealth = make("health", gameRoot.myHero, 0, -100, typeof(Text));
        gameRoot.myMithril = make("mithril", gameRoot.myHero, 100, -100, typeof(Text));
        gameRoot.enemyHalf = make("enemyHalf", canvas, 0, 0);
        // y points up, so the enemy's half starts at y 540, the upper half of the 1080 screen.
        gameRoot.enemyHand = make("enemyHand", gameRoot.enemyHalf, 1920, 540);
        gameRoot.enemyHero = make("enemyHero", gameRoot.enemyHalf, 0, 540);
        gameRoot.enemyHeroAvatar = make("avatar", gameRoot.enemyHero, 0, 0, typeof(Image));
        gameRoot.enemyHealth = make("health", gameRoot.enemyHero, 0, 100, typeof(Text));
        gameRoot.enemyMithril = make("mithril", gameRoot.enemyHero, 100, 100, typeof(Text));
        gameRoot.rootField = make("Field", canvas, 400, 300);
        // Local to Field, so the portal area sits at world 400,550.
        gameRoot.portalArea = make("portalArea", gameRoot.rootField, 0, 250);
        gameRoot.phaseButton = make("phaseButton", canvas, 1800, 540);
        // GameManager writes the phase into the phase button's first child, so this Text must stay
        // its first child.
        make("Text", gameRoot.phaseButton, 0, 0, typeof(Text));
        gameRoot.rootCanvas = canvas;

        // No parent, so prefabs stay out of the canvas and out of the printout; only their clones
        // are placed in the scene.
        gameRoot.prefabEnemyCard = make("EnemyCard", null, 0, 0, typeof(Image));
        gameRoot.prefabTilesOfTheChoice = make("square", null, 0, 0, typeof(Image));
        // drawBoard spaces squares by this width: the camp's five squares land at local x 0, 150,
        // 300, 450 and 600.
        gameRoot.prefabTilesOfTheChoice.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 200);
        gameRoot.figure = make("figure", null, 0, 0, typeof(Image));
        // drawMinionsOnField finds these children by the names "damage" and "health".
        make("damage", gameRoot.figure, -50, -80, typeof(Text));
        make("health", gameRoot.figure, 50, -80, typeof(Text));

        form = make("form", canvas, 800, 900, typeof(TabNavigation));
        make("login", form, 0, 0, typeof(InputField));
        make("password", form, 0, -40, typeof(InputField));
        make("enter", form, 0, -80, typeof(Button));

        scene.SetActive(true);
        form.SendMessage("Start");  // the first frame
    }

    static GameObject make(string name, GameObject parent, float x, float y, params Type[] components)
    {
        GameObject gameObject = new GameObject(name);
        // A null parent is passed on as null, leaving the object at the root.
        gameObject.transform.SetParent(parent?.transform);
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        foreach (Type component in components)
        {
            gameObject.AddComponent(component);
        }
        return gameObject;
    }

    /// <summary>
    /// One frame with Tab held down.
    /// </summary>
    public static void pressTab()
    {
        // The key counts as down for this one Update only; clearing it keeps later frames from
        // seeing Tab.
        Input.keysDown.Add(KeyCode.Tab);
        form.SendMessage("Update");
        Input.keysDown.Clear();
    }

    static void run(string line)
    {
        // Words are split on single spaces, so a double space leaves an empty word and the number
        // fails to parse.
        string[] words = line.Split(' ');
        if (words[0] == "tab")
        {
            pressTab();
            return;
        }
        // N is 1-based as printed; 0 or a number past the list throws, and a valid N with an
        // unknown verb does nothing.
        GameObject target = shown[int.Parse(words[1]) - 1];
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        switch (words[0])
        {
            case "enter":
                // Objects without such a handler ignore the command.
                target.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(pointer);
                break;
            case "exit":
                target.GetComponent<IPointerExitHandler>()?.OnPointerExit(pointer);
                break;
            case "click":
                // A click selects what it hits, or nothing where that cannot be selected.
                EventSystem.current.SetSelectedGameObject(target.GetComponent<Selectable>() == null ? null : target, pointer);
                target.GetComponent<IPointerClickHandler>()?.OnPointerClick(pointer);
                break;
            case "mousedown":
                target.SendMessage("OnMouseDown");
                break;
        }
    }

    static void printScreen()
    {
        shown.Clear();
        // Fills shown depth-first in the order lines are printed, so each line's number is its
        // index.
        print(canvas, 0);
    }

    static void print(GameObject gameObject, int depth)
    {
        // An inactive object and its whole subtree are skipped and get no number.
        if (!gameObject.activeSelf)
        {
            return;
        }
        shown.Add(gameObject);
        Vector2 size = gameObject.GetComponent<RectTransform>().sizeDelta;
        Vector3 position = gameObject.transform.position;
        // The number comes first, then 2*depth+1 spaces: myHand, third in the list at depth 2,
        // starts with "3" and five spaces; the position printed is the world one, not the local
        // one given to make.
        string line = shown.Count + new string(' ', depth * 2 + 1) + gameObject.name + " " + size.x + "x" + size.y + " at " + position.x + "," + position.y;
        Text text = gameObject.GetComponent<Text>();
        Image image = gameObject.GetComponent<Image>();
        if (text != null)
        {
            line += " text \"" + text.text + "\"";
        }
        if (image != null)
        {
            Color color = image.color;
            // Alpha is not printed; each channel shows at most two decimals.
            line += " sprite " + (image.sprite == null ? "none" : image.sprite.name) + " colour " + color.r.ToString("0.##") + "," + color.g.ToString("0.##") + "," + color.b.ToString("0.##");
        }
        if (EventSystem.current.currentSelectedGameObject == gameObject)
        {
            // "editing" is shown only for a selected InputField in edit mode.
            line += gameObject.GetComponent<InputField>()?.isFocused == true ? " [selected, editing]" : " [selected]";
        }
        Console.WriteLine(line);
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            print(gameObject.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}
