/*
 * Plays the win animation. Once elapsed time passes 20/3 of the clip's length, it sets the
 * animator's transition flag. It then grows the x and y scale by 3 per second and moves the object
 * up 1 unit per second until x scale reaches 20.
 */
using UnityEngine;

public class animationControllerWin : MonoBehaviour {

    [SerializeField]
    private AnimationClip animat;

    private Animator ani;
    private Transform trans;

    private float time;
    private int tics;

    private bool hasWings = false;

	// Use this for initialization
	void Start () {
        Time.timeScale = 1;
        trans = GetComponent<Transform>();
        ani = GetComponent<Animator>();
        hasWings = false;
    }
	
	// Update is called once per frame
	void Update () {
        tics++;
        time += Time.deltaTime;
        if (time > animat.length * (20.0/3.0))
        {
            ani.SetBool("transition", true);
            hasWings = true;
        }
        if (hasWings) { 
        if (trans.localScale.x < 20) {
                trans.localScale = new Vector3(trans.localScale.x + 3 * Time.deltaTime, trans.localScale.y + 3 * Time.deltaTime, 0);
                trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y + Time.deltaTime, 0);
        }
        }
    }
}
