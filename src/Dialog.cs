using UnityEngine;

public class Dialog : MonoBehaviour {

    public static GameObject dialogObj;

    // Use this for initialization
    void Start () {
        // Stored before deactivating, because inactive objects cannot be found by tag or type
        // later.
        dialogObj = gameObject;
        gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
