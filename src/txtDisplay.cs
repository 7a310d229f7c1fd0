using UnityEngine;
using UnityEngine.UI;

public class txtDisplay : MonoBehaviour {
    //display the title, the result and the time spent of a search or a hunt in the popup
	public void setString(string title, string text, string time)
	{
		transform.GetChild (0).GetComponent<Text> ().text = title;
		transform.GetChild (1).GetComponent<Text> ().text = text;
		transform.GetChild (2).GetComponent<Text> ().text = time;
	}
}
