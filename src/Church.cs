/*
 * Offers one interaction that can be used once until reset. While the sign is not posted, the
 * option list holds one entry. That entry marks the sign posted, plays the attached audio, swaps
 * in the posted sprite and shifts the player's favor by a random amount. After that the list is
 * empty until reset restores the plain sprite.
 */
using UnityEngine;

public class Church : Interactable {

    private bool signPosted = false;

    public override Option[] Options
    {
        get
        {
            if (signPosted) {
                return new Option[] { };
            }
            return new Option[] {
                new Option ("Nail Declaration", () =>
                {
                    signPosted = true;
                    this.GetComponent<AudioSource>().Play();
                    Sprite postSprite = Resources.Load<Sprite>("chathedral_posted");
                    Debug.Log(postSprite);
                    this.GetComponent<SpriteRenderer>().sprite = postSprite;
                    // The float Random.Range gives a value from -0.1 to 0.3, so favor rises in
                    // about three quarters of cases and can drop by at most 0.1.
                    FindObjectOfType<Player>().favor += Random.Range(-.1f, .3f);

                })
            };
        }
    }


    public override int NumberOfChoices
    {
        get { return Options.Length; }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Negating y times 100 puts objects lower on screen in front, for example y = 1.234 gives
        // sorting order -123.
        this.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(this.transform.position.y * 100) * -1 ;
    }

    public void reset() {


        signPosted = false;
        Sprite regularSprite = Resources.Load<Sprite>("chathedral");
        this.GetComponent<SpriteRenderer>().sprite = regularSprite;
    }
}
