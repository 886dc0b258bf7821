/**
 * World.cs---One class to handle the states of the game world, mainly
 * the passing of time.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class World : MonoBehaviour {

	public float totalTime;// In seconds
	[SerializeField]
	private float dayLength;
	private float timeTracker;
	private bool isDay;
	private Grid worldGrid;

	// Use this for initialization
	void Start () {
		totalTime = 0;
		timeTracker = 0;
		isDay = true;
		worldGrid = this.GetComponent<Grid> ();
	}
	
	// Update is called once per frame
	void Update () {
		// timeTracker resets each dayLength but only sets isDay; day counting comes from
		// totalTime.
		timeTracker += Time.deltaTime;
		totalTime += Time.deltaTime;
		if (timeTracker > dayLength) {
			isDay = false;
			timeTracker = 0;
		}
		this.GetTime ();
	}

	// Returns an int array with day, hours, then minutes
	public int[] GetTime() {
		// Scales so one dayLength of real seconds equals 86400 game seconds; with dayLength 60, 90
		// s gives day 1, hour 12, minute 0.
		float dt = totalTime * (86400f/dayLength);//Calculates normal time in seconds
		int days = (int)(dt / 86400f);
		int hours = (int)((dt - (days * 86400f)) / 3600f);
		int minutes = (int)((dt - (days * 86400f) - (hours * 3600f)) / 60f);
		return new int[] { days, hours, minutes };
	}
}
