/*
 * Holds static counters for three ideology tracks, and Game saves and loads them. Reset zeroes the
 * counters and their costs. Update recomputes Count as their sum every frame. nameChange turns
 * each counter into the label shown for that track.
 */
using UnityEngine;
using UnityEngine.UI;

/* This opens up choices to the player about its ruling ideology
 * which can be anywhere between communism and facism
*/

public class Ideology : MonoBehaviour {
	public static float capitalismCost;
	public static float socialismCost;
	public static float nationalismCost;
	public static int capitalismCount;
	public static int socialismCount;
	public static int nationalismCount;
	public Text nationalismName;
	public Text capitalismName;
	public Text socialismName;
	public int Count;
	public static Ideology instance;
	
	void Awake(){
		instance = this;
	}
	
	public void Reset(){
		capitalismCost = 0.0f;
		socialismCost = 0.0f;
		nationalismCost = 0.0f;
		capitalismCount = 0;
		socialismCount = 0;
		nationalismCount = 0;
	}
	
	void Update(){
		Count = capitalismCount + socialismCount + nationalismCount;
	}
	
	/// <summary>
	/// Each track has three bands: 0–4 gives the first label, 5–8 the second, and 9 or more the
	/// third. For example, socialismCount 7 gives "SOCIALIST".
	/// </summary>
	public void nameChange(){
		if(capitalismCount < 5){
			capitalismName.text = "CONSERVATIVE";
		}else if(capitalismCount < 9){
			capitalismName.text = "CAPITALIST";
		}else{
			capitalismName.text = "OLIGARCHY";
		}
		
		if(socialismCount < 5){
			socialismName.text = "LIBERAL";
		}else if(socialismCount < 9){
			socialismName.text = "SOCIALIST";
		}else{
			socialismName.text = "COMMUNIST";
		}
		
		if(nationalismCount < 5){
			nationalismName.text = "PATRIOTIC";
		}else if(nationalismCount < 9){
			nationalismName.text = "NATIONALIST";
		}else{
			nationalismName.text = "FACIST";
		}
	}// nameChange
}//class
