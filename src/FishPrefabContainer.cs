/*
 * Spawns waves of fish prefabs into the scene and tracks how many have been spawned and eaten, so
 * new waves keep coming until a cap is passed. Start resets the shared static counters and
 * launches the first wave. Each eaten fish reported through HandleSpawns can launch another wave.
 * A wave is a coroutine that calls LoadFish once per kind, with a fixed count and one-second
 * pauses, while LoadFishByTrigger spawns a named kind inside given y/z bounds. Other code reaches
 * the component through the static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FishPrefabContainer : MonoBehaviour
{

    public Vector2 xBoundary = new Vector2(-340, 340f);
    public Vector2 yBoundary = new Vector2(-49f, 60f);

    /// <summary>
    /// Set in Awake; if several of these components exist, the last one to awake wins.
    /// </summary>
    public static FishPrefabContainer instance;

    public GameObject[] smallFishes;
    public GameObject[] smallFishesSet;
    public GameObject[] hammerShark;
    public GameObject[] tunaFish;
    public GameObject[] jellyFish;
    public GameObject[] swordFish;
    public GameObject[] crabs;
    public GameObject[] mantaFish;
    public GameObject[] curvier;

        
    public SpawnPoint[] smallFishesPoints;
    public SpawnPoint[] sharksPoints;
    public SpawnPoint[] swordFishesPoints;
    public SpawnPoint[] jellyFishesPoints;

    /// <summary>
    /// Static counters are shared by every component and kept across scene loads, which is why
    /// Start zeroes them. The spawned count grows by 48 per full wave (10+3+8+8+8+5+3+3).
    /// </summary>
    public static int numberOfFishesSpawn = 0;
    public static int numberOfFishesEated = 0;
    /// <summary>
    /// The cap is checked only before starting a wave, so the total can pass it. Waves end at 48,
    /// 96, 144 and 192, and since 192 is under 200 a fifth wave brings the count to 240.
    /// </summary>
    private int maxToSpawn = 200;

    public GameObject[] treasures;


    /********Parent objects********/
    
    GameObject _smallFishP;
    GameObject _smallFishSetP;
    GameObject _sharksP;
    GameObject _jellyP;    
    GameObject _swordFishP;
    GameObject _tunasP;
    GameObject _cuvierP;
    GameObject _mantaP;
    GameObject _treasureP;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

        numberOfFishesEated = 0;
        numberOfFishesSpawn = 0;
        LoadFishes();
    }

    /// <summary>
    /// Called once per eaten fish. A new wave starts only when every spawned fish so far has been
    /// eaten and the cap is not yet reached. Because the spawn counter climbs in steps while a wave
    /// runs, eating fast can start a second wave before the first finishes.
    /// </summary>
    public void HandleSpawns()
    {
        numberOfFishesEated++;
        if (numberOfFishesSpawn < maxToSpawn && numberOfFishesEated >= numberOfFishesSpawn)
            StartCoroutine(LoadSomeFishes());
    }


    public void LoadFishes()
    {
        StartCoroutine(LoadSomeFishes());
    }

    IEnumerator LoadSomeFishes()
    {

        // Even a zero wait yields, so the first batch is created after the caller returns rather
        // than during the call.
        yield return new WaitForSeconds(0f);

        LoadFish(smallFishes, 10, smallFishesPoints, _smallFishP, "SmallFish");
        // Each counter update follows its batch, so HandleSpawns sees the total grow over the
        // roughly seven seconds a wave takes.
        numberOfFishesSpawn += 10;
        yield return new WaitForSeconds(1f);

        LoadFish(smallFishesSet, 3, smallFishesPoints, _smallFishSetP, "SmallFishSet");
        numberOfFishesSpawn += 3;
        yield return new WaitForSeconds(1f);

        LoadFish(jellyFish, 8, jellyFishesPoints, _jellyP, "JellyFish");
        numberOfFishesSpawn += 8;
        yield return new WaitForSeconds(1f);

        LoadFish(swordFish, 8, swordFishesPoints, _swordFishP, "SwordFish");
        numberOfFishesSpawn += 8;
        yield return new WaitForSeconds(1f);

        LoadFish(hammerShark, 8, sharksPoints, _sharksP, "SharkFish");
        numberOfFishesSpawn += 8;
        yield return new WaitForSeconds(1f);

        LoadFish(tunaFish, 5, smallFishesPoints, _tunasP, "SharkFish");
        numberOfFishesSpawn += 5;
        yield return new WaitForSeconds(1f);

        LoadFish(curvier, 3, sharksPoints, _cuvierP, "Cuvier");
        numberOfFishesSpawn += 3;
        yield return new WaitForSeconds(1f);

        LoadFish(mantaFish, 3, jellyFishesPoints, _mantaP, "Manta");
        numberOfFishesSpawn += 3;


    }

    /// <summary>
    /// Spawns noOf fish of a kind picked by fishName at random spots in the given bounds. boundaryZ
    /// and boundaryY are (min, max) pairs, and x is always set to zero.
    /// </summary>
    public void LoadFishByTrigger(string fishName, int noOf, Vector2 boundaryZ, Vector2 boundaryY, string name)
    {        

        GameObject parentTo = null;
        GameObject[] fish = null;

        // Names not listed fall to the default and spawn small fishes; "SmallFishes" and
        // "SmallFish" behave the same.
        switch (fishName)
        {
            case "SmallFishes":
                parentTo = _smallFishP;
                fish = smallFishes;
                break;
            case "SmallFish":
                parentTo = _smallFishP;
                fish = smallFishes;
                break;
            case "SmallFishSet":
                parentTo = _smallFishSetP;
                fish = smallFishesSet;
                break;
            case "SwordFish":
                parentTo = _swordFishP;
                fish = swordFish;
                break;

            case "JellyFish":
                parentTo = _jellyP;
                fish = jellyFish;
                break;
            case "Manta":
                parentTo = _mantaP;
                fish = mantaFish;
                break;
            case "Cuvier":
                parentTo = _cuvierP;
                fish = curvier;
                break;
            case "Shark":
                parentTo = _sharksP;
                fish = hammerShark;
                break;

            case "Tuna":
                parentTo = _tunasP;
                fish = tunaFish;
                break;
            case "Crab":
                parentTo = _tunasP;
                fish = crabs;
                break;
            case "Treasure":
                parentTo = _treasureP;
                fish = treasures;
                break;
            default:
                parentTo = _smallFishP;
                fish = smallFishes;
                break;
        }

        //create parent game object
        if (parentTo == null)
        {

            parentTo = new GameObject(name + "P");
            parentTo.transform.position = Vector3.zero;
        }

        // Integer Random.Range excludes its upper end, so any index it returns fits the array, but
        // an empty array for the chosen kind makes the lookup fail. The float ranges for y and z
        // include both ends.
        for (int i = 0; i < noOf; i++)
        {
            int rand = Random.Range(0, fish.Length);
            GameObject f = (GameObject)Instantiate(fish[rand]);
            f.transform.position = new Vector3(
                                                    0,
                                                    Random.Range(boundaryY.x, boundaryY.y),                                                    
                                                    Random.Range(boundaryZ.x, boundaryZ.y)
                                                    );
            f.transform.parent = parentTo.transform;

        }
    }


    /// <summary>
    /// Creates noOf copies. Each copy gets its own random prefab and random spawn point, picked
    /// independently, so one point can receive several fish. Both arrays must be non-empty. A fish
    /// is placed at x = 0 with the point's y and z, ignoring the point's x, then parented under
    /// parentTo.
    /// </summary>
    public void LoadFish(GameObject[] fish, int noOf, SpawnPoint[] spawnPoint, GameObject parentTo, string name)
    {        


        //create parent game object
        if (parentTo == null)
        {

            // With no parent given, an empty object named name + "P" is made at the origin to hold
            // this batch.
            parentTo = new GameObject(name + "P");
            parentTo.transform.position = Vector3.zero;
        }

        for (int i = 0; i < noOf; i++)
        {

            int rand = Random.Range(0, spawnPoint.Length);
            int randomFish = Random.Range(0, fish.Length);

            GameObject f = (GameObject)Instantiate(fish[randomFish]);
            f.transform.position = new Vector3(
                                           0,
                                           spawnPoint[rand].transform.position.y,                                           
                                           spawnPoint[rand].transform.position.z
                                           );

            f.transform.parent = parentTo.transform;

        }

    }
}
