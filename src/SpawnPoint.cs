/*
 * Spawns a batch of a chosen or random fish type when a WhaleController enters this trigger, at
 * most once every ten seconds after the first entry. OnTriggerEnter builds a spawn range from one
 * of four edge marker objects according to spawnDirection. It takes a prefab name from
 * GetFishNameToLoad and passes both, with numberOffish, to FishPrefabContainer.LoadFishByTrigger.
 * Crab and treasure kinds shrink the range to a single point, and a treasure spawner destroys
 * itself one second after firing.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {
	
	public GameObject leftObj;
	public GameObject rightObj;
	public GameObject topObj;
	public GameObject bottomObj;
	
	/// <summary>
	/// Each Vector2 holds a min (x) and max (y) along world Z or Y, filled by OnTriggerEnter just
	/// before the load call.
	/// </summary>
	private Vector2 boundaryZ;
	private Vector2 boundaryY;
	
	/// <summary>
	/// Depth of the spawn band in world units past the marker. It is set to 0 for crab and treasure
	/// before any range is built, so their ranges become single points.
	/// </summary>
	private int maxDistance = 3;
	public int numberOffish;
	
	float spawnTime= 0f;
	
	public enum Direction
	{
		left = 0,
		right = 1,
		top = 2,
		bottom = 3
	}
	
	
	public Direction spawnDirection;
	int firstTimeLoad=0;
	
	
	void OnTriggerEnter(Collider other) {
		
	    // && binds tighter than ||, so this reads: a WhaleController entered, and either more than
	    // ten seconds have passed since the last spawn or nothing has spawned yet.
	    if(Time.time > spawnTime + 10 && other.GetComponent<WhaleController>() != null ||  firstTimeLoad==0 && other.GetComponent<WhaleController>() != null)
		{
		
			if(_fishKind == FishKind.crab || _fishKind == FishKind.treasure)
			{
			 maxDistance = 0;
			}
			
			firstTimeLoad++;
			spawnTime = Time.time;	
			Debug.Log("Loading Fishes");

			switch(spawnDirection)
			{
			// Left and right spread fish over a Z band that starts at the marker (marker z 40
			// gives 40..43) and keep Y at this spawner's height. Top and bottom do the same with Y
			// and fix Z.
			case Direction.left:
					boundaryZ = new Vector2(leftObj.transform.position.z, leftObj.transform.position.z + maxDistance);
					boundaryY = new Vector2(transform.position.y,transform.position.y);
				
					if(_fishKind == FishKind.crab || _fishKind == FishKind.treasure)
					{
						boundaryY = new Vector2(leftObj.transform.position.y, leftObj.transform.position.y + maxDistance);
						boundaryZ = new Vector2(leftObj.transform.position.z, leftObj.transform.position.z + maxDistance);
					}
					break;

				case Direction.right:
					boundaryZ = new Vector2(rightObj.transform.position.z, rightObj.transform.position.z + maxDistance);
					boundaryY = new Vector2(transform.position.y,transform.position.y);
						
					if(_fishKind == FishKind.crab || _fishKind == FishKind.treasure)
					{
						boundaryY = new Vector2(rightObj.transform.position.y, rightObj.transform.position.y + maxDistance);
						boundaryZ = new Vector2(rightObj.transform.position.z, rightObj.transform.position.z + maxDistance);
					}
					break;

				case Direction.top:
					boundaryY = new Vector2(topObj.transform.position.y, topObj.transform.position.y + maxDistance);
					boundaryZ = new Vector2(transform.position.z,transform.position.z);
					if(_fishKind == FishKind.crab || _fishKind == FishKind.treasure)
					{
						boundaryY = new Vector2(topObj.transform.position.y, topObj.transform.position.y + maxDistance);
						boundaryZ = new Vector2(topObj.transform.position.z, topObj.transform.position.z + maxDistance);
					}
					break;

				case Direction.bottom:
					boundaryY = new Vector2(bottomObj.transform.position.y, bottomObj.transform.position.y + maxDistance);
					boundaryZ = new Vector2(transform.position.z,transform.position.z);
					if(_fishKind == FishKind.crab || _fishKind == FishKind.treasure)
					{
						boundaryY = new Vector2(bottomObj.transform.position.y, bottomObj.transform.position.y + maxDistance);
						boundaryZ = new Vector2(bottomObj.transform.position.z, bottomObj.transform.position.z + maxDistance);
					}
					break;
			}
			
			
			// GetFishNameToLoad is called once for each name argument, so for random kinds the two
			// names can differ.
			FishPrefabContainer.instance.LoadFishByTrigger(GetFishNameToLoad(),numberOffish,boundaryZ,boundaryY,GetFishNameToLoad());
			
			if(_fishKind == FishKind.treasure){
				Destroy(this.gameObject,1);
			}
		}
	}
	public enum FishKind
	{
		smallFish =0,
		none =1,
		cuvier =2,
		jellyfish =3,
		swordfish =4,
		manta =5,
		hammershark =6,
		smallFishSet =7,
		tuna =8,
		crab =9,
		treasure =10
	}
	
	public FishKind _fishKind;
	
	private string GetFishNameToLoad()
	{
		// With int arguments Range excludes the top, giving 0..12. Values 10 to 12 fall to the
		// default and also give SmallFishSet, so it comes up four times as often as each other
		// name.
		int randomVal = UnityEngine.Random.Range(0,13);
		string whichFish = "SmallFish";
		// Crab, treasure and smallFishSet always map to a fixed name. Every other kind, including
		// none, gets a random one.
		switch(_fishKind)
		{
			case FishKind.crab:
		return "Crab";
			case FishKind.treasure:
		return "Treasure";
			case FishKind.smallFishSet:
		return "SmallFishSet";
			default:
				
		switch(randomVal)
		{
		case 0:
			whichFish = "SmallFish";
			break;
		case 1:
			whichFish = "Cuvier";
			break;
		case 2:
			whichFish = "JellyFish";
			break;
		case 3:
			whichFish = "SwordFish";
			break;
		case 4:
			whichFish = "Manta";
			break;
		case 5:
			whichFish = "Shark";
			break;
		case 6:
			whichFish = "SmallFishSet";
			break;
		case 7:
			whichFish = "Tuna";
			break;
		case 8:
			whichFish = "Crab";
			break;
		case 9:
			whichFish = "Treasure";
			break;
		default:
			whichFish = "SmallFishSet";
			break;
		}
				return whichFish;
		}
	}

}
