using UnityEngine;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[System.Serializable]
public class DataBase{
	public int baseTemp;						//initial temperture
	public int temp;							//counting tempertute
	public int tempSUM;							//recording temperture changing rate
	public float health;						//recording player health
	public float energy;						//recording player energy
	public float hydration;						//recording player hydration
	public float stamina;						//recording player stamina
	public int day;								//recording play day
	public int theTime;							//recording play hour
	public int PrivateTime;						//for spoil anf lifttime refrech use.
	public float weight;						//recording player total weigt
	public int weightLimit;						//recording player carry weitht limit
	public int myX;								//playe X point on world coordinate
	public int myY;								//playe Y point on world coordinate
	public List<mapX> myMap = new List<mapX>();	//playe will enter map
	public List<item> myItem = new List<item>();//all the items
}

[System.Serializable]
public class item{
	public string name;		                //item name
	public int itemPower;	                //if item is a tool or weapon, it will has a item power to do damage to object or monster
	public int itemSpeed;	                //item mining or attact speed it is about count down on one turn will have how many item power
	public float weight;	                //item weight for player to count total weight
	public int Quatity;		                //item quantity
	public int spoilTime;	                //spoiltime
	public int DefSpoilTime;                //default spoil time
	public int liftTime;	                //another key that decide does item exits or not
	public int DefLiftTime;                 //default lift time
	public int craftNum;	                //the quantity that one time cost material to craft, for some item it will craft not only one number
	public itemType ItemType;               //item type
    public reqBuilding ReqBuilding;         //item craft require some building, some item does not need to be crafted
	public string tooltips;	                //some information about item
	public int bullet;		                //ammo for gun
	public List<Material> material = new List<Material>();//material that craft the item
	public enum itemType{
		rescour,        //rescoure
		tools,			//tools
		weapons,		//wepon (mainly for melee)
		gun,			//guns
		food,			//something can eat to recover energy
		drink,			//something can drink to recover hydration
		foodNDrink,		//soup or something like it
		potion,			//medicine
		poison,			//poison
		eq,				//constant wearing item
		animal          //live animal
	}

    public enum reqBuilding
    {
        none,
        firePit,        //fire pit
        dryMeatRack,    //drying rack
        workBanch,      //work banch
        weaponRack      //weapon rack
    }
}

//only lets the save file types of the game itself be read back
sealed class SaveFileBinder : SerializationBinder
{
    /// <summary>
    /// Only types that resolve and pass IsAllowed are bound. Anything else stops deserialization
    /// with an exception instead of creating that type.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type != null && IsAllowed(type))
        {
            return type;
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }

    /// <summary>
    /// This allows primitives, strings, arrays and List&lt;&gt; of allowed types, and any type from
    /// this game's own assembly, checking element types recursively.
    /// </summary>
    private static bool IsAllowed(Type type)
    {
        if (type.IsArray)
        {
            return IsAllowed(type.GetElementType());
        }
        if (type.IsPrimitive || type == typeof(string))
        {
            return true;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return IsAllowed(type.GetGenericArguments()[0]);
        }
        return type.Assembly == typeof(DataBase).Assembly;
    }
}

public class eventCont : MonoBehaviour {
	public GameObject HealthBar,EnergyBar,HydrationBar,StaminaBar;			        // player variable display
	public GameObject HealthTxt,EnergyTxt,HydrationTxt,StaminaTxt,DayTxt,TimeTxt;	// player variable display
	public GameObject MainMenu,GameOverMenu;		    //UI
    public GameObject newDisplayTxt;                    //the UI that will display like search or hunting the quntity of item that we have
    public GameObject tutorialMenu;		                //UI
    public GameObject[] menuBtn;		                //UI
	public GameObject[] mapBtn;			                //UI
	public GameObject[] SCROLLList;		                //UI
    public GameObject InventorySlot;                    //UI prefab for create new storage button int the inventory
	public GameObject[] OnUI;			                //UI
	public GameObject[] offUI;			                //UI
	public bool isEventCrontro;
	public int tmp;						                //public value use to recording eventportal ID whitch eventportal OnClick
	private string tmpString;			                //local string
	public bool isNormalOpen;
	private Vector3[] scrollLocalPosition = new Vector3[4];
	public List<mapX> myMap = new List<mapX>();		        //initial world map
	public List<mapType> Mtype = new List<mapType>();	    //map type Initial data
	private int baseTemp = 20;						        //basic temperation information
	private int temp = 20;							        //basic temperation information
	private int tempSUM = 1;						        //basic temperation information
	public float health = 100;						        //basic health
	public float energy = 100;						        //basic energy
	public float hydration = 100;					        //basic hydration
	public float stamina = 100;						        //basic stamina
	public int day;									        //basic day
	private int theTime;							        //basic time(hour)
	public int PrivateTime;							        //for spoil anf lifttime refrech use.
	public float weight;							        //basic weight
	public int weightLimit = 20;					        //default wieght limit
	public int myX = 10;							        //initial map X
	public int myY = 10;							        //initial map Y
	public List<item> myItem = new List<item>();	        //initial items data
	public List<building> myBuilding = new List<building> ();
    public int[] canBuildList;
    public EVENT eventList;

    void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
		if (isEventCrontro) 
		{
			if (Input.GetKeyDown (KeyCode.Escape)) 
			{
				saveGame();
			}
			HealthBar.GetComponent<Slider> ().value = health;			//update for showing the player indicators int the display
			EnergyBar.GetComponent<Slider> ().value = energy;
			HydrationBar.GetComponent<Slider> ().value = hydration;
			StaminaBar.GetComponent<Slider> ().value = stamina;
			DayTxt.GetComponent<Text> ().text = string.Empty + day + string.Empty;
			TimeTxt.GetComponent<Text> ().text = string.Empty + theTime + ":00";
			//calculate temperture by the hour of the day
			if (theTime > 2 && theTime <= 14) 
			{
				temp = baseTemp + ((theTime - 8) * tempSUM);
			} else if (theTime > 14) {
				temp = baseTemp + ((22 - theTime) * tempSUM);
			} else {
				temp = baseTemp + ((8 - theTime + 14 - 24) * tempSUM);
			}
			// Day rollover at 24 or more, as in sleep.
			if (theTime >= 24) 
			{
				theTime -= 24;
				day++;
			}
		}
	}

    //clean up all the exits UI in the UI scroll
	public void cleanUpTextUI()
	{
		GameObject[] txtArr = GameObject.FindGameObjectsWithTag ("txt");
		foreach (GameObject x in txtArr) 
		{
			Object.Destroy (x);
		}
	}

    //initial the game value and hide some exits UI for the begginning of the game
	public void newGame()
	{
		//reset all the value
		baseTemp = 20;temp = 20;tempSUM = 1;
		health = 100; energy = 100; hydration = 100; stamina = 100; day = 0;
		theTime = 0;PrivateTime = 0;weight = 0;weightLimit = 20;myX = 10;myY = 10;
        //save the UI position of scroll for change the scroll without destroy all the element from UI
		for (int i = 0; i < SCROLLList.Length; i++) 
		{
			scrollLocalPosition [i] = SCROLLList [i].GetComponent<RectTransform> ().localPosition;
		}

        //for initial the map default value at the begginning of the game
        //some of the thing can be build or do not build, and some building or thing may not exits
		for (int i = 0; i < myMap.Count; i++) 
		{
			for (int n = 0; n < myMap [i].mapy.Count; n++) 
			{
                // Each cell has 9 menu buttons, and their default on/off state comes from its map
                // type's WatIsOn.
                for (int o = 0; o < 9; o++)
                {
                    myMap [i].mapy[n].isBtnOn[o] = Mtype [myMap[i].y[n]].WatIsOn [o];
                }
                myMap[i].mapy[n].BuildingOnMap = new List<building> ();
			}
		}

        //for chnage item's data at the begginning of the game
		for (int n = 0; n < myItem.Count; n++)					
		{
			myItem [n].Quatity = 0;
            // Saved or edited spoil times above 998 are brought back to the default, while values
            // from 900 to 998 are left untouched and still never count down in CountTime.
            if (myItem[n].spoilTime > 998)
            {
                myItem[n].spoilTime = myItem[n].DefSpoilTime;
            }
            if (myItem[n].liftTime < 0)
            {
                myItem[n].liftTime = myItem[n].DefLiftTime;
            }
		}

		//initial map and chnage all the map at the begginning of the game
		for (int i = 0; i < 21; i++) 
		{
			for (int j = 0; j < 21; j++) 
			{
				myMap [i].mapy[j].isBtnOn = new bool[9];
				for(int n=0;n<9;n++)
				{
					myMap [i].mapy[j].isBtnOn[n] = Mtype [myMap [i].y[j]].WatIsOn[n];
				}
			}
		}
        //initial some item for testing, default should all be 0
		myItem[8].Quatity = 2;
        myItem[19].Quatity = 2;
        myItem[20].Quatity = 3;
		myItem [21].Quatity = 1;
		myItem [46].Quatity = 3;
        //the weight of the items held at the begginning of the game
        for (int n = 0; n < myItem.Count; n++)
        {
            weight += myItem [n].weight * myItem [n].Quatity;
        }
		OnOffForEnterMap ();
	}

    //exits the game
	public void QuitGame()
	{
		Application.Quit ();
	}

    //this will on the game UI and off the initial the menu UI
	public void OnOffUI()
	{
		foreach (GameObject o in OnUI) 
		{
			o.SetActive (true);
		}
		foreach (GameObject o in offUI) 
		{
			o.SetActive (false);
		}
	}

    //for turn on something
	public void singelOn(GameObject target)
	{
		target.SetActive (true);
	}

    //for turn down or hide something
	public void singelOff(GameObject target)
	{
		target.SetActive (false);
	}

    //for tutorial UI, to chage UI for next UI change
	public void tutorialMoveNext()
	{
		for (int i = 0; i < transform.parent.childCount; i++) 
		{
			if (transform.parent.GetChild (i).gameObject == gameObject) 
			{
				// This expects a next sibling to exist. On the last child GetChild(i + 1) throws
				// before this object is hidden.
				transform.parent.GetChild (i + 1).gameObject.SetActive (true);
				break;
			}
		}
		gameObject.SetActive (false);
	}

    //for ge energy decrease at very beginning
	public void ConsumEnergy(float value)
	{
		energy -= value;
		if (energy <= 0) 
		{
			energy = 0;
		}
	}

    //for get hydration decrease at very beginning
	public void ConsumHydration(float value)
	{
		hydration -= value;
		if (hydration <= 0) 
		{
			hydration = 0;
		}
	}

    //for get stamina decrease at very beginning
	public void ConsumStamina(float value)
	{
		stamina -= value;
		if (stamina <= 0) 
		{
			stamina = 0;
		}
	}

    //for get health decrease at very beginning
	public void ConsumHealth(float value)
	{
		health -= value;
		if (health <= 0) 
		{
			GameOverMenu.gameObject.SetActive (true);
			GameOverMenu.GetComponent<eventCont> ().OnOffUI ();
			// The day is read from the object tagged eventController, because this call may run on
			// a different eventCont.
			GameOverMenu.transform.GetChild (2).GetComponent<Text> ().text = "When The End Of The World, You Servival For " + GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont>().day + " Day.";
		}
	}

    //for gain the health information
	public void RegHealth(int value)
	{
        StartCoroutine(displayTextEvent("<color=#B4B4B4FF>You Has Been Recover </color><color=#B6FF5EFF>" + value + "</color><color=#B4B4B4FF> Health.</color>"));
		health += value;
		if (health > 100) 
		{
			health = 100;
		}
	}

    //for gain the energy information
	public void RegEnergy(int value)
	{
        StartCoroutine(displayTextEvent("<color=#B4B4B4FF>You Has Been Recover </color><color=#B6FF5EFF>" + value + "</color><color=#B4B4B4FF> Energy.</color>"));
        energy += value;
		if (energy > 100) 
		{
			energy = 100;
		}
	}

    //for gain the hydration information
	public void RegHydration(int value)
	{
        StartCoroutine(displayTextEvent("<color=#B4B4B4FF>You Has Been Recover </color><color=#B6FF5EFF>" + value + "</color><color=#B4B4B4FF> Hydration.</color>"));
        hydration += value;
		if (hydration > 100) 
		{
			hydration = 100;
		}
	}

    //for gain the stamina information
	public void RegStamina(int value)
	{
        StartCoroutine(displayTextEvent("<color=#B4B4B4FF>You Has Been Recover </color><color=#B6FF5EFF>" + value + "</color><color=#B4B4B4FF> Stamina.</color>"));
        stamina += value;
		if (stamina > 100) 
		{
			stamina = 100;
		}
	}


    //sleep function
    public void sleep()
    {
		//count time for sleep, and sleep hour will be decide by player stamina information
		int SleepTime = Mathf.RoundToInt ((100 - stamina) / 10);
		// Health only comes back while energy and hydration are above zero, and one hour less is
		// credited when the player went to sleep with no stamina left. Stamina is restored after
		// this check, so the check sees the stamina from before the sleep.
		if (health < 100 && energy > 0 && hydration > 0) {
			if (stamina > 0) {
				RegHealth (SleepTime * 5);
			} else {
				RegHealth ((SleepTime - 1) * 5);
			}
		}
		RegStamina (SleepTime * 10);
        theTime += SleepTime;
        PrivateTime += SleepTime;
        // This only subtracts 24 once, which is enough because SleepTime is at most 10.
        if (theTime >= 24)
        {
            theTime -= 24;
            day++;
        }
    }

    //if fire has been create, add fire wood will increase fire burning time
    public void addFireWood()
    {
        if (myMap[myX].mapy[myY].burningTime < 0)
        {
            // A negative burningTime is taken as the amount still to add. Adding PrivateTime turns
            // it into an absolute end hour on the same clock that CountTime and sleep advance.
            myMap[myX].mapy[myY].burningTime = PrivateTime + myMap[myX].mapy[myY].burningTime + 2;//2 fire wood = 6hour
        }
    }

    //see does playe have enock craftable material
    private bool CheckForMaterial(List<Material> target)
    {
        // Every material is checked with no early exit. The result is false if any count is short.
        bool hasEnough = true;
        eventCont EC = GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont>();
        for(int i =0;i<target.Count;i++)
        {
            if (EC.myItem[target[i].craftMaterial].Quatity < target[i].craftMCount)
            {
                hasEnough = false;
            }
        }
        return hasEnough;
    }

    //harvest activity
    private bool GetTheID(building targetBuilding)
    {
        // Predicate for FindIndex that matches a building by the name stored in tmpString.
        return targetBuilding.name == tmpString;
    }

    //en cownter event or do some activity, use this button first
    public void harvest()
    {
        eventCont EC = GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont>();
        // The building picked by tmp is found on the current cell by name. If none is there,
        // FindIndex returns -1 and the indexing below throws.
        List<building> buildings = EC.myMap[EC.myX].mapy[EC.myY].BuildingOnMap;
        tmpString = EC.myBuilding[tmp].name;
        int index = buildings.FindIndex(GetTheID);
        for (int i = 0; i < buildings[index].Contain.Count; i++)
        {
            EC.myItem[buildings[index].Contain[i].craftMaterial].Quatity += buildings[index].Contain[i].craftMCount;
            StartCoroutine(displayTextEvent("<color=#B4B4B4FF>receive </color><color=#B6FF5EFF>" + EC.myItem[buildings[index].Contain[i].craftMaterial].name + "</color><color=#B4B4B4FF> x " + buildings[index].Contain[i].craftMCount + "</color>"));
            buildings[index].Contain[i].craftMCount = 0;
        }
        transform.GetChild(7).gameObject.SetActive(false);
    }

    //harvest resource when enount resource  on the map
    public void Search()
    {
		CountTime (1);
        bool isNew = false;
        int[] arrItem = Mtype[myMap[myX].y[myY]].itemId;
        int i = 0;
        string[] tmpNameArr = new string[5];
        int[] tmpNameQuantity = new int[5];
        for (int n = 0; n < 5; n++)
        {
            // Each of the 5 rolls has a 7 in 10 chance, since Range(0, 10) gives 0 to 9 and 0 to 6
            // passes. A hit adds 1 to 4 units, because the upper bound is exclusive.
            if (UnityEngine.Random.Range(0, 10) <= 6)
            {
                // The pick range shrinks by one on every roll, so on the fifth roll only the first
                // Length - 4 entries can be drawn. itemId needs at least 5 entries to keep this
                // range from going empty.
                int arrSelect = UnityEngine.Random.Range(0, arrItem.Length - n);
                isNew = true;
                int tmpQty = UnityEngine.Random.Range(1, 5);
                bool isListed = false;
                myItem[arrItem[arrSelect]].Quatity += tmpQty;
                // Weight goes up by the weight of all tmpQty units added.
                weight += myItem[arrItem[arrSelect]].weight * tmpQty;
                // Names that were already found are merged into one entry, so i counts distinct
                // names and can never pass 5.
                for (int m = 0; m < 5; m++)
                {
                    if (tmpNameArr[m] == myItem[arrItem[arrSelect]].name)
                    {
                        tmpNameQuantity[m] += tmpQty;
                        isListed = true;
                    }
                }
                if (!isListed)
                {
                    i += 1;
                    tmpNameArr[i - 1] = string.Empty + myItem[arrItem[arrSelect]].name + string.Empty;
                    tmpNameQuantity[i - 1] = tmpQty;
                }
            }
        }
        string tmpTxt = "You found ";
        for (int n = 0; n < i; n++)
        {
            if (n < i - 1)
            {
                tmpTxt += (string.Empty + tmpNameArr[n] + " x" + tmpNameQuantity[n] + " , ");
            }
            else
            {
                tmpTxt += (string.Empty + tmpNameArr[n] + " x" + tmpNameQuantity[n] + string.Empty);
            }
        }
        if (!isNew)
        {
            newDisplayTxt.gameObject.SetActive(true);
            newDisplayTxt.GetComponent<txtDisplay>().setString("SEARCHING...", "You Get Nothing!", "1 hour"); 
        }
        else
        {
            newDisplayTxt.gameObject.SetActive(true);
            newDisplayTxt.GetComponent<txtDisplay>().setString("SEARCHING...", tmpTxt, "1 hour"); 
        }
    }


    //Hunting function 
    public void Hunt()
    {
        string[] tmpArr = new string[8];
        int[] tmpQua = new int[8];
        // The loop body runs 7 times, with counter going from 8 down to 1. Each pass catches with
        // probability 1/2 * 1/2, and caughtKinds stays within the 8 slots.
        int counter = 8;
        int caughtKinds = 0;
        do
        {
            bool tmpBool = false;
            counter--;
            int roll = UnityEngine.Random.Range(0, 2);
            // Range with int arguments excludes its upper bound, so every entry of animId can be
            // chosen.
            int animIndex = UnityEngine.Random.Range(0, Mtype[myMap[myX].y[myY]].animId.Length);
            if (roll == 0)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    for (int n = 0; n < caughtKinds; n++)
                    {
                        if (tmpArr[n] == myItem[Mtype[myMap[myX].y[myY]].animId[animIndex]].name)
                        {
                            tmpQua[n] += 1;
                            tmpBool = true;
                        }
                    }
                    if (tmpBool == false)
                    {
                        tmpArr[caughtKinds] = string.Empty + myItem[Mtype[myMap[myX].y[myY]].animId[animIndex]].name + string.Empty;
                        tmpQua[caughtKinds] = 1;
                        caughtKinds++;
                    }
                    weight += myItem[Mtype[myMap[myX].y[myY]].animId[animIndex]].weight;
                    myItem[Mtype[myMap[myX].y[myY]].animId[animIndex]].Quatity += 1;
                }
            }
        } while (counter > 1);
        string tmpTxt = "you catch ";
        for (int i = 0; i < caughtKinds; i++)
        {
            if (i < caughtKinds - 1)
            {
                tmpTxt += (string.Empty + tmpArr[i] + " x" + tmpQua[i] + " , ");
            }
            else
            {
                tmpTxt += (string.Empty + tmpArr[i] + " x" + tmpQua[i] + string.Empty);
            }
        }
        if (caughtKinds == 0)
        {
            newDisplayTxt.gameObject.SetActive(true);
            newDisplayTxt.GetComponent<txtDisplay>().setString("HUNTING...", "You Get Nothing!", "2 hour");
        }
        else
        {
            newDisplayTxt.gameObject.SetActive(true);
            newDisplayTxt.GetComponent<txtDisplay>().setString("HUNTING...", tmpTxt, "2 hour");
        }
        
		CountTime (2);
    }

    public void updateCraftMenu(GameObject scroll)
    {
        eventCont EC = GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont>();
        List<building> buildings = EC.myMap[EC.myX].mapy[EC.myY].BuildingOnMap;

        for (int i = 0; i < scroll.transform.childCount; i++)
        {
            scroll.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = EC.myItem[scroll.transform.GetChild(i).GetComponent<craftintSystem>().tmp].name.ToUpper();
            bool checker = false;
            switch (EC.myItem[scroll.transform.GetChild(i).GetComponent<craftintSystem>().tmp].ReqBuilding)
            {
                case item.reqBuilding.none:
                    checker = true;
                    break;
                case item.reqBuilding.workBanch:
                    if (buildings.Count > 0)
                    {
                        for (int n = 0; n < buildings.Count; n++)
                        {
                            // Building indices 12 and 13 here, and 0 and 6 in the cook menu, are
                            // the fixed slots in myBuilding that these requirement checks compare
                            // against by name.
                            if (buildings[n].name == EC.myBuilding[12].name)
                            {
                                checker = true;
                            }
                        }
                    }
                    break;
                case item.reqBuilding.weaponRack:
                    for (int n = 0; n < buildings.Count; n++)
                    {
                        if (buildings[n].name == EC.myBuilding[13].name)
                        {
                            checker = true;
                        }
                    }
                    break;
                default:
                    break;
            }
            scroll.transform.GetChild(i).gameObject.SetActive(checker);
        }
        
        //initialpannel position
        scroll.GetComponent<RectTransform>().localPosition = EC.scrollLocalPosition[0];
        //inintial setactive button
        for (int i = 0; i < scroll.transform.childCount; i++)
        {
            if (scroll.transform.GetChild(i).gameObject.activeSelf)
            {
                scroll.transform.GetChild(i).GetComponent<craftintSystem>().setTmpID();
                scroll.transform.GetChild(i).GetComponent<craftintSystem>().UpdateCraftData();
                break;
            }
        }

    }

    //on off button by check player item information
    private void updateBuild(GameObject scroll, eventCont EC, List<Material> M, int ChildNum)
    {
        bool checker = true;
        for (int i = 0; i < M.Count; i++)
        {
            // The button is hidden as soon as one material is short.
            if (EC.myItem[M[i].craftMaterial].Quatity < M[i].craftMCount)
            {
                scroll.transform.GetChild(ChildNum).gameObject.SetActive(false);
                checker = false;
                break;
            }
        }
        if (checker)
        {
            scroll.transform.GetChild(ChildNum).gameObject.SetActive(true);
        }
    }

    //on off button and update exits button inside the build scroll for player choice
    public void updateBuildMenu(GameObject scroll)
    {
        eventCont EC = GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont>();
        int[] idArr = new int[scroll.transform.childCount];
        
            //initial pannel position
        scroll.transform.GetChild(0).GetComponent<craftintSystem>().setTmpID();
        scroll.transform.GetChild(0).GetComponent<craftintSystem>().UpdataBuildData();
        for (int i = 0; i < scroll.transform.childCount; i++)
        {
            scroll.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = EC.myBuilding[scroll.transform.GetChild(i).GetComponent<craftintSystem>().tmp].name.ToUpper();
        }
        scroll.GetComponent<RectTransform>().localPosition = EC.scrollLocalPosition[1];

        for (int n = 0; n < scroll.transform.childCount; n++)
        {
            scroll.transform.GetChild(n).gameObject.SetActive(true);
            idArr[n] = scroll.transform.GetChild(n).GetComponent<craftintSystem>().tmp;
        }

        // Every BuildAbleBuilding flag is checked, and a building whose flag is off is hidden.
        for (int n = 0; n < EC.Mtype[EC.myMap[EC.myX].y[EC.myY]].BuildAbleBuilding.Length; n++)
        {
            if (!EC.Mtype[EC.myMap[EC.myX].y[EC.myY]].BuildAbleBuilding[n])
            {
                for(int i =0;i<idArr.Length;i++)
                {
                    // Only the first child holding that building id is hidden.
                    if(idArr[i] == n)
                    {
                        scroll.transform.GetChild(i).gameObject.SetActive(false);
                        break;
                    }
                }
            }
        }
    }

    //on off craft button in craft scroll
    public void updateCookMenu(GameObject scroll)
    {
        eventCont EC = GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont>();
        List<building> buildings = EC.myMap[EC.myX].mapy[EC.myY].BuildingOnMap;

        for (int i = 0; i < scroll.transform.childCount; i++)
        {
            scroll.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = EC.myItem[scroll.transform.GetChild(i).GetComponent<craftintSystem>().tmp].name.ToUpper();
            bool checker = false;
            switch (EC.myItem[scroll.transform.GetChild(i).GetComponent<craftintSystem>().tmp].ReqBuilding)
            {
                case item.reqBuilding.firePit:
                    if (buildings.Count > 0)
                    {
                        for (int n = 0; n < buildings.Count; n++)
                        {
                            if (buildings[n].name == EC.myBuilding[0].name)
                            {
                                checker = true;
                            }
                        }
                    }
                    break;
                case item.reqBuilding.dryMeatRack:

                    if (buildings.Count > 0)
                    {
                        for (int n = 0; n < buildings.Count; n++)
                        {
                            if (buildings[n].name == EC.myBuilding[6].name)
                            {
                                checker = true;
                            }
                        }
                    }

                    break;
                default:
                    break;
            }
            scroll.transform.GetChild(i).gameObject.SetActive(checker);
        }
        //initialpannel position
        scroll.GetComponent<RectTransform>().localPosition = EC.scrollLocalPosition[2];
        for (int i = 0; i < scroll.transform.childCount; i++)
        {
            if (scroll.transform.GetChild(i).gameObject.activeSelf)
            {
                scroll.transform.GetChild(i).GetComponent<craftintSystem>().setTmpID();
                scroll.transform.GetChild(i).GetComponent<craftintSystem>().UpdateCraftData();
                break;
            }
        }

    }
    //for when player enter to some portals, some continues should play one time before exits the page

    public void setNormalOpen()
    {
        isNormalOpen = true;
    }

    public void updateInventoryMenu(GameObject Pannel)
    {
        eventCont EC = GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont>();
        GameObject scroll = EC.SCROLLList[3];
        //count number of item to create button in inventory PANEL
        int tmpInvNum = 0;
        for (int i = 0; i < EC.myItem.Count; i++)
        {
            if (EC.myItem[i].Quatity > 0)
            {
                tmpInvNum++;
            }
        }

        // This repeats until there is a slot for every held item. If the panel already has
        // unrelated children, or an item's quantity changes, the count may never match in the way
        // this loop expects.
        do
        {
            for (int i = 0; i < EC.myItem.Count; i++)
            {
                if (EC.myItem[i].Quatity > 0)
                {
                    bool tmpSetSlot = false;
                    for (int n = 0; n < scroll.transform.childCount; n++)
                    {
                        // A slot is matched by item index through craftintSystem.tmp, so an
                        // existing slot is never duplicated. Slots for items whose quantity has
                        // fallen to zero are not removed here.
                        if (i == scroll.transform.GetChild(n).GetComponent<craftintSystem>().tmp)
                        {
                            tmpSetSlot = true;
                        }
                    }
                    if (!tmpSetSlot)
                    {
                        GameObject newInvSlot = Instantiate(InventorySlot) as GameObject;
                        newInvSlot.transform.SetParent(scroll.transform);
                        newInvSlot.transform.localScale = new Vector3(1f, 1f, 1f);
                        newInvSlot.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
                        newInvSlot.GetComponent<craftintSystem>().tmp = i;
                        newInvSlot.GetComponent<craftintSystem>().craftPannel = Pannel;
                        newInvSlot.transform.GetChild(0).GetComponent<Text>().text = string.Empty + EC.myItem[i].name.ToUpper() + string.Empty;
                    }
                }
            }
        }
        while (scroll.transform.childCount < tmpInvNum);

        if (tmpInvNum > 0)
        {
            //initialpannel position
            if (isNormalOpen)
            {
                scroll.transform.GetChild(0).GetComponent<craftintSystem>().setTmpID();
                scroll.GetComponent<RectTransform>().localPosition = scrollLocalPosition[3];
            }
            Pannel.GetComponent<craftintSystem>().craftPannel.GetComponent<craftintSystem>().UpdateInventoryData();
        }
    }

    public void updateMap()
    {
        for (int i = 0; i < 9; i++)
        {
            mapBtn[i].SetActive(true);
        }
        // The grid edges are 0 and 20 on both axes, which matches the 21x21 map set up in newGame.
        // Turning off the buttons that would lead off the map keeps the lookups below inside the
        // lists.
        if (myX == 0)
        {
            mapBtn[0].SetActive(false);
            mapBtn[1].SetActive(false);
            mapBtn[2].SetActive(false);
        }
        if (myX == 20)
        {
            mapBtn[6].SetActive(false);
            mapBtn[7].SetActive(false);
            mapBtn[8].SetActive(false);
        }
        if (myY == 0)
        {
            mapBtn[0].SetActive(false);
            mapBtn[3].SetActive(false);
            mapBtn[6].SetActive(false);
        }
        if (myY == 20)
        {
            mapBtn[2].SetActive(false);
            mapBtn[5].SetActive(false);
            mapBtn[8].SetActive(false);
        }
        for (int i = 0; i < 9; i++)
        {
            if (mapBtn[i].activeSelf)
            {
                // Buttons form a 3x3 grid with row i / 3 as the x offset and column i % 3 as the y
                // offset, each minus 1. For example i = 5 gives tmp_x 0 and tmp_y +1, and i = 4 is
                // the current cell.
                int tmp_x = i / 3 - 1;
                int tmp_y = i - (tmp_x + 1) * 3 - 1;
                mapBtn[i].transform.GetChild(0).GetComponent<Text>().text = Mtype[myMap[myX + tmp_x].y[myY + tmp_y]].name;
                if (mapBtn[i].transform.childCount == 2)
                {
                    if (i == 4)
                    {
                        mapBtn[i].transform.GetChild(1).GetComponent<Text>().text = "\nX:" + myX + " , Y:" + myY + string.Empty;
                    }
                    else if (i % 2 == 0)
					{
						mapBtn[i].transform.GetChild(1).GetComponent<Text>().text = "\nX:" + (myX + tmp_x) + " , Y:" + (myY + tmp_y) + string.Empty;
					} 
					else 
					{
						mapBtn[i].transform.GetChild(1).GetComponent<Text>().text = "consume "+Mtype[myMap[myX + tmp_x].y[myY + tmp_y]].consumTime+" hour\nX:" + (myX + tmp_x) + " , Y:" + (myY + tmp_y) + string.Empty;
					}
                }
            }
        }
    }

    //for enter map portal click
    public void change_X(int value)
    {
        
            // There is no bounds check here, so the caller must only offer moves that updateMap
            // left active.
            myX += value;
        StartCoroutine(displayTextEvent("<color=#B4B4B4FF>you have arrical </color><color=#B6FF5EFF>" + Mtype[myMap[myX].y[myY]].name.ToUpper() + "</color>"));
        CountTime(Mtype[myMap[myX].y[myY]].consumTime);
            
    }
    //for enter map portal click
    public void change_Y(int value)
    {
            myY += value;
        StartCoroutine(displayTextEvent("<color=#B4B4B4FF>you have arrical </color><color=#B6FF5EFF>" + Mtype[myMap[myX].y[myY]].name.ToUpper() + "</color>"));
        CountTime(Mtype[myMap[myX].y[myY]].consumTime);
    }


    //calculate how much hour pass and make some player bar decrease due to time passing and create some food or medicine into the spoil time or lift time down to zero
    //etc
	public void CountTime(int value)
	{		
		// theTime is not wrapped here. The rollover to the next day happens in Update or sleep.
		theTime += value;
        PrivateTime += value;
		// Health regenerates before the decays below are applied, so the regen check uses bars
		// that have not yet been lowered this turn.
		if (health < 100 && energy > 0 && hydration > 0 && stamina > 0) 
		{
			RegHealth(value*2);
		}
		// Once a bar is at zero, further hours take health instead: 2 per hour for energy, 4 for
		// hydration and 1 for stamina. Each consume method clamps its bar at zero.
		if (energy > 0) {ConsumEnergy(value*7.5f);} else {ConsumHealth(value*2);}
		if (hydration > 0) {ConsumHydration(value*4);} else {ConsumHealth(value*4);}
		if (stamina > 0) {ConsumStamina(value*5);} else {ConsumHealth(value);}
        
        for (int i = 0; i < myItem.Count; i ++)
        {
            if (myItem[i].Quatity > 0)
            {
                // Items whose spoilTime is 900 or more never count down, so a large spoilTime is
                // how an item is marked as not perishable.
                if (myItem[i].spoilTime < 900)
                {
                    myItem[i].spoilTime -= value;
                    if (myItem[i].spoilTime <= 0)
                    {
                        // When spoilTime has gone to zero or below, this counts how many whole
                        // spoil periods have passed, plus one: with DefSpoilTime 10 and spoilTime
                        // -25, integer division gives -2, so spoiled is 3. One unit is lost per period
                        // and spoilTime is moved back into the range 1 to DefSpoilTime (-25 + 30 =
                        // 5). A DefSpoilTime of zero would throw here.
                        int spoiled = (myItem[i].spoilTime / myItem[i].DefSpoilTime) * -1 + 1;
                        myItem[i].spoilTime += myItem[i].DefSpoilTime * spoiled;
                        myItem[i].Quatity -= spoiled;
                        // If spoiling has used up the whole stack, it is left at 0 and the timer is
                        // reset to the full default so a new stack starts fresh.
                        if (myItem[i].Quatity < 1)
                        {
                            myItem[i].Quatity = 0;
                            myItem[i].spoilTime = myItem[i].DefSpoilTime;
                        }
                        if (string.Equals(myItem[i].name , "raw meat") || string.Equals(myItem[i].name , "cooked meat") || string.Equals(myItem[i].name , "smoked meat") || string.Equals(myItem[i].name , "drying meat"))
                        {
                            // Index 6 is taken to be the rotten meat entry in myItem, and only one
                            // unit is added however many meat units spoiled in this step.
                            myItem[6].Quatity++;//get a rotten meat
                        }
                    }
                }
            }
        }
	}

    //for player turn on off button in the menu
	public void OnOffForEnterMap()
	{
		for (int i = 0; i < 9; i++) 
		{
			menuBtn [i].SetActive (myMap [myX].mapy [myY].isBtnOn[i]);
		}
	}

    //for saving game play, only the player press escape key then it will create a file as a peresist data
	public void saveGame()
	{
		DataBase db = new DataBase();
		db.baseTemp = baseTemp;
		db.temp = temp;
		db.tempSUM = tempSUM;
		db.health = health;
		db.energy = energy;
		db.hydration = hydration;
		db.stamina = stamina;
		db.day = day;
		db.theTime = theTime;
        db.PrivateTime = PrivateTime;
        db.weight = weight;
		db.weightLimit = weightLimit;
		db.myX = myX;
		db.myY = myY;
		// The live lists are stored by reference, and the file is written in full at once. An
		// exception during Serialize leaves the stream open.
		db.myMap = myMap;
		db.myItem = myItem;
		BinaryFormatter bf = new BinaryFormatter();
		// Each save overwrites the single save file in persistentDataPath.
		FileStream file = File.Create(Application.persistentDataPath + "/theServiverGameSaveFile.dat");
		bf.Serialize(file, db);
		file.Close();
        //continue the game
		OnOffUI ();

		
	}

    //for inintial data for saving file, if they have it
	public void loadGame()
	{
		BinaryFormatter bf = new BinaryFormatter();
		// The binder is set before Deserialize so that the save file can only create the types
		// SaveFileBinder allows. A missing file throws from File.Open, and the file is closed even
		// when Deserialize throws.
		bf.Binder = new SaveFileBinder();
		FileStream file = File.Open(Application.persistentDataPath + "/theServiverGameSaveFile.dat", FileMode.Open);
		DataBase db;
		try { db = (DataBase)bf.Deserialize (file); } finally { file.Close (); }
        baseTemp = db.baseTemp;
        temp = db.temp;
        tempSUM = db.tempSUM;
        health = db.health;
        energy = db.energy;
        hydration = db.hydration;
        stamina = db.stamina;
        day = db.day;
        theTime = db.theTime;
        PrivateTime = db.PrivateTime;
        weight = db.weight;
        weightLimit = db.weightLimit;
        myX = db.myX;
        myY = db.myY;
        // The loaded lists replace the live ones, so the map and items come back exactly as they
        // were saved.
        myMap = db.myMap;
        myItem = db.myItem;
            OnOffForEnterMap ();
		for (int i = 0; i < SCROLLList.Length; i++) 
		{
			scrollLocalPosition [i] = SCROLLList [i].GetComponent<RectTransform> ().localPosition;
		}
	}

    //for displa txt on exits UI
    public IEnumerator displayTextEvent(string DisplayText)
    {
        // Only about 16 log lines are kept. The oldest child is removed immediately, so that
        // childCount is already correct when the new line is added.
        if (GameObject.FindGameObjectWithTag("TextUI").transform.childCount > 15)
        {
            Object.DestroyImmediate(GameObject.FindGameObjectWithTag("TextUI").transform.GetChild(0).gameObject);
        }
        // The prefab comes from the eventCont on the TextUI object and not from this instance, so
        // any caller's instance can post messages.
        GameObject newTxt = Instantiate(GameObject.FindGameObjectWithTag("TextUI").GetComponent<eventCont>().InventorySlot) as GameObject;
        newTxt.transform.SetParent(GameObject.FindGameObjectWithTag("TextUI").gameObject.transform);
        newTxt.GetComponent<Text>().text = DisplayText;
        newTxt.transform.localScale = new Vector3(1f, 1f, 1f);
        newTxt.transform.localPosition = new Vector3(newTxt.transform.localPosition.x, newTxt.transform.localPosition.y, 0f);
        yield return new WaitForSeconds(.1f);
    }

    public void test()
    {
        Debug.Log("test");
    }
}
