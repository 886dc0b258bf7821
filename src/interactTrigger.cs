/*
 * Child trigger of the player. It records the last interactable collider entered or stayed in as
 * the player's touching target and shows that person's name tag. Leaving any collider clears the
 * target and hides that person's tag.
 */
using UnityEngine;

public class interactTrigger : MonoBehaviour {

    private Player player;

	// Use this for initialization
	void Start () {
        player = gameObject.GetComponentInParent<Player>();
	}

    void collisionHandler(Collider2D coll)
    {
        if (coll.gameObject.GetComponent<Interactable>() != null)
        {
            player.touching = coll;
            Person p = coll.gameObject.GetComponent<Person>();
            if (p != null)
            {
                p.GetComponentInChildren<NameTag>().ShowNameTag();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        collisionHandler(coll);
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        collisionHandler(coll);
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        // Cleared on leaving any collider, even a non-interactable one or one that is not the
        // current target.
        player.touching = null;
        Person p = coll.gameObject.GetComponent<Person>();
        if (p != null)
        {
            p.GetComponentInChildren<NameTag>().HideNameTag();
        }
    }
}
