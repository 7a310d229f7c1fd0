// The host's part, which Unity plays in the game: the scene's objects as the game's scene holds them,
// the scripts on them with their inspector values (gameData.json for the controller), and each
// button wired to its handler.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The constructor builds a fresh scene tree, hands the controller its objects and item data, and
/// wires each button's click in clicks. Program and the tests reach objects by child index, so the
/// order of Add calls is part of this contract.
/// </summary>
public class Scene
{
    /// <summary>
    /// The field names must match gameData.json's keys. Enums are read from their names by
    /// JsonStringEnumConverter.
    /// </summary>
    class GameData
    {
        public List<item> myItem;
        public List<building> myBuilding;
        public List<mapType> Mtype;
        public List<mapX> myMap;
    }

    /// <summary>
    /// These two objects are what Program walks for printing and for Update; Prefabs stays out of
    /// this list on purpose.
    /// </summary>
    public readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Keys are the button objects, so two buttons with the same label (both HARVEST) do not clash.
    /// </summary>
    public readonly Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();
    public readonly eventCont controller;
    public readonly GameObject mainMenu, gameUI, gameOver, popup, tutorial, harvestPanel, textUI;
    // craft, build, cook and inventory screens, then the harvest panel: child 0 is each one's close
    // button; a screen's list is child 1, its detail panel child 2 and the discard button child 3
    public readonly GameObject[] screens = new GameObject[5];

    public Scene()
    {
        // This empties the static root list, so objects of an earlier Scene drop out of tag
        // searches and later scenes start clean.
        GameObject.NewScene();
        GameObject controllerObject = new GameObject("EventController") { tag = "eventController" };
        GameObject canvas = new GameObject("Canvas");
        GameObject prefabs = new GameObject("Prefabs");
        // Objects under the inactive Prefabs are skipped by tag searches and activeInHierarchy, so
        // they act only as templates.
        prefabs.SetActive(false);
        roots.Add(controllerObject);
        roots.Add(canvas);

        eventCont EC = controller = controllerObject.AddComponent<eventCont>();
        EC.isEventCrontro = true;
        // IncludeFields is needed because the game's data types expose public fields rather than
        // properties.
        GameData data = JsonSerializer.Deserialize<GameData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gameData.json")),
            new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } });
        EC.myItem = data.myItem;
        EC.myBuilding = data.myBuilding;
        EC.Mtype = data.Mtype;
        EC.myMap = data.myMap;
        EC.canBuildList = new int[0];
        EC.eventList = new EVENT();

        // The main menu's children end up as NEW GAME, LOAD and QUIT, added at the end of the
        // constructor, in the order Program's "new", "load" and "quit" expect.
        mainMenu = Add("MainMenu", canvas, "SURVIVAL");
        gameOver = Add("GameOverMenu", canvas);
        gameOver.SetActive(false);
        gameUI = Add("GameUI", canvas);
        gameUI.SetActive(false);
        GameObject log = Add("Log", canvas);
        EC.MainMenu = mainMenu;
        EC.GameOverMenu = gameOver;
        EC.OnUI = new[] { gameUI };
        EC.offUI = new[] { mainMenu, gameOver };

        // Days is child 2; the game-over test reads the days survived from it.
        Add("Title", gameOver, "GAME OVER");
        Add("Space", gameOver);
        Add("Days", gameOver, "");
        eventCont overEC = gameOver.AddComponent<eventCont>();
        overEC.OnUI = new[] { gameOver, mainMenu };
        overEC.offUI = new[] { gameUI };

        GameObject hud = Add("HUD", gameUI);
        EC.HealthTxt = Add("HealthTxt", hud, "HEALTH");
        EC.HealthBar = Bar("HealthBar", hud);
        EC.EnergyTxt = Add("EnergyTxt", hud, "ENERGY");
        EC.EnergyBar = Bar("EnergyBar", hud);
        EC.HydrationTxt = Add("HydrationTxt", hud, "HYDRATION");
        EC.HydrationBar = Bar("HydrationBar", hud);
        EC.StaminaTxt = Add("StaminaTxt", hud, "STAMINA");
        EC.StaminaBar = Bar("StaminaBar", hud);
        Add("DayLabel", hud, "DAY");
        EC.DayTxt = Add("DayTxt", hud, "");
        EC.TimeTxt = Add("TimeTxt", hud, "");

        GameObject map = Add("Map", gameUI);
        // Each map button has two texts, Name and Info. Only buttons 1 and 7 change x and 3 and 5
        // change y; the others only display.
        EC.mapBtn = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            EC.mapBtn[i] = Add("mapBtn" + i, map);
            Add("Name", EC.mapBtn[i], "");
            Add("Info", EC.mapBtn[i], "");
        }
        Move(EC.mapBtn[1], () => EC.change_X(-1));
        Move(EC.mapBtn[7], () => EC.change_X(1));
        Move(EC.mapBtn[3], () => EC.change_Y(-1));
        Move(EC.mapBtn[5], () => EC.change_Y(1));

        GameObject menu = Add("Menu", gameUI);
        EC.SCROLLList = new GameObject[4];
        // SCROLLList has four slots because the fifth screen, the harvest panel, gets no list.
        // CLOSE is added first so it is child 0 of every screen.
        for (int i = 0; i < 5; i++)
        {
            screens[i] = Add(new[] { "CraftScreen", "BuildScreen", "CookScreen", "InventoryScreen", "HarvestPanel" }[i], gameUI);
            screens[i].SetActive(false);
            // This per-iteration copy is captured by the lambda; capturing i instead would read 5
            // at click time and index past screens.
            GameObject screen = screens[i];
            Button("CLOSE", screen, () => EC.singelOff(screen));
        }
        // Screen adds the list as child 1 and the panel as child 2 after CLOSE. DISCARD comes next
        // on the inventory screen only, so it is child 3 there.
        GameObject craftPanel = Screen(0, "CRAFT", p => p.craft());
        // After building, OnOffForEnterMap runs; the tests expect this to switch the COOK menu
        // button on once a fire pit stands.
        GameObject buildPanel = Screen(1, "BUILD", p => { p.build(); EC.OnOffForEnterMap(); });
        GameObject cookPanel = Screen(2, "COOK", p => p.craft());
        GameObject inventoryPanel = Screen(3, "USE", p => p.itemEff());
        Button("DISCARD", screens[3], () => inventoryPanel.GetComponent<craftintSystem>().removeitem());
        // Items built at a fire pit or drying rack go to the cook list. Other items with
        // materials, except animals, go to the craft list. An entry's tmp is the item index, so an
        // entry's position differs from its item index.
        for (int i = 0; i < EC.myItem.Count; i++)
        {
            item.reqBuilding req = EC.myItem[i].ReqBuilding;
            if (req == item.reqBuilding.firePit || req == item.reqBuilding.dryMeatRack)
            {
                Entry(EC.SCROLLList[2], i, cookPanel);
            }
            else if (EC.myItem[i].material.Count > 0 && EC.myItem[i].ItemType != item.itemType.animal)
            {
                Entry(EC.SCROLLList[0], i, craftPanel);
            }
        }
        for (int i = 0; i < EC.myBuilding.Count; i++)
        {
            // Every building gets one entry in order, so entry index equals building index; the
            // HARVEST menu button relies on this when it uses GetChild(harvestEC.tmp).
            Entry(EC.SCROLLList[1], i, buildPanel);
        }
        // This template entry sits under Prefabs, so it is neither printed nor updated.
        EC.InventorySlot = Entry(prefabs, 0, null);

        harvestPanel = screens[4];
        eventCont harvestEC = harvestPanel.AddComponent<eventCont>();
        // The harvest panel acts on the first building with a process time.
        harvestEC.tmp = EC.myBuilding.FindIndex(b => b.prosessTime > 0);
        Add("Title", harvestPanel, "HARVEST");
        // Title is child 1 and the spacers fill children 2 to 6, so the HARVEST button lands at
        // child 7, where Program's "make" and the menu's HARVEST look for it.
        for (int i = 2; i < 7; i++)
        {
            Add("Space", harvestPanel);
        }
        Button("HARVEST", harvestPanel, () => harvestEC.harvest());

        // This order must match Program.menu, since Program picks a menu button by the word's
        // index there.
        EC.menuBtn = new[]
        {
            Button("SEARCH", menu, () => EC.Search()),
            Button("HUNT", menu, () => EC.Hunt()),
            Button("CRAFT", menu, () => { EC.singelOn(screens[0]); EC.updateCraftMenu(EC.SCROLLList[0]); }),
            Button("BUILD", menu, () => { EC.singelOn(screens[1]); EC.updateBuildMenu(EC.SCROLLList[1]); }),
            Button("COOK", menu, () => { EC.singelOn(screens[2]); EC.updateCookMenu(EC.SCROLLList[2]); }),
            Button("INVENTORY", menu, () => { EC.singelOn(screens[3]); EC.setNormalOpen(); EC.updateInventoryMenu(inventoryPanel); }),
            Button("SLEEP", menu, () => EC.sleep()),
            Button("FIRE WOOD", menu, () => EC.addFireWood()),
            Button("HARVEST", menu, () =>
            {
                // the stock is counted as picking the building's build entry counts it
                craftintSystem built = EC.SCROLLList[1].transform.GetChild(harvestEC.tmp).GetComponent<craftintSystem>();
                built.setTmpID();
                built.UpdataBuildData();
                EC.singelOn(harvestPanel);
                // Child 7 is the panel's HARVEST button, switched on for the harvest panel's use.
                EC.singelOn(harvestPanel.transform.GetChild(7).gameObject);
            }),
        };

        // The popup's children end up as Title, Result and Time, which txtDisplay.setString fills
        // by index, and then OK as child 3 for Program's "ok".
        popup = EC.newDisplayTxt = Add("newDisplayTxt", gameUI);
        popup.SetActive(false);
        popup.AddComponent<txtDisplay>();
        Add("Title", popup, "");
        Add("Result", popup, "");
        Add("Time", popup, "");
        Button("OK", popup, () => EC.singelOff(popup));

        textUI = Add("TextUI", log);
        // TextUI is active, so tag searches can find it; the LogLine template under Prefabs is
        // not.
        textUI.tag = "TextUI";
        GameObject line = Add("LogLine", prefabs, "");
        line.tag = "txt";
        // TextUI's own eventCont is handed the log line template as its InventorySlot.
        textUI.AddComponent<eventCont>().InventorySlot = line;
        Button("CLEAR", log, () => EC.cleanUpTextUI());

        tutorial = EC.tutorialMenu = Add("tutorialMenu", gameUI);
        tutorial.SetActive(false);
        string[] pages =
        {
            "Stay alive as long as you can. Health, energy, hydration and stamina fall as the hours pass.",
            "Search and hunt for what each place holds, then craft, cook and build with it.",
            "Travel with the map buttons, and sleep to get your stamina back. Press Escape to save.",
        };
        for (int i = 0; i < pages.Length; i++)
        {
            GameObject page = Add("Page" + i, tutorial, pages[i]);
            // Only page 0 starts active, and Program's "next" clicks the button of the page that
            // is active itself.
            page.SetActive(i == 0);
            eventCont pageEC = page.AddComponent<eventCont>();
            // On every page but the last, the button calls that page's own eventCont; the last
            // page's START closes the whole tutorial.
            Button(i < pages.Length - 1 ? "NEXT" : "START", page, i < pages.Length - 1 ? () => pageEC.tutorialMoveNext() : () => EC.singelOff(tutorial));
        }

        // Only a new game opens the tutorial; a loaded game does not.
        Button("NEW GAME", mainMenu, () => { EC.newGame(); EC.OnOffUI(); EC.updateMap(); EC.singelOn(tutorial); });
        Button("LOAD", mainMenu, () => { EC.loadGame(); EC.OnOffUI(); EC.updateMap(); });
        Button("QUIT", mainMenu, () => EC.QuitGame());
    }

    /// <summary>
    /// A null text adds no Text component. An empty text adds one that Program only prints once the
    /// game fills it.
    /// </summary>
    static GameObject Add(string name, GameObject parent, string text = null)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        if (text != null)
        {
            go.AddComponent<Text>().text = text;
        }
        return go;
    }

    static GameObject Bar(string name, GameObject parent)
    {
        GameObject bar = Add(name, parent);
        bar.AddComponent<Slider>();
        return bar;
    }

    GameObject Button(string label, GameObject parent, Action click)
    {
        // The label serves as both the object name and its text, which is why Click reports "CRAFT
        // is hidden" for the CRAFT button.
        GameObject button = Add(label, parent, label);
        clicks[button] = click;
        return button;
    }

    void Move(GameObject button, Action change)
    {
        // After each move, the map is redrawn and OnOffForEnterMap runs.
        clicks[button] = () => { change(); controller.updateMap(); controller.OnOffForEnterMap(); };
    }

    // the list and the detail panel of screen i; the panel's children 0 to 7 are the ones that
    // craftintSystem fills, 4 its action button and 6 the mark that something was produced
    GameObject Screen(int i, string action, Action<craftintSystem> act)
    {
        controller.SCROLLList[i] = Add("List", screens[i]);
        GameObject panel = Add("Panel", screens[i]);
        craftintSystem system = panel.AddComponent<craftintSystem>();
        foreach (string name in new[] { "Title", "Materials", "Counts", "Message" })
        {
            Add(name, panel, "");
        }
        // The action button is added fifth, so it becomes the panel's child 4 where Program's
        // "make" looks.
        Button(action, panel, () => act(system));
        Add("Description", panel, "");
        Add("Produced", panel, "PRODUCED!").SetActive(false);
        Add("Have", panel, "");
        return panel;
    }

    static GameObject Entry(GameObject list, int tmp, GameObject panel)
    {
        GameObject entry = Add("Entry", list);
        craftintSystem system = entry.AddComponent<craftintSystem>();
        // tmp is the index into myItem or myBuilding, and craftPannel is the detail panel the
        // entry fills. Name is its child 0.
        system.tmp = tmp;
        system.craftPannel = panel;
        entry.AddComponent<Outline>();
        Add("Name", entry, "");
        return entry;
    }
}
