/*
 * Spawns the configured number of villagers at start. Each picks a prefab group at random, is
 * placed on a tilemap cell away from the church and spaced from the others, and gets a hidden name
 * tag with a random name from a text resource. The spawned list is kept so shuffePeople can move
 * the same people to fresh positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class PersonFactory : MonoBehaviour {

    [SerializeField]
    private GameObject[] artisans;

    [SerializeField]
    private GameObject[] peaseants;

    [SerializeField]
    private GameObject[] nobles;

    [SerializeField]
    private int totalNumberOfPeople;

    private List<GameObject> people;



    // Use this for initialization
    void Start()
    {

        people = createPeople();
    }

    private List<GameObject> createPeople()
    {

        List<GameObject> ret = new List<GameObject>();

        TextAsset personNames = Resources.Load<TextAsset>("names");
        string[] names = personNames.text.Split('\n');
        List<Vector2> positons = randomVectorList(totalNumberOfPeople);

        for (int i = 0; i < totalNumberOfPeople; i++)
        {
            float r = UnityEngine.Random.Range(0f, 1f);

            GameObject obj;
            // With r uniform over 0 to 1, about 30% come from artisans, 30% from peaseants and 40%
            // from nobles. For example r = 0.45 takes the second branch.
            if (r <= .3)
            {
                obj = randElem(artisans);
            }
            else if (r <= .6)
            {
                obj = randElem(peaseants);
            }
            else {
                obj = randElem(nobles);
            }

            GameObject child = (Instantiate(Resources.Load("NameTag")) as GameObject);
            NameTag tag = child.GetComponent<NameTag>();
            GameObject instance = Instantiate(obj, positons[i], Quaternion.identity);
            ret.Add(instance);

            // Parenting first and then setting localPosition places the tag 0.12 units above the
            // person's pivot.
            child.transform.parent = instance.transform;
            child.transform.localPosition = new Vector2(0, 0.12f);

            instance.GetComponent<Person>().name = randElem(names);

            tag.ChangeName(instance.GetComponent<Person>().name);
            tag.HideNameTag();
            
        }

        return ret;
    }

    public void shuffePeople() {
        List<Vector2> newPositions = randomVectorList(totalNumberOfPeople);

        for (int i = 0; i < totalNumberOfPeople; i++)
        {
            // Indexes people up to totalNumberOfPeople, so that count must match the list built in
            // Start.
            people[i].transform.position = newPositions[i];
        }
    }

    private List<Vector2> randomVectorList(int n) {
        // Uses rejection sampling: a candidate is kept only if it is at least 3 units from every
        // accepted point. When a slot's attempt counter reaches 100, all accepted points are
        // cleared and filling starts over.
        float minDist = 3;

        List<Vector2> ret = new List<Vector2>();

        while(ret.Count < n) {
            int countDown = 0;
            do
            {
                Vector2 newRand = randomVectorAwayFromChurch();
                bool added = true;

                foreach (Vector2 v in ret) {
                    float dist = Vector2.Distance(newRand, v);
                    if (dist < minDist ) {
                        added = false;
                        break;
                    }
                }

                if (added) {
                    ret.Add(newRand);
                    break;
                }
                else if (countDown == 100) {
                    ret.Clear();
                }

                countDown++;
            } while (true);
        }

        return ret;
    }

    private Vector2 randomVectorAwayFromChurch()
    {
        Church church = FindObjectOfType<Church>();
        Vector3 churchLoc = church.transform.position;
        Vector2 churchSize = church.GetComponent<Renderer>().bounds.size;

        // The church's larger bounds dimension becomes the exclusion radius around its position.
        // For example, bounds of 4 by 6 keep people at least 6 units away.
        float maxSize = Mathf.Max(churchSize[0], churchSize[1]);

        Debug.Log("max dim: " + maxSize);

        Vector2 newPosition;
        do
        {
            newPosition = randomVector();
        } while (Vector2.Distance(newPosition, churchLoc) < maxSize);
        
        return newPosition;
    }

    private Vector2 randomVector() {
        Tilemap tm = FindObjectOfType<Tilemap>();
        BoundsInt bounds = tm.cellBounds;

        // This is the integer overload, so coordinates are whole cell numbers and xMax and yMax
        // are never returned.
        return new Vector2(UnityEngine.Random.Range(bounds.xMin, bounds.xMax), UnityEngine.Random.Range(bounds.yMin, bounds.yMax));
    }

    private T randElem<T>(T[] array) {
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    // Update is called once per frame
    void Update()
    {
    }
}
