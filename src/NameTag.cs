/*
 * Shows or hides a person's label by setting the alpha of its child Image and Text colors, so the
 * objects stay active, and sets the label's text.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameTag : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void HideNameTag()
    {
        this.GetComponentInChildren<Image>().color = new Color(255, 255, 255, 0);
        this.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 0);
    }

    public void ShowNameTag()
    {
        this.GetComponentInChildren<Image>().color = new Color(255, 255, 255, 255);
        this.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 255);
    }

    public void ChangeName(string name)
    {
        this.GetComponentInChildren<Text>().text = name;
    }
}
