// The host's part, which Unity plays in the game: one typed command a line is one click, then one
// frame runs and the screen is printed.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Play maps each typed word to one button in the scene, clicks it, then calls Update once on every
/// enabled eventCont in an active object. Screen then prints every active Text and Slider, so what
/// the game shows is all the host returns.
/// </summary>
public static class Program
{
    /// <summary>
    /// These are the command words for the menu buttons, in the order of controller.menuBtn; Play's
    /// default case clicks the button at a word's index, so "cook" at 4 clicks menuBtn[4]. A new
    /// word needs a button at the same index in Scene.
    /// </summary>
    static readonly string[] menu = { "search", "hunt", "craft", "build", "cook", "inventory", "sleep", "fire", "harvest" };
    /// <summary>
    /// Update is non-public, so it is found once by reflection; Invoke wraps any exception Update
    /// throws in TargetInvocationException, which Play unwraps.
    /// </summary>
    static readonly MethodInfo update = typeof(eventCont).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);

    public static void Main()
    {
        Scene scene = new Scene();
        Console.Write(Screen(scene));
        string line;
        // The loop ends when a click has set Application.quitRequested or input runs out; the flag
        // is checked before each read, so lines after "quit" are neither read nor echoed.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(Play(scene, line));
        }
    }

    // makes the click of one command, runs one frame and returns the screen
    public static string Play(Scene scene, string command)
    {
        StringBuilder said = new StringBuilder();
        try
        {
            // A blank line gives no words, so words[0] throws IndexOutOfRangeException, and the
            // catch below reports it. A bad number after "go" or "pick" ends up in the same catch.
            // The frame still runs in both cases.
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // This is the open screen, if any: the first of craft, build, cook, inventory and
            // harvest that is active with its parents. With none open, pick, make and close get a
            // null button.
            GameObject open = Array.Find(scene.screens, s => s.activeInHierarchy);
            GameObject button = null;
            int menuIndex = Array.IndexOf(menu, words[0]);
            switch (words[0])
            {
                case "new": button = scene.mainMenu.transform.GetChild(0).gameObject; break;
                case "load": button = scene.mainMenu.transform.GetChild(1).gameObject; break;
                case "quit": button = scene.mainMenu.transform.GetChild(2).gameObject; break;
                // "save" clicks nothing: it holds Escape for this frame's Update calls, and the
                // key is reset before Play returns.
                case "save": Input.keyDown = KeyCode.Escape; break;
                // Scene gives moves only to map buttons 1, 3, 5 and 7; any other index reaches a
                // button with no handler, and Click does nothing.
                case "go": button = scene.controller.mapBtn[int.Parse(words[1])]; break;
                case "pick": button = open?.transform.GetChild(1).GetChild(int.Parse(words[1])).gameObject; break;
                // On the harvest panel the action is child 7, its HARVEST button. On the other
                // screens it is child 4 of the detail panel at child 2.
                case "make": button = open == null ? null : open == scene.harvestPanel ? open.transform.GetChild(7).gameObject : open.transform.GetChild(2).GetChild(4).gameObject; break;
                // This always aims at the inventory screen's DISCARD button, so Click reports it
                // hidden unless the inventory screen is open.
                case "drop": button = scene.screens[3].transform.GetChild(3).gameObject; break;
                case "close": button = open?.transform.GetChild(0).gameObject; break;
                case "ok": button = scene.popup.transform.GetChild(3).gameObject; break;
                // With no page active itself, Array.Find gives null and the dereference throws,
                // which the catch reports.
                case "next": button = Array.Find(Children(scene.tutorial), p => p.activeSelf).transform.GetChild(0).gameObject; break;
                // The parent of textUI is Log, whose child 1 is the CLEAR button.
                case "clear": button = scene.textUI.transform.parent.GetChild(1).gameObject; break;
                default: button = menuIndex < 0 ? null : scene.controller.menuBtn[menuIndex]; break;
            }
            if (button != null)
            {
                Click(scene, button, said);
            }
            else if (words[0] != "save")
            {
                said.AppendLine("nothing to click for: " + command);
            }
        }
        catch (Exception e)
        {
            said.AppendLine(e.GetType().Name + ": " + e.Message);
        }
        // Scripts makes its list before any Update runs, so objects that a frame activates get
        // their first Update in the next frame. Each call has its own try, so one failing Update
        // does not stop the rest.
        foreach (eventCont script in Scripts(scene.roots))
        {
            try
            {
                update.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                said.AppendLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
        Input.keyDown = KeyCode.None;
        // Messages from the click and the frame come first, then the screen.
        return said + Screen(scene);
    }

    // a click reaches only a button that is active with its parents; a list entry's click selects it
    static void Click(Scene scene, GameObject button, StringBuilder said)
    {
        // activeInHierarchy also checks every parent, so a button on a closed screen is reported
        // here by name, for example "CRAFT is hidden".
        if (!button.activeInHierarchy)
        {
            said.AppendLine(button.name + " is hidden");
        }
        else if (scene.clicks.TryGetValue(button, out Action click))
        {
            click();
        }
        else if (button.GetComponent<craftintSystem>() is craftintSystem entry)
        {
            // setTmpID selects the entry, then its list decides the refresh. SCROLLList[1] is the
            // build list and SCROLLList[3] the inventory list; the craft and cook lists both use
            // UpdateCraftData.
            entry.setTmpID();
            GameObject list = button.transform.parent.gameObject;
            if (list == scene.controller.SCROLLList[1]) entry.UpdataBuildData();
            else if (list == scene.controller.SCROLLList[3]) entry.UpdateInventoryData();
            else entry.UpdateCraftData();
        }
    }

    static GameObject[] Children(GameObject parent)
    {
        GameObject[] children = new GameObject[parent.transform.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = parent.transform.GetChild(i).gameObject;
        }
        return children;
    }

    // the active objects in tree order
    static IEnumerable<GameObject> Active(IEnumerable<GameObject> objects)
    {
        // This is a depth-first walk, parent before children. An inactive object hides its whole
        // subtree, so from parentless roots it yields exactly the objects whose activeInHierarchy
        // is true.
        foreach (GameObject go in objects)
        {
            if (!go.activeSelf)
            {
                continue;
            }
            yield return go;
            foreach (GameObject child in Active(Children(go)))
            {
                yield return child;
            }
        }
    }

    static IEnumerable<eventCont> Scripts(List<GameObject> roots)
    {
        // The Prefabs object is not in scene.roots, so its template objects never get an Update
        // here.
        List<eventCont> scripts = new List<eventCont>();
        foreach (GameObject go in Active(roots))
        {
            if (go.GetComponent<eventCont>() is eventCont script && script.enabled)
            {
                scripts.Add(script);
            }
        }
        return scripts;
    }

    // the text of each active Text and the value of each active Slider, one line each
    public static string Screen(Scene scene)
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject go in Active(scene.roots))
        {
            // Empty texts are skipped. Line breaks become " | " so each Text stays on one output
            // line, which lets tests search for "DAY\n1\n1:00\n".
            if (go.GetComponent<Text>() is Text text && text.text != "")
            {
                screen.AppendLine(text.text.Trim().Replace("\n", " | "));
            }
            if (go.GetComponent<Slider>() is Slider slider)
            {
                // A slider prints its object name and value, for example "EnergyBar 0".
                screen.AppendLine(go.name + " " + slider.value);
            }
        }
        return screen.ToString();
    }
}
