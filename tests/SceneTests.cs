/*
 * Plays the game through Program.Play on a Scene built per test and checks the controller's
 * fields, the item counts and the printed screen. Many checks use item or building indices and
 * values from gameData.json. CountTime is called directly to skip hours without playing commands.
 * Tests must not run in parallel, since every Scene empties the same static scene roots.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// each test plays the game through the scene and the program's clicks, on a fresh scene
public class SceneTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own Scene and controller.
    /// </summary>
    readonly Scene scene = new Scene();
    eventCont EC => scene.controller;

    /// <summary>
    /// Each command runs one click and one frame; only the last screen is returned.
    /// </summary>
    string Play(params string[] commands)
    {
        string screen = "";
        foreach (string command in commands)
        {
            screen = Program.Play(scene, command);
        }
        return screen;
    }

    int Have(string name) => EC.myItem.Find(i => i.name == name).Quatity;

    GameObject List(int i) => EC.SCROLLList[i];

    [Fact]
    public void NewGameResetsTheStatsAndHandsOutTheStartingItems()
    {
        EC.health = 3;
        EC.day = 4;
        Play("new");
        Assert.Equal((100f, 0), (EC.health, EC.day));
        // These are item indices in gameData.json with their expected starting counts.
        Assert.Equal(new[] { 2, 2, 3, 1, 3 }, new[] { 8, 19, 20, 21, 46 }.Select(i => EC.myItem[i].Quatity));
        // The menu buttons shown should be the ones the starting cell's map type turns on
        // (myMap[10].y[10]).
        Assert.Equal(EC.Mtype[EC.myMap[10].y[10]].WatIsOn, EC.menuBtn.Select(b => b.activeSelf));
        Assert.True(scene.gameUI.activeSelf && !scene.mainMenu.activeSelf);
        Assert.Equal(6.4f, EC.weight, 3);
    }

    [Fact]
    public void TheTutorialPagesMoveOnAndTheLastClosesIt()
    {
        Assert.Contains("Search and hunt", Play("new", "next"));
        // The first "next" here reaches the last page, and the second clicks its START, which
        // closes the tutorial.
        Play("next", "next");
        Assert.False(scene.tutorial.activeSelf);
    }

    [Fact]
    public void AFrameShowsTheBarsAndTheClockAndRollsTheDayOver()
    {
        Play("new");
        // One move spends 2 hours, as the travel test shows, so 23 + 2 = 25 hours gives day 1 at
        // 1:00. The Replace drops "\r" so the check works with Windows line endings.
        EC.CountTime(23);
        Assert.Contains("EnergyBar 0", Play("go 5"));
        Assert.Contains("DAY\n1\n1:00\n", Play("clear").Replace("\r", ""));
        Assert.Equal(1, EC.day);
    }

    [Fact]
    public void TravelSpendsTheHoursAndStopsAtTheBorder()
    {
        string screen = Play("new", "go 5");
        // The tag text and its spelling must match exactly what the game writes.
        Assert.Contains("you have arrical </color><color=#B6FF5EFF>FOREST</color>", screen);
        Assert.Contains("2:00", screen);
        Assert.Equal((10, 11, 85f, 92f, 90f), (EC.myX, EC.myY, EC.energy, EC.hydration, EC.stamina));
        // At x 19 one more step reaches 20. There the buttons 6 to 8 hide, and a further "go 7"
        // leaves x at 20.
        EC.myX = 19;
        Play("go 7");
        Assert.Equal(new[] { false, false, false }, EC.mapBtn.Skip(6).Select(b => b.activeSelf));
        Assert.Contains("mapBtn7 is hidden", Play("go 7"));
        Assert.Equal(20, EC.myX);
    }

    [Fact]
    public void SearchAndHuntShowWhatWasFoundAndAddIt()
    {
        // InitState replaces the stub's generator, so the seed makes the rolls repeat and the
        // finds stay the same.
        UnityEngine.Random.InitState(3);
        Play("new");
        AssertFound("search", "You found ");
        AssertFound("hunt", "you catch ");
    }

    /// <summary>
    /// Every item whose count changed must appear as "name xN" in the popup's Result text (child
    /// 1). The comma-separated parts must match the number of items that rose. The weight must grow
    /// by each added item's weight times its count.
    /// </summary>
    void AssertFound(string command, string lead)
    {
        int[] before = EC.myItem.Select(i => i.Quatity).ToArray();
        float weight = EC.weight;
        Play(command);
        string found = scene.popup.transform.GetChild(1).GetComponent<Text>().text;
        Assert.StartsWith(lead, found);
        for (int i = 0; i < before.Length; i++)
        {
            if (EC.myItem[i].Quatity != before[i])
            {
                Assert.Contains(EC.myItem[i].name + " x" + (EC.myItem[i].Quatity - before[i]), found);
            }
        }
        Assert.Equal(found.Split(',').Length, EC.myItem.Where((it, i) => it.Quatity > before[i]).Count());
        Assert.Equal(weight + EC.myItem.Select((it, i) => it.weight * (it.Quatity - before[i])).Sum(), EC.weight, 3);
        Play("ok");
    }

    [Fact]
    public void CraftTakesTheMaterialsAndHidesTheButtonWhenShort()
    {
        Play("new", "craft", "make");
        Assert.Equal((2, 1, 2), (Have("stone knife"), Have("flint"), Have("branch")));
        // The first "make" used up what the second recipe needs, so picking it shows the shortage
        // and its button hides.
        Assert.Contains("Not Enought Material!", Play("pick 1"));
        Assert.Contains("CRAFT is hidden", Play("make"));
        Assert.Equal(0, Have("rope"));
    }

    [Fact]
    public void CookingNeedsAFirePitOnTheCell()
    {
        Play("new");
        EC.updateCookMenu(List(2));
        Assert.DoesNotContain(Children(List(2)), e => e.activeSelf);
        EC.myItem[5].Quatity = 1;
        EC.myItem[0].Quatity = 1;
        Play("build", "make", "close", "cook");
        // After one fire pit is built, the first five cook entries show and the sixth stays
        // hidden.
        Assert.Equal(new[] { true, true, true, true, true, false }, Children(List(2)).Select(e => e.activeSelf));
        Play("make");
        Assert.Equal((1, 0), (Have("cooked meat"), Have("raw meat")));
    }

    [Fact]
    public void ADryingRackAloneCooksOnlyDryingMeat()
    {
        Play("new");
        (EC.myItem[20].Quatity, EC.myItem[22].Quatity, EC.myItem[5].Quatity, EC.myItem[0].Quatity) = (3, 1, 3, 5);
        Play("build", "pick 6", "make", "close", "cook", "make");
        Assert.Equal((1, 0), (Have("drying meat"), Have("cooked meat")));
    }

    [Fact]
    public void TheBuildListFollowsTheMapTypeAndAFirePitTurnsCookOn()
    {
        Play("new", "go 5", "go 5", "go 5", "build");
        // The cell reached by three moves hides build entries 1, 5, 8 and 13 of the fourteen.
        Assert.Equal(new[] { 1, 5, 8, 13 }, Enumerable.Range(0, 14).Where(i => !List(1).transform.GetChild(i).gameObject.activeSelf));
        Assert.Contains("COOK is hidden", Play("close", "cook"));
        Play("build", "make");
        Assert.True(EC.menuBtn[4].activeSelf);
        Assert.Equal((1, 1), (Have("branch"), Have("flint")));
    }

    // the rain collector, building 2: up to 2 of them, one dirty water every 4 hours, at most 3 in stock
    building BuildRainCollector(params string[] more)
    {
        // Build entry 2 is the rain collector; the extra commands run after it is built.
        Play(new[] { "new", "build", "pick 2", "make" }.Concat(more).ToArray());
        return EC.myMap[10].mapy[10].BuildingOnMap.Single();
    }

    [Fact]
    public void ABuildingIsBuiltUpToItsMaximumCount()
    {
        building built = BuildRainCollector();
        Assert.True(EC.menuBtn[8].activeSelf);
        Assert.DoesNotContain("Maximun", Play("pick 2"));
        Assert.Contains("You Have Built The Maximun Count Of This Building.", Play("make"));
        Assert.Contains("BUILD is hidden", Play("make"));
        Assert.Equal((2, 1, 4, 2), (built.Quatity, built.Contain.Count, built.Contain[0].craftMaterial, built.doneAtWatTime.Length));
    }

    [Fact]
    public void ABuildingYieldsOneUnitACycleUpToItsMaximum()
    {
        Material stock = BuildRainCollector().Contain[0];
        // The hours add up to 3, 4, 8 and 16. One unit every 4 hours gives 0, 1, 2 and then 4,
        // capped at 3. "pick 2" refreshes the stock count, and the stock is not yet in the items.
        int[] counts = new[] { 3, 1, 4, 8 }.Select(hours => { EC.CountTime(hours); Play("pick 2"); return stock.craftMCount; }).ToArray();
        Assert.Equal(new[] { 0, 1, 2, 3 }, counts);
        Assert.Equal(0, Have("dirty water"));
    }

    [Fact]
    public void ABuildingWithTwoOutputsYieldsNothingBeforeACycleEnds()
    {
        // the forest's rabbit and deer
        EC.myBuilding[2].Contain.Add(new Material { craftMaterial = 34 });
        EC.myBuilding[2].Contain[0].craftMaterial = 33;
        List<Material> stock = BuildRainCollector("pick 2").Contain;
        Assert.Equal(0, stock.Sum(m => m.craftMCount));
        // The first 4-hour cycle yields one unit in total across both outputs.
        EC.CountTime(4);
        Play("pick 2");
        Assert.Equal(1, stock.Sum(m => m.craftMCount));
    }

    [Fact]
    public void HarvestMovesTheStockIntoTheItemsOnce()
    {
        Material stock = BuildRainCollector().Contain[0];
        EC.CountTime(8);
        // After 8 hours, two units sit in stock; "harvest" then "make" moves both into the items
        // and empties the stock, so a second harvest adds nothing.
        Play("close", "harvest", "make");
        Assert.Equal((2, 0), (Have("dirty water"), stock.craftMCount));
        Play("harvest", "make");
        Assert.Equal(2, Have("dirty water"));
    }

    [Fact]
    public void InventoryUsesAndDiscardsWhatIsHeld()
    {
        Play("new", "inventory");
        EC.energy = 50;
        Play("make");
        // The start weight is 6.4, so using one berry gives 6.2 and discarding the last gives 6.0:
        // 0.2 each.
        Assert.Equal((55f, 1), (EC.energy, Have("berries")));
        Assert.Equal(6.2f, EC.weight, 3);
        Play("drop");
        Assert.Equal(0, Have("berries"));
        Assert.Equal(6f, EC.weight, 3);
        Assert.Equal(4, List(3).transform.childCount);
        craftintSystem panel = scene.screens[3].transform.GetChild(2).GetComponent<craftintSystem>();
        // Item 5, raw meat, is held zero times, so using it must change nothing.
        panel.tmp = 5;
        panel.itemEff();
        Assert.Equal((55f, 0), (EC.energy, Have("raw meat")));
    }

    [Fact]
    public void TheInventoryPanelShowsTheEntryItActsOn()
    {
        craftintSystem panel = scene.screens[3].transform.GetChild(2).GetComponent<craftintSystem>();
        Play("new", "inventory", "pick 4", "drop");
        Assert.Equal("BOTTLED WATER", panel.transform.GetChild(0).GetComponent<Text>().text);
        Play("make");
        Assert.Equal((1, 2), (Have("bottled water"), Have("berries")));
        Play("close");
        // With flint at zero, reopening the inventory must select an entry that is still held.
        EC.myItem[8].Quatity = 0;
        Play("inventory");
        Assert.Equal(("FLINT", "flint"), (panel.transform.GetChild(0).GetComponent<Text>().text, EC.myItem[panel.tmp].name));
        // a gun picked after a drink shows its attack and has no use button
        EC.myItem[32].Quatity = 1;
        Play("close", "inventory", "pick 3", "pick 4");
        Assert.Contains("Attack +30", panel.transform.GetChild(5).GetComponent<Text>().text);
        Assert.Contains("USE is hidden", Play("make"));
        Assert.Equal(1, Have("hunting rifle"));
    }

    [Fact]
    public void SleepRestoresStaminaAndHealthAndSpendsTheHours()
    {
        Play("new");
        EC.health = 50;
        EC.stamina = 40;
        // From 0:00, stamina 40 needs 6 hours and 0 needs 10 more, to 16:00. Health rising 30 and
        // then 45 fits 5 an hour, as stamina fits 10.
        Assert.Contains("6:00", Play("sleep"));
        Assert.Equal((100f, 80f), (EC.stamina, EC.health));
        EC.health = 50;
        EC.stamina = 0;
        Assert.Contains("16:00", Play("sleep"));
        Assert.Equal((100f, 95f), (EC.stamina, EC.health));
    }

    [Fact]
    public void HuntingCanCatchTheLastAnimalOfTheMapType()
    {
        UnityEngine.Random.InitState(8);
        Play("new", "hunt");
        Assert.True(Have("wild boar") > 0);
    }

    [Fact]
    public void AStackThatSpoilsCompletelyEndsAtZero()
    {
        Play("new");
        EC.myItem[5].Quatity = 1;
        EC.CountTime(60);
        // The one raw meat turns into rotten meat after 60 hours, and spoilTime goes back to 24.
        Assert.Equal((0, 1, 24), (Have("raw meat"), Have("rotten meat"), EC.myItem[5].spoilTime));
    }

    [Fact]
    public void FireWoodIsAddedOnlyWhileTheFireNeedsIt()
    {
        Play("new", "go 5", "fire");
        // The fire on cell (10, 11) starts at -2 after one add and reaches 2 after two more, 2 per
        // add.
        Assert.Equal(-2, EC.myMap[10].mapy[11].burningTime);
        Play("fire", "fire");
        Assert.Equal(2, EC.myMap[10].mapy[11].burningTime);
    }

    [Fact]
    public void SaveThenLoadBringsTheGameBack()
    {
        // The save goes into a fresh temporary folder, so other save files are not touched.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Play("new", "go 5", "craft", "make", "save");
        // A new Scene empties the static roots, so the load runs on fresh objects only.
        Scene loaded = new Scene();
        string screen = Program.Play(loaded, "load");
        Assert.Contains("2:00", screen);
        Assert.Equal((11, 85f, 2), (loaded.controller.myY, loaded.controller.energy, loaded.controller.myItem[21].Quatity));
    }

    [Fact]
    public void GameOverShowsTheDaysSurvived()
    {
        Play("new");
        EC.day = 3;
        EC.health = 1;
        EC.energy = 0;
        // The move drops the last health point, so the frame shows game over with day 3 in its
        // text.
        Play("go 5");
        Assert.True(scene.gameOver.activeSelf && scene.mainMenu.activeSelf && !scene.gameUI.activeSelf);
        Assert.Equal("When The End Of The World, You Servival For 3 Day.", scene.gameOver.transform.GetChild(2).GetComponent<Text>().text);
    }

    [Fact]
    public void TheMessageLogKeepsSixteenLinesUntilCleared()
    {
        Play("new");
        for (int i = 0; i < 20; i++)
        {
            Play("sleep");
        }
        // The log is limited to 16 lines: twenty sleeps leave 16 lines, and "clear" removes them
        // all.
        Assert.Equal(16, scene.textUI.transform.childCount);
        Play("clear");
        Assert.Equal(0, scene.textUI.transform.childCount);
    }

    [Fact]
    public void QuitEndsTheLoop()
    {
        // Main reads and writes the real Console, so both are redirected and Out is restored
        // afterwards. quitRequested is static, so it is reset or it would end later runs of Main.
        TextWriter output = System.Console.Out;
        StringWriter written = new StringWriter();
        System.Console.SetIn(new StringReader("quit\nnew\n"));
        System.Console.SetOut(written);
        Program.Main();
        System.Console.SetOut(output);
        Application.quitRequested = false;
        Assert.Contains("> quit", written.ToString());
        Assert.DoesNotContain("> new", written.ToString());
    }

    static GameObject[] Children(GameObject parent) => Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject).ToArray();
}
