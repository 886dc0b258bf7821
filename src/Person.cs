/*
 * Villager with three traits, each rolled between 0 and 1 at start. Each option tests
 * charitability, pride or patience against a random roll, changes the player's favor by trait
 * minus roll, and plays a success or failure grunt. Preaching first plays a random priest clip and
 * waits for it to end before rolling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Person : Interactable {

    public enum SocialStanding
    {
        POOR, NOBLE, ARTISAN
    }

    [SerializeField]
    private SocialStanding standing;


    public float charitability;

    public float pride;

    public float patience;

    public System.String name;



    public override Option[] Options
    {
        get
        {
            return new Option[] {
                new Option ("Ask for Donations", () =>
                {                
                    doAction(charitability, "Audio/louder agreeable grunt", "Audio/disgruntled grunt");
                }),
                new Option ("Give Them Money", () =>
                {
                    doAction(pride, "Audio/louder agreeable grunt", "Audio/disgruntled grunt");
                }),
                new Option ("Preach", () =>
                {
                    StartCoroutine(preachHelper());                   
                })
            };
        }
    }

    IEnumerator preachHelper()
    {
                
        AudioSource audioSrc = GetComponent<AudioSource>();
        // The integer overload excludes its maximum, so clip numbers run from 1 to 12.
        int mumbleNum = Random.Range(1, 13);

        audioSrc.clip = Resources.Load<AudioClip>("Audio/priest" + mumbleNum + "a");
        audioSrc.Play();
        // The coroutine runs up to its first yield inside the option's action, which is before
        // handle restores time. Time scale is therefore set here as well, because a scaled
        // WaitForSeconds cannot advance at scale 0.
        Time.timeScale = 1;
        yield return new WaitForSeconds(audioSrc.clip.length);
        doAction(patience, "Audio/louder agreeable grunt", "Audio/disgruntled grunt");
    }



    private void doAction(float attribute, string successAudio, string failureAudio) {
        float roll = Random.Range(0.0f, 1.0f);

        AudioSource src = GetComponent<AudioSource>();
        // An attribute at or above the roll succeeds. For example 0.7 against 0.4 succeeds and
        // adds 0.3 favor, while 0.2 against 0.9 fails and subtracts 0.7.
        string clipName = attribute < roll ? failureAudio : successAudio;
        FindObjectOfType<Player>().favor += attribute - roll;

        src.clip = Resources.Load<AudioClip>(clipName);
        src.Play();
    }

    public override int NumberOfChoices
    {
        get { return Options.Length; }
    }

    // Use this for initialization
    void Start () {
        charitability = Random.Range(0.0f, 1.0f);        
        pride = Random.Range(0.0f, 1.0f);
        patience = Random.Range(0.0f, 1.0f);
    }
    

    // Update is called once per frame
    void Update () {
        this.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(this.transform.position.y * 100) * -1 ;
    }
}
