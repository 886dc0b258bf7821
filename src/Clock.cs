using UnityEngine;
using UnityEngine.UI;

public class Clock : MonoBehaviour {

	private Text timeText;
	private int[] realTime;

	// Use this for initialization
	void Start () {
		timeText = gameObject.GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Queried every frame so the display tracks World's totalTime.
		realTime = GameObject.FindGameObjectWithTag ("World").GetComponent<World> ().GetTime ();
		timeText.text = "Days: " + realTime [0] + "\nHours: " + realTime [1] + "\nMinutes: " + realTime [2];
	}
}
