using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Loads the game scene by name; it must be in the build settings.
    /// </summary>
    public void OnMouseClick() {
        SceneManager.LoadScene("GGJ-2018-FirstTestScene");
    }
}
