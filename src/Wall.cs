using UnityEngine;

public class Wall : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    // Update is called once per frame
    void Update()
    {
        // Multiplies by +3, not -1 like characters, so higher walls draw in front of lower ones.
        this.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(this.transform.position.y * 100) * 3 ;
    }
}
