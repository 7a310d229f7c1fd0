/*
 * Drives a crafting, building and inventory UI over the game state held by the component on the
 * object tagged eventController. List entries and the detail panel both carry this component.
 * setTmpID copies an entry's index into the panel's component and points that component's
 * craftPannel back at the entry, so each side can refresh the other. The refresh methods write
 * item or building data into fixed, numbered children of the panel. craft, build, itemEff and
 * removeitem first change quantities, timers and tile flags, then call the linked component to
 * redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// One component type plays two roles. On a list entry, craftPannel holds the detail panel. On the
/// panel, tmp and craftPannel are overwritten by setTmpID to mirror the entry that is selected.
/// </summary>
public class craftintSystem : MonoBehaviour
{
	/// <summary>
	/// Name that GetTheID compares against. It must be assigned before any Exists, FindIndex or
	/// FindIndex-based lookup that passes GetTheID.
	/// </summary>
	string tmpString;

	/// <summary>
	/// Index into eventCont.myItem or eventCont.myBuilding, depending on which method reads it.
	/// </summary>
	public int tmp;

    /// <summary>
    /// The other half of the entry–panel link. Most methods read and write panel children through
    /// this reference, not through their own transform.
    /// </summary>
    public GameObject craftPannel;

	/// <summary>
	/// Selects this entry. It gives the panel this entry's index and a back-reference, then turns
	/// off every sibling's Outline. Because this entry's Outline is switched back on in every pass,
	/// it is the only one left enabled when the loop ends, even when it is itself one of the
	/// siblings that gets disabled.
	/// </summary>
	public void setTmpID() {
		craftPannel.GetComponent<craftintSystem> ().tmp = tmp;
        craftPannel.GetComponent<craftintSystem>().craftPannel = this.gameObject;
		for (int i = 0; i < this.gameObject.transform.parent.childCount; i++) {
			this.gameObject.transform.parent.GetChild (i).GetComponent<Outline> ().enabled = false;
			this.gameObject.GetComponent<Outline> ().enabled = true;
		}

	}
	/// <summary>
	/// Predicate for List.Exists and List.FindIndex over the tile's buildings. It matches on name
	/// alone, so two buildings with the same name count as one entry.
	/// </summary>
	bool GetTheID(building targetBuilding) {
        return targetBuilding.name == tmpString;
    }

	/// <summary>
	/// Shows a craftable item. Child 0 gets the name, child 1 the material names, child 2 the
	/// matching "have / need" counts, and child 5 the tooltip plus stat lines. Child 4 (button) and
	/// child 3 (message) are left to updateBuild.
	/// </summary>
	public void UpdateCraftData() {
		var getEvent = GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont> ();
		string tmpMtr = "MATERIAL :\n";
		// Starts with a blank line so that each count lines up with its material name under the
		// "MATERIAL :" header in child 1.
		string tmpNum = "  \n";
		for (int i = 0; i < getEvent.myItem[tmp].material.Count; i++) {
			tmpMtr = tmpMtr + "" + getEvent.myItem [getEvent.myItem [tmp].material [i].craftMaterial].name + "\n";
			// Each line reads the current stock of the material item against the amount the recipe
			// needs. For example, holding 2 of a material that needs 5 gives "2 / 5".
			tmpNum = tmpNum + "" + getEvent.myItem [getEvent.myItem [tmp].material [i].craftMaterial].Quatity + " / " + getEvent.myItem [tmp].material [i].craftMCount + "\n";
		}
        string tmpBufString = "";
        // Builds the stat lines for the item's type. Resources, tools and animals add none.
        switch (getEvent.myItem[tmp].ItemType)
        {
            case item.itemType.rescour: break;
            case item.itemType.tools: break;
            case item.itemType.weapons:
		tmpBufString = tmpBufString + "Attack +" + getEvent.myItem [tmp].itemPower + "\n";
		tmpBufString = tmpBufString + "Speed +" + getEvent.myItem [tmp].itemSpeed + "\n";
                break;
            case item.itemType.gun:
		tmpBufString = tmpBufString + "Attack +" + getEvent.myItem [tmp].itemPower + "\n";
		tmpBufString = tmpBufString + "Speed +" + getEvent.myItem [tmp].itemSpeed + "\n";
                break;
            case item.itemType.food:
		tmpBufString = tmpBufString + "Energy +" + getEvent.myItem [tmp].itemPower + "\n";
                break;
            case item.itemType.drink:
		tmpBufString = tmpBufString + "Hydration +" + getEvent.myItem [tmp].itemPower + "\n";
                break;
            case item.itemType.foodNDrink:
		tmpBufString = tmpBufString + "Energy +" + getEvent.myItem [tmp].itemPower + "\n";
                tmpBufString = tmpBufString + "Hydration +" + getEvent.myItem[tmp].itemPower/2 + "\n";
                break;
            case item.itemType.potion:
                tmpBufString = tmpBufString + "Health +" + getEvent.myItem[tmp].itemPower + "\n";
                break;
            case item.itemType.poison:
                tmpBufString = tmpBufString + "Energy +" + getEvent.myItem[tmp].itemPower/4 + "\n";
                tmpBufString = tmpBufString + "Health -" + getEvent.myItem[tmp].itemPower + "\n";
                break;
            case item.itemType.eq:
                tmpBufString = tmpBufString + "Maximum Weight +" + getEvent.myItem[tmp].itemPower + "\n";
                break;
			 case item.itemType.animal:
                break;
        }
		// Spoil times of 999 or more are not shown.
		if(getEvent.myItem[tmp].spoilTime < 999){
			tmpBufString = tmpBufString + "Spoil time :  " + getEvent.myItem[tmp].spoilTime + " hours\n";
		}
		// Only positive liftTime values produce a line.
		if(getEvent.myItem[tmp].liftTime >0){
			tmpBufString = tmpBufString + "Remaining time :  " + getEvent.myItem[tmp].liftTime + " time\n";
		}
		craftPannel.transform.GetChild (0).GetComponent<Text> ().text = getEvent.myItem [tmp].name.ToUpper ();
		craftPannel.transform.GetChild (1).GetComponent<Text> ().text = tmpMtr.ToUpper ();
		craftPannel.transform.GetChild (2).GetComponent<Text> ().text = tmpNum;
		craftPannel.transform.GetChild (5).GetComponent<Text> ().text = "" + getEvent.myItem [tmp].tooltips + "\n" + tmpBufString + "";
		// Runs last, so the button state and message reflect the material counts that were just
		// listed.
		updateBuild (getEvent.myItem [tmp].material, 4);



	}
    /// <summary>
    /// Adds craftNum of the selected item and subtracts each recipe material's craftMCount. No
    /// stock check is made here. The redraw goes through the linked component, so the panel text
    /// and the button are recomputed from the new counts.
    /// </summary>
    public void craft()
    {
        var getEvent = GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont>();
        getEvent.myItem[tmp].Quatity = getEvent.myItem[tmp].Quatity + getEvent.myItem[tmp].craftNum;
        for (int i = 0; i<getEvent.myItem[tmp].material.Count; i++)
        {
            getEvent.myItem[getEvent.myItem[tmp].material[i].craftMaterial].Quatity = getEvent.myItem[getEvent.myItem[tmp].material[i].craftMaterial].Quatity - getEvent.myItem[tmp].material[i].craftMCount;
        }
        craftPannel.GetComponent<craftintSystem>().UpdateCraftData();
        // Queues the pickup message as a coroutine on eventCont. The color tags are Unity rich
        // text.
        StartCoroutine(getEvent.displayTextEvent("<color=#B4B4B4FF>receive </color><color=#B6FF5EFF>" + getEvent.myItem[tmp].name.ToUpper() + " x " + getEvent.myItem[tmp].craftNum + "</color>"));
    }
	/// <summary>
	/// Shows a building for the current map tile (myX, myY). It lists the materials the same way
	/// UpdateCraftData does. It also settles any production cycles that are due, so each call both
	/// reads and updates the stored output.
	/// </summary>
	public void UpdataBuildData() {
		var getEvent = GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont> ();
		string tmpMtr = "MATERIAL :\n";
		string tmpNum = "  \n";
		for (int i = 0; i < getEvent.myBuilding[tmp].material.Count; i++) {
			tmpMtr = tmpMtr + "" + getEvent.myItem [getEvent.myBuilding [tmp].material [i].craftMaterial].name + "\n";
			tmpNum = tmpNum + "" + getEvent.myItem [getEvent.myBuilding [tmp].material [i].craftMaterial].Quatity + " / " + getEvent.myBuilding [tmp].material [i].craftMCount + "\n";
		}

		craftPannel.transform.GetChild (0).GetComponent<Text> ().text = getEvent.myBuilding[tmp].name.ToUpper();
		craftPannel.transform.GetChild (1).GetComponent<Text> ().text = tmpMtr.ToUpper ();
		craftPannel.transform.GetChild (2).GetComponent<Text> ().text = tmpNum;
		craftPannel.transform.GetChild (5).GetComponent<Text> ().text = "" + getEvent.myBuilding[tmp].tooltips + "";
		// Child 6 starts hidden. It is shown again further down only if some timer completed at
		// least one cycle during this call.
		craftPannel.transform.GetChild (6).gameObject.SetActive (false);
		// Default text for when the tile has none of this building. It is replaced below if a
		// match is found.
		craftPannel.transform.GetChild (7).GetComponent<Text> ().text = "You Have 0 " + getEvent.myBuilding[tmp].name.ToUpper();
		updateBuild (getEvent.myBuilding [tmp].material,4);
		// Must be set before the Exists and FindIndex calls, which rely on GetTheID.
		tmpString = getEvent.myBuilding[tmp].name;
		if (getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap.Exists (GetTheID)) {
			int i = getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap.FindIndex (GetTheID);
            craftPannel.transform.GetChild(7).GetComponent<Text>().text = "you have " + getEvent.myMap[getEvent.myX].mapy[getEvent.myY].BuildingOnMap[i].Quatity + " " + getEvent.myMap[getEvent.myX].mapy[getEvent.myY].BuildingOnMap[i].name;
			// This runs after updateBuild above, so it overrides the button and message that
			// updateBuild set whenever the cap is reached.
			if (getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].Quatity >= getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].maxQuatity) {
				craftPannel.transform.GetChild (4).gameObject.SetActive (false);
				craftPannel.transform.GetChild (3).GetComponent<Text> ().text = "You Have Built The Maximun Count Of This Building.";

			}
			// Buildings with no processing time produce nothing, so their timers are skipped.
			if (getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].prosessTime > 0) {

				// doneAtWatTime has one slot per built copy of the building. Each slot is settled
				// on its own.
				for (int k = 0; k < getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].doneAtWatTime.Length; k++) {
					// Counts the cycles done by PrivateTime, the one that ends at the slot's time
					// included, by integer division: a slot at 10, time 30 and prosessTime 5
					// gives 5; time 9 gives 0.
					int numUpdate = (getEvent.PrivateTime-getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].doneAtWatTime[k]+getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].prosessTime)/getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].prosessTime;
					// With several output entries, only those whose item id is listed in the
					// current tile type's animId array can grow. An entry is listed once for each
					// matching animId, so duplicate ids make it more likely to be picked.
					if (getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].Contain.Count > 1) {
						// Sized to Contain.Count, though tmpCount entries are filled.
						int[] eligible = new int[getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].Contain.Count];
						int tmpCount = 0;
						for(int idType = 0; idType < getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].Contain.Count;idType++){
							for(int idAnim = 0; idAnim < getEvent.Mtype[getEvent.myMap[getEvent.myX].y[getEvent.myY]].animId.Length;idAnim++){
								if(getEvent.Mtype[getEvent.myMap[getEvent.myX].y[getEvent.myY]].animId[idAnim] == getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap[i].Contain[idType].craftMaterial){
									eligible[tmpCount] = idType;
									tmpCount++;
								}
							}
						}

						// One pass per cycle counted. Each pass adds one unit to a randomly chosen
						// eligible entry.
						for(int c = 0; c < numUpdate; c++){
							// Unity's integer Random.Range excludes the upper bound, so rndC falls
							// in 0 to tmpCount - 1.
							int rndC = Random.Range(0,tmpCount);
							// Entries whose item id is 0 are picked but never incremented.
							if(getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].Contain[eligible[rndC]].craftMaterial>0){
							getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].Contain [eligible[rndC]].craftMCount = getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].Contain [eligible[rndC]].craftMCount + 1;
							}

							// Caps the entry's stored amount at maxProduction. Cycles beyond the
							// cap are lost.
							if(getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].Contain[eligible[rndC]].craftMCount > getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].maxProduction){
									getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].Contain[eligible[rndC]].craftMCount = getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].maxProduction;
							}
						}
					} else {
						// A single output gets all counted cycles in one step, then is capped the
						// same way.
						getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].Contain[0].craftMCount = getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].Contain[0].craftMCount + numUpdate;
						if(getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].Contain[0].craftMCount > getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].maxProduction){
							getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].Contain[0].craftMCount = getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].maxProduction;
						}
					}
					// Moves the slot forward by whole cycles only, so a partly finished cycle
					// keeps its progress. With the slot at 10, time 30 and prosessTime 5, the slot
					// becomes 35.
					getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].doneAtWatTime [k] = getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].doneAtWatTime [k] + numUpdate*getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap [i].prosessTime;
					if (numUpdate > 0) {
						craftPannel.transform.GetChild (6).gameObject.SetActive (true);
					}

				}
			}
		}
	}


	/// <summary>
	/// Adds one copy of the selected building to the current tile. A new tile entry is created the
	/// first time, and later builds raise the same entry's count. Each call appends one timer,
	/// deducts the material costs, and can switch on one tile button.
	/// </summary>
	public void build()
    {
		var getEvent = GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont>();
		tmpString = getEvent.myBuilding [tmp].name;
		List<building> tmpBul = getEvent.myMap [getEvent.myX].mapy [getEvent.myY].BuildingOnMap;
		// FindIndex returns -1 when the tile has no entry with this name yet.
		int i = tmpBul.FindIndex(GetTheID);
		if (i <0){
			tmpBul.Add (new building());
			tmpBul [tmpBul.Count-1].name = getEvent.myBuilding [tmp].name;
			// Gives the new entry an empty timer array, so the growth step below adds its first
			// timer.
			tmpBul [tmpBul.Count-1].doneAtWatTime = new int[0];
			// The Contain entries come with the first build only, each with the item the
			// building yields.
			for (int j = 0; j < getEvent.myBuilding [tmp].Contain.Count; j++) {
				tmpBul [tmpBul.Count-1].Contain.Add (new Material ());
				tmpBul [tmpBul.Count-1].Contain [j].craftMaterial = getEvent.myBuilding [tmp].Contain [j].craftMaterial;

			}
		}
		// Looked up again so that a freshly added entry is found the same way as an existing one.
		i = tmpBul.FindIndex(GetTheID);
		tmpBul [i].Quatity++;
		// Limits and process time are copied from the building definition on every build, so
		// changes to the definition reach existing entries.
		tmpBul [i].maxQuatity = getEvent.myBuilding[tmp].maxQuatity;
		tmpBul [i].maxProduction = getEvent.myBuilding[tmp].maxProduction;
		tmpBul [i].prosessTime = getEvent.myBuilding [tmp].prosessTime;
		print (tmpBul [i].doneAtWatTime.Length);
		// The timer array grows by one. Existing slots are copied across and the new slot is last.
		// For example, [10, 15] built at time 20 with prosessTime 5 becomes [10, 15, 25].
		if (tmpBul [i].doneAtWatTime.Length > 0) {
			int[] tmpDone = tmpBul [i].doneAtWatTime;
			tmpBul [i].doneAtWatTime = new int[tmpDone.Length+1];

			for (int j = 0; j < tmpDone.Length; j++) {
				tmpBul [i].doneAtWatTime [j] = tmpDone [j];
			}
		} else {
			tmpBul [i].doneAtWatTime = new int[1];
		}
		tmpBul [i].doneAtWatTime [tmpBul [i].doneAtWatTime.Length - 1] = getEvent.PrivateTime + getEvent.myBuilding [tmp].prosessTime;

		// Costs are deducted here without a stock check.
		for (int j = 0; j < getEvent.myBuilding [tmp].material.Count; j++) {
			getEvent.myItem [getEvent.myBuilding [tmp].material [j].craftMaterial].Quatity = getEvent.myItem [getEvent.myBuilding [tmp].material [j].craftMaterial].Quatity - getEvent.myBuilding [tmp].material [j].craftMCount;
		}
		// Only the first id in activeButton is used. It marks that button flag as on for this
		// tile.
		if (getEvent.myBuilding [tmp].activeButton.Length > 0) {
			getEvent.myMap [getEvent.myX].mapy [getEvent.myY].isBtnOn [getEvent.myBuilding [tmp].activeButton [0]] = true;
		}
		craftPannel.GetComponent<craftintSystem> ().UpdataBuildData ();
		StartCoroutine(getEvent.displayTextEvent("<color=#B6FF5EFF>" + getEvent.myBuilding[tmp].name.ToUpper() + "</color><color=#B4B4B4FF> has been built</color>"));
	}
	/// <summary>
	/// Shows child childNum only if every material in matt is held in at least the required amount.
	/// For example, needing 3 with 2 held hides it. An empty list leaves it shown. Child childNum -
	/// 1 is always given the "Not Enought Material!" text, whatever the result.
	/// </summary>
	public void updateBuild(List<Material> matt, int childNum){
		var getEvent = GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont>();
        bool isCraftable = true;
		for (int i = 0; i<matt.Count; i++)
		{
			if (getEvent.myItem[matt[i].craftMaterial].Quatity >= matt[i].craftMCount){
				continue;
			}
			isCraftable = false;
		}
		craftPannel.transform.GetChild (childNum).gameObject.SetActive (isCraftable);
		craftPannel.transform.GetChild (childNum-1).GetComponent<Text> ().text = "Not Enought Material!";
	}


    /// <summary>
    /// Fills the panel for an inventory entry. Child 4 is the use button. It is hidden for
    /// resources, tools, weapons and guns, and shown for the other listed types.
    /// </summary>
    public void UpdateInventoryData() {
        // Child 4 is the use button and child 7 shows the held count. Unlike UpdateCraftData,
        // child 2 is left as it is.
        var getEvent = GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont>();
        string tmpBufString = "";
        string tmpitemData = "";
        switch (getEvent.myItem[tmp].ItemType)
        {
            case item.itemType.rescour:  craftPannel.transform.GetChild(4).gameObject.SetActive(false); break;
           case item.itemType.tools: craftPannel.transform.GetChild(4).gameObject.SetActive(false); break;
           case item.itemType.weapons:
           case item.itemType.gun:
                tmpBufString = tmpBufString + "Attack +" + getEvent.myItem[tmp].itemPower + "\n";
                craftPannel.transform.GetChild(4).gameObject.SetActive(false); break;
            case item.itemType.food:
                tmpBufString = tmpBufString + "Energy +" + getEvent.myItem[tmp].itemPower + "\n";
                craftPannel.transform.GetChild(4).gameObject.SetActive(true);
                break;
            case item.itemType.drink:
                tmpBufString = tmpBufString + "Hydration +" + getEvent.myItem[tmp].itemPower + "\n";
                craftPannel.transform.GetChild(4).gameObject.SetActive(true);

                break;
            case item.itemType.foodNDrink:
                tmpBufString = tmpBufString + "Energy +" + getEvent.myItem[tmp].itemPower + "\n";
                tmpBufString = tmpBufString + "Hydration +" + getEvent.myItem[tmp].itemPower / 2 + "\n";
                craftPannel.transform.GetChild(4).gameObject.SetActive(true);
                break;
            case item.itemType.potion:
                tmpBufString = tmpBufString + "Health +" + getEvent.myItem[tmp].itemPower + "\n";
                craftPannel.transform.GetChild(4).gameObject.SetActive(true);
                break;
            case item.itemType.poison:
                tmpBufString = tmpBufString + "Energy +" + getEvent.myItem[tmp].itemPower / 4 + "\n";
                tmpBufString = tmpBufString + "Health -" + getEvent.myItem[tmp].itemPower + "\n";
                craftPannel.transform.GetChild(4).gameObject.SetActive(true);
                break;
            case item.itemType.eq:
                tmpBufString = tmpBufString + "Maximum Weight +" + getEvent.myItem[tmp].itemPower + "\n";
                craftPannel.transform.GetChild(4).gameObject.SetActive(true);
                break;
            case item.itemType.animal:
              craftPannel.transform.GetChild(4).gameObject.SetActive(true);

                break;
        }
        // Shows the total carried weight: unit weight times quantity, so weight 2 with 3 held
        // shows 6.
        tmpitemData = tmpitemData + "Weight :  " + getEvent.myItem[tmp].weight * getEvent.myItem[tmp].Quatity + "\n";
        if (getEvent.myItem[tmp].spoilTime < 999)
        {
            tmpitemData = tmpitemData + "Spoil time :  " + getEvent.myItem[tmp].spoilTime + " hours\n";
        }
        if (getEvent.myItem[tmp].liftTime > 0)
        {
            tmpitemData = tmpitemData + "Remaining time :  " + getEvent.myItem[tmp].liftTime + " time\n";
        }
        craftPannel.transform.GetChild(0).GetComponent<Text>().text = getEvent.myItem[tmp].name.ToUpper();
        craftPannel.transform.GetChild(1).GetComponent<Text>().text = tmpitemData.ToUpper();
        craftPannel.transform.GetChild(5).GetComponent<Text>().text = "" + getEvent.myItem[tmp].tooltips + "\n" + tmpBufString + "";
        craftPannel.transform.GetChild(7).GetComponent<Text>().text = "You Have " + getEvent.myItem[tmp].Quatity;
        // Re-links the panel to this entry, so a later use or remove acts on this entry's item.
        craftPannel.GetComponent<craftintSystem>().craftPannel = this.gameObject;
        // Clears out any entries that have run out, which may move the selection to another entry.
        reflashInventory();

    }

	/// <summary>
	/// Removes sibling entries whose item count has reached 0. DestroyImmediate shrinks childCount
	/// at once. If this entry is itself empty, the selection first moves to a neighbour, this entry
	/// is destroyed and the panel shows the neighbour.
	/// </summary>
	public void reflashInventory() {
		bool tmpBool = false;
		int thisIndex = 0;
		eventCont getEvent = GameObject.FindWithTag ("eventController").GetComponent<eventCont> ();
		// Each sibling is checked by the item index its component holds.
		for (int i = 0; i < this.transform.parent.childCount; i++) {
			int tmpi = this.transform.parent.GetChild (i).GetComponent<craftintSystem> ().tmp;
			if (getEvent.myItem [tmpi].Quatity == 0) {
				if (this.transform.parent.GetChild (i).gameObject == this.gameObject) {
					tmpBool = true;
					thisIndex = i;	
				} else {
					DestroyImmediate (this.transform.parent.GetChild (i).gameObject);
					// The next entry has moved into position i, so it is checked next.
					i--;
				}
			}
		}
		// When this entry is the only one left, it is kept as it is.
		if (tmpBool && this.transform.parent.childCount>1) {
			// If this entry is last in the list, the previous entry is selected. Otherwise the
			// next one is selected. The neighbour is selected before this entry is destroyed.
			if (thisIndex == this.transform.parent.childCount-1) {
				this.transform.parent.GetChild (thisIndex - 1).GetComponent<craftintSystem> ().setTmpID ();
				DestroyImmediate (this.transform.parent.GetChild (thisIndex).gameObject);

			} else {
				this.transform.parent.GetChild (thisIndex + 1).GetComponent<craftintSystem> ().setTmpID ();
				DestroyImmediate (this.transform.parent.GetChild (thisIndex).gameObject);

			}
			// setTmpID has just pointed the panel's craftPannel at the neighbour, so this call
			// redraws the panel from the neighbour's component.
			craftPannel.GetComponent<craftintSystem> ().craftPannel.GetComponent<craftintSystem> ().UpdateInventoryData ();
		}
	}
    /// <summary>
    /// Uses one of the selected item. The effect applied depends on the item's type, then
    /// removeitem takes one away. Types with no case or an empty case, gun included, only lose one
    /// unit. Nothing happens when none are held.
    /// </summary>
    public void itemEff()
    {
       eventCont getEvent = GameObject.FindWithTag("eventController").GetComponent<eventCont>();
        if (getEvent.myItem[tmp].Quatity > 0) {
            switch (getEvent.myItem[tmp].ItemType)
            {
                case item.itemType.rescour: break;
                case item.itemType.tools: break;
                case item.itemType.weapons: break;
                case item.itemType.food: getEvent.RegEnergy(getEvent.myItem[tmp].itemPower);
                    break;
                case item.itemType.drink: getEvent.RegHydration(getEvent.myItem[tmp].itemPower);
                    break;
                case item.itemType.foodNDrink: getEvent.RegEnergy(getEvent.myItem[tmp].itemPower); getEvent.RegHydration(getEvent.myItem[tmp].itemPower/2);
                    break;
                case item.itemType.potion: getEvent.RegHealth(getEvent.myItem[tmp].itemPower);
                    break;
                case item.itemType.poison: getEvent.RegEnergy(getEvent.myItem[tmp].itemPower / 4); getEvent.ConsumHealth(getEvent.myItem[tmp].itemPower);
                    break;
                case item.itemType.eq: break;
			case item.itemType.animal:
			// Each material listed on an animal item is added to the inventory in its craftMCount
			// amount, with one message for each material.
			for(int i = 0;i<getEvent.myItem[tmp].material.Count;i++){
				print("is animal");
				getEvent.myItem[getEvent.myItem[tmp].material[i].craftMaterial].Quatity = getEvent.myItem[getEvent.myItem[tmp].material[i].craftMaterial].Quatity + getEvent.myItem[tmp].material[i].craftMCount;
				StartCoroutine(getEvent.displayTextEvent("<color=#B4B4B4FF>you get </color><color=#B6FF5EFF>" + getEvent.myItem[getEvent.myItem[tmp].material[i].craftMaterial].name.ToUpper() + " x" + getEvent.myItem[tmp].material[i].craftMCount + " </color><color=#B4B4B4FF>from " + getEvent.myItem[tmp].name.ToUpper() + "</color>"));

			}
                    break;

            }
            removeitem();
        }
    }
    /// <summary>
    /// Called on the panel, where craftPannel is the selected entry, so inventoryPanel is the list
    /// that holds the entries. It takes one unit away, lowers the carried weight by the unit
    /// weight, and removes the entry when the count reaches 0.
    /// </summary>
    public void removeitem() {
        eventCont getEvent = GameObject.FindGameObjectWithTag("eventController").GetComponent<eventCont>();
        GameObject inventoryPanel = craftPannel.transform.parent.gameObject;
        if (getEvent.myItem[tmp].Quatity > 0)
        {
            getEvent.myItem[tmp].Quatity--;
		getEvent.weight = getEvent.weight - getEvent.myItem [tmp].weight;
            int tmpI = 0;
            bool tmpBool = false;
            StartCoroutine(getEvent.displayTextEvent("<color=#B4B4B4FF>one of the </color><color=#B6FF5EFF>" + getEvent.myItem[tmp].name.ToUpper() + "</color><color=#B4B4B4FF> has been remove</color>"));
            // Only removes the entry this way when other entries would remain. The single-entry
            // case is handled below.
            if (getEvent.myItem[tmp].Quatity == 0 && inventoryPanel.transform.childCount>1)
            {
                tmpBool = true;
                print("childNum = " + craftPannel.transform.parent.childCount);
                // Finds the entry's position so that a neighbour can be selected once it is gone.
                for (int i = 0; i < craftPannel.transform.parent.childCount; i++)
                {
                    if (craftPannel.transform.parent.GetChild(i).gameObject == craftPannel)
                    {
                        print("i = " + i + "");
                        tmpI = i;
                        break;
                    }
                }

                DestroyImmediate(craftPannel.gameObject);
            }
            if (tmpBool && inventoryPanel.transform.childCount > 0)
            {
                // After the destroy, the list is one shorter. If tmpI now equals childCount, the
                // removed entry was last and the previous one is selected. Otherwise the entry
                // that moved into tmpI is selected.
                if (inventoryPanel.transform.childCount == tmpI)
                {
                    inventoryPanel.transform.GetChild(tmpI - 1).GetComponent<craftintSystem>().setTmpID();
                }
                else {
                    inventoryPanel.transform.GetChild(tmpI).GetComponent<craftintSystem>().setTmpID();
                }
            }
        }
        // Last entry emptied: the panel texts are cleared and the final entry is destroyed. In
        // every other case the inventory menu is rebuilt through eventCont.
        if (inventoryPanel.transform.childCount == 1 && getEvent.myItem[tmp].Quatity == 0)
        {
            print(inventoryPanel.transform.parent.GetChild(0).name);
            // These are the panel's own children here, because removeitem runs on the panel.
            this.transform.GetChild(0).GetComponent<Text>().text = "";
            this.transform.GetChild(1).GetComponent<Text>().text = "";
            this.transform.GetChild(7).GetComponent<Text>().text = "";
            this.transform.GetChild(5).GetComponent<Text>().text = "";
            DestroyImmediate(inventoryPanel.transform.GetChild(0).gameObject);
        }
        else {
            getEvent.isNormalOpen = false;
            getEvent.updateInventoryMenu(this.gameObject);
        }
    }
}
