using UnityEngine;

public class Slider : MonoBehaviour {

	private Player player;

	// Use this for initialization
	void Start () {
		// Cached once; the player must exist when this starts.
		this.player = FindObjectOfType<Player>();
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log(this.player.GetFavor());
		// Shows favor directly, so the slider's range should cover the -1 to 1 win and lose
		// limits.
		this.gameObject.GetComponent<UnityEngine.UI.Slider>().value = this.player.GetFavor();
	}
}
