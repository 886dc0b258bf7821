/*
 * Checks the world's day counter each physics step and runs a night transition when the counter
 * increases. The transition turns on the black screen, tolls a bell and resets the church, the
 * player and the people. It then pauses the game for the bell clip's length minus two seconds of
 * real time. Finally it clears the screen, resumes time and plays a rooster clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DayManager : MonoBehaviour {

    private int oldDay;

    private World world;

    [SerializeField]
    private GameObject blackScreen;

	// Use this for initialization
	void Start () {
        world = FindObjectOfType<World>();
        oldDay = world.GetTime()[0];
        blackScreen.SetActive(false);

    }
	
	// Update is called once per frame
	void FixedUpdate () {
        int newDay = world.GetTime()[0];

        if (newDay > oldDay)
        {
            blackScreen.SetActive(true);
            StartCoroutine(bellHelper());
        }
         
        oldDay = newDay;
	}

    IEnumerator bellHelper() {
        GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/Single Bell Toll");
        GetComponent<AudioSource>().Play();

        FindObjectOfType<Church>().reset();
        FindObjectOfType<Player>().resetPosition();
        FindObjectOfType<PersonFactory>().shuffePeople();
        Time.timeScale = 0;
        // A realtime wait is required because timeScale is 0 here, and a scaled wait would never
        // finish.
        yield return new WaitForSecondsRealtime(GetComponent<AudioSource>().clip.length-2);
        blackScreen.SetActive(false);
        Time.timeScale = 1;
        GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/rooster crow");
        GetComponent<AudioSource>().Play();
    }
}
