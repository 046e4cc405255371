/*
 * Drives the player whale in the Y-Z plane from joystick input, using stats that GameData stores
 * for thisPlayerNo. Start caches the Animator, Rigidbody and camera follower, then
 * SetPlayerFeatures parses speed, boost and size, and AdjustDrag sets drag from speed. Each Update
 * applies a capped push, pins x to zero, turns the parent toward the input and faces lookObj. The
 * trigger callbacks switch currentState between water, air and none, and Update reads that state
 * to turn gravity on or off.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class WhaleController : MonoBehaviour 
{
	public WhaleState currentState = WhaleState.water;

	public static WhaleController instance;
	void Awake()
	{
		// The last WhaleController to run Awake becomes the static instance.
		instance = this;
	}
	
	public enum WhaleState
	{
		none =0,
		air =1,
		water =2
	}
	public GameObject mouthPoint;
	public GameObject tailPoint;
	public GameObject cuvierPoint;
	public GameObject bloodPoint;
	public GameObject mouthPoint2;
	public GameObject mantaPoint;
	public GameObject hammerPoint;
	
	public GameObject lookObj;
	
	[Range(0F,3F)]
	public float speed=5;
	Animator anim;

 	[Range(1F,3F)]
	public float boostSpeed=1;
	
	[Range(1F,3F)]
	public float boostForce=1;
	[Range(0F,100F)]
	public float forceSpeed=5;
	
	private float[] dragValue = new float[8]{2f,2f,3f,4f,5f,6f,7f,8f}; 
	
	public int pivotPoint=1;
	
	void Start()
	{
		anim = GetComponent<Animator>();	
		followCam = FindObjectOfType<FollowFish>();
		_rigid = GetComponent<Rigidbody>();
		SetPlayerFeatures();
	}
	
	public GameObject parentObj;
	Rigidbody _rigid;
	FollowFish followCam;
	
	public int thisPlayerNo = 1;
	
	public void SetPlayerFeatures()
	{
		// float.Parse throws if the stored text is not a number.
		forceSpeed =  float.Parse(GameData.GetPlayer("Speed",thisPlayerNo));
		boostSpeed = float.Parse(GameData.GetPlayer("Boost",thisPlayerNo));
		
		
		float size = float.Parse(GameData.GetPlayer("Size",thisPlayerNo));
		transform.localScale = new Vector3(size,size,size);
			
		AdjustDrag();
	}
	
	public void IncreaseSizeToMax()
	{
		PlayerFeatures features =	GameData.GetPlayerFeature(thisPlayerNo);
		iTween.ScaleTo(gameObject, iTween.Hash("x",features.maxSize,"y",features.maxSize,"z",features.maxSize, "time",1, "easeType", iTween.EaseType.easeInSine));

	}
	
	
	float currentDrag =2f;
	/// <summary>
	/// Maps forceSpeed to drag: 24 and up gives 6, 20 gives 5, 15 gives 4, 10 gives 3 and 5 gives
	/// 2. Below 5 the default of 2 stays.
	/// </summary>
	void AdjustDrag()
	{
		_rigid.drag = 2f;
		
		if(forceSpeed >= 24)
		{
			_rigid.drag = dragValue[5];
		}
		else if(forceSpeed >= 20)
		{
			_rigid.drag = dragValue[4];
			
		}else if(forceSpeed >= 15)
		{
			_rigid.drag = dragValue[3];
		} 
		else if(forceSpeed >= 10)
		{
			_rigid.drag = dragValue[2];
		}
		
		 else if(forceSpeed >= 5)
		{
			_rigid.drag = dragValue[1];
		}
		
		currentDrag = _rigid.drag;
	}
	
	public void SetPlayerFeatures(string what)
	{
		switch(what)
		{

			
			case "Speed":
				forceSpeed =  float.Parse(GameData.GetPlayer("Speed",thisPlayerNo));
				AdjustDrag();
				break;
			case "Boost":	
				boostSpeed = float.Parse(GameData.GetPlayer("Boost",thisPlayerNo));
				break;
			case "Size":	
				float size = float.Parse(GameData.GetPlayer("Size",thisPlayerNo));
				// Size is applied only when it does not exceed the current scale, so this call can
				// shrink the whale but never grow it.
				if(size <= transform.localScale.x)
				{
					transform.localScale = new Vector3(size,size,size);
				}
				break;
		}
			
	}
	
	public void IncreaseBoostSpeed(int val)
	{
		// Divides by 1000f, so an int of 250 adds 0.25.
		boostSpeed += val/1000f;
	}
	
	public void IncreaseForceSpeed(int val)
	{
		forceSpeed += val/1000f;
	}
	
    public bool isDie=false;
	
	int jumpCount=0;
	
	void Update () {
		
		if(isDie)
		{
			_rigid.useGravity = true;
			anim.SetBool("Die",true);
			parentObj.transform.rotation = Quaternion.Lerp(parentObj.transform.rotation,Quaternion.Euler(0,0,180),speed * Time.deltaTime);
			return;
		}
		
		float xVal = CrossPlatformInputManager.GetAxis("Horizontal") * pivotPoint;
		float yVal = CrossPlatformInputManager.GetAxis("Vertical") * pivotPoint;
		
		anim.SetFloat("Speed",xVal + yVal );
		
		
		if(currentState == WhaleState.air)
		{
			yVal = 1	;
			_rigid.useGravity = true;
		}
		else if(currentState == WhaleState.none)
		{
			if(yVal >0)
			{
				yVal = 0;
			}
			
			_rigid.useGravity = true;
		}
		else if(currentState != WhaleState.air)
		{
			_rigid.useGravity = false;
		}
		
		float speedValue = (xVal + yVal)* speed;
		
		// Any nonzero input becomes a fixed positive 1.5, losing both its size and its sign, so
		// every push has the same strength.
		if(speedValue!=0)
		speedValue = 1.5f;
		
		if(_rigid.velocity.magnitude < 8)
		{
		_rigid.AddForce(GetComponent<Camera>().transform.forward * -speedValue * pivotPoint * _rigid.mass * forceSpeed *  boostSpeed * boostForce);
		}
		
		// Setting x to zero each frame keeps the whale in the Y-Z plane whatever forces act on it.
		Vector3 pos = new Vector3(0,transform.position.y,transform.position.z);
		transform.position = pos;
		
		if(xVal!=0 || yVal!=0)
		{	
			AdjustDrag();

			parentObj.transform.rotation = Quaternion.Lerp(parentObj.transform.rotation,Quaternion.Euler(getClampValueY(yVal),getClampValueX(xVal),0),speed * Time.deltaTime);
		  }else if(xVal==0 && yVal==0)
		  {
			_rigid.drag = 5f;
		  }
		
		transform.LookAt(lookObj.transform);
	}
	
	/// <summary>
	/// Turns horizontal input into a yaw angle. With pivotPoint 1, 0.5 gives -180*0.6 = -108, above
	/// 0.8 gives -180, -0.5 gives 180+108 = 288, -0.8 or below gives 0, and 0 gives 198.
	/// </summary>
	float getClampValueX(float val)
	{
		if(val > 0)
		{
			if(val > 0.8f)
			{
				return -180 * pivotPoint;
			}
			
			return -180 * (val + 0.1f)  * pivotPoint;
		
		}else 
		{
			if(val > -0.8f)
				return (180 + -180 * (val - 0.1f))  * pivotPoint;
				
			return (0) * pivotPoint;

		}
		
	}
	
	float getClampValueY(float val)
	{
		// Pitch is 90 per unit of input, moved 0.1 away from zero: 1 gives 90.1, -1 gives -90.1
		// and 0 gives -0.1.
		if(val>0)
		return 90 * val + 0.1f;
		
		return 90 * val - 0.1f;
	}
	
	
	public void OnCollisionEnter(Collision collision)
	{
	}
	
	public void OnTriggerStay(Collider other)
	{
			
		// This runs on every physics step inside the volume, so effects fire only when the state
		// changes.
		if(other.tag == "Water" && currentState != WhaleState.water)
		{
			GameManager.instance.LoadWaterEffectAtIn();
			GameManager.instance.PlayWaterJumpSound();
			currentState = WhaleState.water;
		}
		else if(other.tag == "Air")
		{
			if(currentState != WhaleState.air)
			{
				currentState = WhaleState.air;
				GameManager.instance.LoadWaterEffectAtOut();
				
				// Leaving the water faster than 3 adds a push of 50 times mass along the camera's
				// backward axis, scaled by pivotPoint.
				if(_rigid.velocity.magnitude > 3)
				{
				_rigid.AddForce(GetComponent<Camera>().transform.forward * pivotPoint * -50 * _rigid.mass);
				}
					
			}
			
		}
		else if(other.tag == "None")
		{
			if(currentState != WhaleState.none)
			{
				currentState = WhaleState.none;
				_rigid.AddForce(GetComponent<Camera>().transform.forward * pivotPoint * 5 * _rigid.mass);
			}
			
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Air")
		{		
			if(_rigid.velocity.magnitude > 3)
			{
				// Only fast entries count, and WhaleIsJump runs on every second counted entry, for
				// example on counts 2 and 4.
				jumpCount++;
				Debug.Log("Its Count");
				if(jumpCount%2==0)
				GameManager.instance.WhaleIsJump();
			}
		
		}
	}
	
	public GameObject treasureObj;
	
	public void OnTreasureCollect()
	{
		// Scales up only while the treasure's local x is exactly 0.
		if(treasureObj.transform.localPosition.x==0)
		{
			iTween.ScaleTo(treasureObj,iTween.Hash("x",0.7561634,"y",0.7561634,"z",0.7561634, "time",1, "easeType", iTween.EaseType.easeInSine));
		}
	}
	

	
	
	public void OnTriggerEnterHelper(Collider other,string kindOfHit)
	{
		switch(kindOfHit)
		{
			case "EatArea":
				if(other.GetComponent<FishAI>()!=null)
				{
					GameManager.instance.PlayAttackSound();
					anim.SetTrigger("Attack");
					// Passes the whale's own collider and the same kind, so the fish's handler
					// gets the whale as the other side of the hit.
					other.GetComponent<FishAI>().OnTriggerEnterHelper(GetComponent<Collider>(),kindOfHit);
				}
			
			break;
			
			case "AiAlert":
			break;
			
				
		}
		
	}
}
