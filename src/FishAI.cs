/*
 * Drives one sea creature in a side-on scene. Each frame the creature pushes its Rigidbody forward
 * and eases toward the rotation for its current Direction, with x pinned to 0. Trigger zones
 * report into OnTriggerEnterHelper with a label. "Alert" can switch the fish to chasing a point on
 * WhaleController, which may end in a five-second latch via AttachForSeconds, or it can make the
 * fish swim faster. "MouthArea" and "EatArea" mark the fish eaten and pay score, weight, health
 * and mission progress to GameManager; after that, Update only pulls the body toward the whale's
 * mouth. Collisions and boundary zones pick a new random direction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FishAI : MonoBehaviour {
	public KindOfFish _fishKind;
	public FishState _currentState;
	public Direction _currentDirection;
    Rigidbody _rigid;
    Animator anim;
    public bool isTarget;
    Quaternion _lookRotation;
    Vector3 _direction;
    /// <summary>
    /// Point on the whale that Attack steers toward, chosen per kind in SetFollowPointForAttack. It
    /// stays null if no WhaleController exists at Start, and then Attack does nothing.
    /// </summary>
    GameObject followPositionForAttack;
    [Range(0, 20)]
    public float forwardMovement;

    /// <summary>
    /// Multiplies the forward thrust in HandleStates and Attack; a value of -1 pushes the body
    /// backward along its facing.
    /// </summary>
    public int pivotDirection = 1;
    [Range(0, 5)]
    public float flipRotation = 1.5f;
    [Range(1, 20)]
    public float alertSpeed = 1;
    [Range(3, 50)]
    public int weight = 3;
    [Range(0.1f, 1)]
    public float healthToGive = 0.1f;
   
    /// <summary>
    /// Pitch in degrees used for the four diagonal directions. Down directions draw it from
    /// Random.Range(0, 75) and up directions from Random.Range(0, -75).
    /// </summary>
    float ranDirVal;
    /// <summary>
    /// Time of the last accepted direction change; only read when SwitchDirection is called with
    /// checkTime true.
    /// </summary>
    float nextFlipTime;
    /// <summary>
    /// Non-null only while AttachForSeconds runs, so a second collision cannot start another latch.
    /// </summary>
    Coroutine attachRoutine;
    bool isAttaching;
    /// <summary>
    /// Time the last latch ended, starting at 0. The 5 s check in OnCollisionEnter therefore also
    /// blocks any latch in the first five seconds of game time.
    /// </summary>
    float attachmentTime;
    public bool canAttack;
    bool attack;
    bool isalerted;
    /// <summary>
    /// Time the "Attack" trigger last fired; MouthArea refuses to eat an attacking fish for 2 s
    /// after it.
    /// </summary>
    float attackTime;
    public int scoreValue;
    #region Enum
    public enum Direction { none, left, right, leftup, rightup, leftdown, rightdown }
    public enum FishState { none, swing, attack, bit, idle, die, dieeaten };
    public enum KindOfFish { smallFish, none, cuvier, jellyfish, swordfish,manta,hammershark ,crab};
    #endregion

    // Use this for initialization
    void Start() {
        
        if (_fishKind == KindOfFish.smallFish)
        {
            // Uses the x scale for all three axes, so a scale of (2, 4, 2) becomes a uniform (1,
            // 1, 1).
            transform.localScale = new Vector3(transform.localScale.x / 2, transform.localScale.x / 2, transform.localScale.x / 2);
        }
        SetFollowPointForAttack();
        anim = GetComponent<Animator>();
        _rigid = GetComponent<Rigidbody>();
        // Gives the starting diagonal a pitch matching its up or down side. The int overload of
        // Random.Range excludes the upper bound, so down pitches run 0..74.
        if (_currentDirection == Direction.leftdown || _currentDirection == Direction.rightdown)
        {
            ranDirVal = Random.Range(0, 75);
        }
        else
        {
            ranDirVal = Random.Range(0, -75);
        }
        CheckIsTargeted();

        if(_fishKind == KindOfFish.crab)
        {
            // Lets the crab fall under gravity for one second before it is held at its height.
            Invoke("DisableGravityBy1", 1);
        }

    }
    void DisableGravityBy1()
    {
        _rigid.useGravity = false;
    }
    /// <summary>
    /// Sets isTarget once, when the mission type names this kind. Tuna has no KindOfFish value, so
    /// it is matched by GameObject name. Any other mission type, or no mission, leaves isTarget as
    /// set in the Inspector.
    /// </summary>
    void CheckIsTargeted()
    {
        if(GameData.currentMission == null)
        {
            return;
        }
        switch (GameData.currentMission.missionType)
        {
            case "EatSF":
                if (_fishKind == KindOfFish.smallFish)
                {
                    isTarget = true;
                }
                break;
            case "EatCraps":
                if (_fishKind == KindOfFish.crab)
                {
                    isTarget = true;
                }
                break;

            case "EatSS":
                if (_fishKind == KindOfFish.hammershark)
                {
                    isTarget = true;
                }
                break;
            case "EatMantaF":
                if (_fishKind == KindOfFish.manta)
                {
                    isTarget = true;
                }
                break;
            case "EatSwordF":
                if (_fishKind == KindOfFish.swordfish)
                {
                    isTarget = true;
                }
                break;
            case "EatTunaF":
                if (transform.name.Contains("Tuna"))
                {
                    isTarget = true;
                }
                break;
            case "EatSHF":
                if (_fishKind == KindOfFish.hammershark)
                {
                    isTarget = true;
                }
                break;
        }

    }
	
	// Update is called once per frame
	void Update () {

        // An eaten fish skips steering, attacking and animation and is only drawn toward the mouth
        // until destroyed.
        if (_currentState == FishState.dieeaten)
        {
            DoEatAction();
            return;
        }
        HandleStates();
        Attack();
        HandleAttachment();
        HandleAnimation();
	}

    #region Animation
    void HandleAnimation()
    {
        if (_fishKind == KindOfFish.smallFish)
        {
            anim.speed = 3f;
        }
        // isalerted is only ever set to true in this class, so once alerted a fish keeps the fast
        // swim animation.
        if (isalerted)
        {
            anim.SetFloat("Speed", 1);
        }
        else
        {
            anim.SetFloat("Speed", 0);
        }
        if(_currentState == FishState.dieeaten)
        {
            anim.SetBool("Die", true);
        }
    }
    #endregion

    #region Attack
    void Attack()
    {
        // Runs only after OnAlert set both attack and the attack state. AttachForSeconds switches
        // the state away, which stops the chase.
        if (!attack || _currentState != FishState.attack || followPositionForAttack == null)
        {
            return;
        }
        _direction = (followPositionForAttack.transform.position - transform.position).normalized;
        _lookRotation = Quaternion.LookRotation(_direction);
        // Turns gradually toward the whale point; with flipRotation 1.5 at 60 fps each frame
        // covers 2.5% of the remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime * flipRotation);
        Vector3 pos = new Vector3(0, transform.position.y, transform.position.z);
        transform.position = pos;
        // Force is scaled by mass, so the acceleration is pivotDirection times forwardMovement
        // whatever the mass: forwardMovement 5 and mass 2 give force 10, which is 5 per second
        // squared.
        _rigid.AddForce(transform.forward * pivotDirection *  forwardMovement * _rigid.mass);
    }
    void DoEatAction()
    {
        // Lerp factor 15 * deltaTime is 0.25 at 60 fps, closing a quarter of the gap to the mouth
        // each frame. Jellyfish and crab have no case and stay where they are.
        switch (_fishKind)
        {
            case KindOfFish.smallFish:
                transform.position = Vector3.Lerp(transform.position, WhaleController.instance.mouthPoint.transform.position, 15 * Time.deltaTime);
                Destroy(gameObject, 2);
                break;
            case KindOfFish.cuvier:
                transform.position = Vector3.Lerp(transform.position, WhaleController.instance.mouthPoint.transform.position, 15 * Time.deltaTime);
                Destroy(gameObject, 2);
                break;
            case KindOfFish.swordfish:
                transform.position = Vector3.Lerp(transform.position, WhaleController.instance.mouthPoint2.transform.position, 15 * Time.deltaTime);
                Destroy(gameObject, 2);
                break;
            case KindOfFish.manta:
                transform.position = Vector3.Lerp(transform.position, WhaleController.instance.mouthPoint2.transform.position, 15 * Time.deltaTime);
                Destroy(gameObject, 2);
                break;
            case KindOfFish.hammershark:
                transform.position = Vector3.Lerp(transform.position, WhaleController.instance.mouthPoint.transform.position, 15 * Time.deltaTime);
                Destroy(gameObject, 2);
                break;
        }
    }
    #endregion
    #region States
    void HandleStates()
    {
        // The attack state is steered by Attack instead, and the none state is used while latched,
        // when the parent transform controls placement.
        if (_currentState == FishState.attack || _currentState == FishState.none)
        {
            return;
        }
        _rigid.AddForce(transform.forward * pivotDirection * forwardMovement * _rigid.mass);
        float lookVal = 0;
        if (_fishKind == KindOfFish.manta)
        {
            // Manta models are rolled -90 degrees about z while they swim.
            lookVal = -90;
        }
        switch (_currentDirection)
        {
            case Direction.left:
                // Left faces yaw 0 and right faces yaw 180; the diagonal cases add ranDirVal as
                // pitch to those same yaws.
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, lookVal), (flipRotation * Time.deltaTime));
                break;
            case Direction.right:
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 180, lookVal), (flipRotation * Time.deltaTime));
                break;
            case Direction.leftdown:
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(ranDirVal, 0, lookVal), (flipRotation * Time.deltaTime));
                break;
            case Direction.rightdown:
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(ranDirVal, 180, lookVal), (flipRotation * Time.deltaTime));
                break;
            case Direction.leftup:
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(ranDirVal, 0, lookVal), (flipRotation * Time.deltaTime));
                break;
            case Direction.rightup:
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(ranDirVal, 180, lookVal), (flipRotation * Time.deltaTime));
                break;

        }

        // Pinning x to 0 keeps every fish in the y–z plane the scene plays in.
        Vector3 pos = new Vector3(0, transform.position.y, transform.position.z);
        transform.position = pos;
    }
    #endregion

    #region Collision  
    void OnCollisionEnter(Collision collision)
    {
        // While chasing, latching kinds hold on instead of turning, and only when no latch is
        // running and at least 5 s have passed since the last one ended.
        if (attack && collision.transform.GetComponent<WhaleController>())
        {
            if (_fishKind == KindOfFish.cuvier || _fishKind == KindOfFish.manta || _fishKind == KindOfFish.hammershark)
            {
                if (attachRoutine == null && Time.time >= attachmentTime + 5)
                {
                    attachRoutine = StartCoroutine(AttachForSeconds());
                }
                return;
            }
        }
        // Small fish, jellyfish and crab turn on any collision; the larger kinds skip this.
        if(_fishKind != KindOfFish.cuvier && _fishKind != KindOfFish.swordfish && _fishKind != KindOfFish.manta && _fishKind != KindOfFish.hammershark)
        {
            SwitchDirection(false);
        }
        // Every kind turns on hitting an untagged object that is not another fish, so a small fish
        // hitting one turns twice in the same call.
        if (collision.transform.tag == "Untagged" && !collision.transform.GetComponent<FishAI>())
        {
            SwitchDirection(false);
        }  
    }
    #endregion
    #region Attachment
    void HandleAttachment()
    {
        if (isAttaching)
        {
            // Reapplied every frame while latched; AttachForSeconds sets it back to 0 on release.
            GameManager.instance.biteSpeed = 0.0005f;
            // The fish is parented to the whale point, so easing local position and rotation to
            // zero settles it onto that point. Because forwardMovement is the rate here, a fish
            // sped up by OnAlert settles faster.
            transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, forwardMovement * Time.deltaTime);
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(0,0,0), flipRotation * Time.deltaTime);
        }
    }
    IEnumerator AttachForSeconds()
    {
        // The none state makes HandleStates and Attack skip. Disabling the collider and making the
        // body kinematic stop physics from pulling it off the parent.
        _currentState = FishState.none;
        GetComponent<Collider>().enabled = false;
        isAttaching = true;
        _rigid.isKinematic = true;
        switch (_fishKind)
        {
            case KindOfFish.cuvier:
                transform.parent = WhaleController.instance.cuvierPoint.transform;
                GameManager.instance.LoadBloodContinuouslyBy(WhaleController.instance.cuvierPoint, 15);
                break;
            case KindOfFish.manta:
                transform.parent = WhaleController.instance.mantaPoint.transform;
                GameManager.instance.LoadBloodContinuouslyBy(WhaleController.instance.mantaPoint, 15);
                break;
            case KindOfFish.hammershark:
                transform.parent = WhaleController.instance.hammerPoint.transform;
                GameManager.instance.LoadBloodContinuouslyBy(WhaleController.instance.hammerPoint, 15);
                break;
        }
        // Starts blood at the tail point as well as at the kind's latch point.
        GameManager.instance.LoadBloodContinuouslyBy(WhaleController.instance.tailPoint,8);
        yield return new WaitForSeconds(5);
        GameManager.instance.biteSpeed = 0;
        isAttaching = false;
        // Release restores swing movement and picks a new direction. Clearing attachRoutine allows
        // a later latch, and stamping attachmentTime starts the 5 s, 2 s and 1 s cooldowns read by
        // OnCollisionEnter, OnAlert and MouthArea.
        _currentState = FishState.swing;
        SwitchDirection(false);
        _rigid.isKinematic = false;
        GetComponent<Collider>().enabled = true;
        transform.parent = null;
        attachRoutine = null;
        attachmentTime = Time.time;
    }
    #endregion

    // Here are some functions that get called when the AI rigidbody hits a collider
    #region SwitchDirection
    void SwitchDirection(bool checkTime)
    {
        // With checkTime true, a call within 2 s of the last accepted flip is ignored.
        if(Time.time < nextFlipTime + 2 && checkTime)
        {
            return;
        }
        nextFlipTime = Time.time;
        if(_fishKind == KindOfFish.swordfish || _fishKind == KindOfFish.crab)
        {
            ChooseRandomDirectionLeftOrRight();
        }
        else
        {
            ChooseRandomDirection();
        }
       
    }
    #endregion

    #region ChooseRandomDirection
    void ChooseRandomDirectionLeftOrRight()
    {
        var previousDirection = _currentDirection;
        // The int overload returns 0 or 1. If the pick equals the old direction it calls itself
        // again, so from left the result is always right, and from a diagonal the first pick
        // always counts.
        switch (Random.Range(0, 2))
        {
            case 0:
                _currentDirection = Direction.left;
                break;
            case 1:
                _currentDirection = Direction.right;

                break;

        }
        if (_currentDirection == previousDirection)
        {
            ChooseRandomDirectionLeftOrRight();
        }
    }
    void ChooseRandomDirection()
    {
        // Swordfish and crab only ever swim straight left or right.
        if(_fishKind == KindOfFish.swordfish || _fishKind == KindOfFish.crab)
        {
            ChooseRandomDirectionLeftOrRight();
            return;
        }
        var previousDirection = _currentDirection;
        // Draws one of six directions; a repeat, with odds of 1 in 6, triggers another draw.
        // Diagonal picks redraw their pitch each time.
        switch (Random.Range(0, 6))
        {
            case 0:
                _currentDirection = Direction.left;
                break;
            case 1:
                _currentDirection = Direction.right;

                break;
            case 2:
                ranDirVal = Random.Range(0, 75);
                _currentDirection = Direction.leftdown;

                break;
            case 3:
                ranDirVal = Random.Range(0, 75);
                _currentDirection = Direction.rightdown;
                break;
            case 4:
                ranDirVal = Random.Range(0, -75);
                _currentDirection = Direction.leftup;

                break;
            case 5:
                ranDirVal = Random.Range(0, -75);
                _currentDirection = Direction.rightup;

                break;

        }
        if (_currentDirection == previousDirection)
        {
            ChooseRandomDirection();
        }

    }
    #endregion

   
    void DeactiveAI()
    {
        GetComponent<Collider>().enabled = false;
    }
    void SetFollowPointForAttack()
    {
        if(WhaleController.instance == null)
        {
            return;
        }
        // Fish without their own latch point chase the whale's tail.
        followPositionForAttack = WhaleController.instance.tailPoint;
        switch (_fishKind)
        {           
            case KindOfFish.cuvier:
                followPositionForAttack = WhaleController.instance.cuvierPoint;
                break;
            case KindOfFish.hammershark:
                followPositionForAttack = WhaleController.instance.hammerPoint;
                break;
            case KindOfFish.manta:
                followPositionForAttack = WhaleController.instance.mantaPoint;
                break;
        }
    }
    void OnAlert(Collider collider)
    {
        // Jellyfish ignore the whale entirely.
        if(_fishKind == KindOfFish.jellyfish)
        {
            return;
        }
        isalerted = true;
        // Attackers wait 2 s after a latch ends before chasing again. Otherwise the fish flees,
        // and its speed stays at alertSpeed from then on.
        if (canAttack && Time.time > attachmentTime + 2)
        {
            _currentState = FishState.attack;
            attack = true;
        }
        else
        {
            
            if(_fishKind == KindOfFish.smallFish)
            {
                SwitchDirection(false);
            }          
            forwardMovement = alertSpeed;
        }
    }
    void IgnoreCollider(Collider collider)
    {
       Physics.IgnoreCollision(GetComponent<Collider>(), collider);
        // GetComponentInParent checks the collider's own GameObject first, so this can return the
        // same collider already ignored above.
        if (collider.GetComponentInParent<Collider>())
        {
            Physics.IgnoreCollision(GetComponent<Collider>(), collider.GetComponentInParent<Collider>());
        }
    }
    public void OnTriggerEnterHelper(Collider collider, string kindOfHit)
    {
        switch (kindOfHit)
        {
            case "Attack":
                if (!collider.GetComponent<WhaleController>())
                {
                    return;
                }

                // Plays the bite animation, and the timestamp gives the fish a 2 s window in which
                // MouthArea cannot eat it.
                anim.SetTrigger("Attack");
                attackTime = Time.time;
                break;
            case "MouthArea":
                if (collider.GetComponent<WhaleController>())
                {
                    if (isAttaching)
                    {
                        return;
                    }
                    // && binds tighter than ||, so this reads as canAttack and within 2 s of its
                    // attack, or canAttack and within 1 s of release.
                    if (canAttack && Time.time < attackTime + 2 || canAttack && Time.time < attachmentTime + 1)
                    {
                        return;
                    }
                    // Speed, boost and respawn rewards are gated on the fish not already being
                    // eaten, so repeat entries do not grant them again.
                    if (_fishKind == KindOfFish.swordfish && _currentState != FishState.dieeaten)
                    {
                        GameManager.instance.IncreaseSpeed(weight);
                    }
                    if (_fishKind == KindOfFish.hammershark && _currentState != FishState.dieeaten)
                    {
                       GameManager.instance.IncreaseBoost(weight);
                    }
                    if(_currentState != FishState.dieeaten)
                    {
                        FishPrefabContainer.instance.HandleSpawns();
                    }
                   
                    _currentState = FishState.dieeaten;
                    anim.SetBool("Die", true);
                    if (isTarget)
                    {
                        GameManager.instance.OnMissionValueCollected();
                    }
                    GameManager.instance.IncreaseScoreBy(scoreValue);
                    GameManager.instance.IncreaseWeight(weight);
                    GameManager.instance.IncreaseHealthByPercentBaseOnCurrentHealth(healthToGive);
                    GameManager.instance.LoadBloodContinuouslyBy(WhaleController.instance.bloodPoint, 8);
                    GameManager.instance.ShowText(scoreValue.ToString(), this.transform.position, 0);
                    // Disabling the collider stops further collisions with the eaten fish while
                    // DoEatAction moves it.
                    DeactiveAI();
                 
                }
                break;
            case "EatArea":

                if (collider.GetComponent<WhaleController>())
                {
                    // Only small fish are eaten by this zone; other kinds need MouthArea.
                    if (_fishKind == KindOfFish.smallFish)
                    {
                        if (_currentState != FishState.dieeaten)
                        {
                            FishPrefabContainer.instance.HandleSpawns();
                        }
                        _currentState = FishState.dieeaten;
                        if (isTarget)
                        {
                            GameManager.instance.OnMissionValueCollected();
                        }
                    
                        GameManager.instance.IncreaseScoreBy(scoreValue);
                        GameManager.instance.IncreaseWeight(weight);
                       GameManager.instance.ShowText(scoreValue.ToString(), this.transform.position, 0);
                     
                        GameManager.instance.IncreaseHealthByPercentBaseOnCurrentHealth(healthToGive);
                        GameManager.instance.LoadBloodContinuouslyBy(WhaleController.instance.bloodPoint, 8);
                        DeactiveAI();
                    }
                 
                }

                break;
            case "Alert":

                if (collider.GetComponent<WhaleController>())
                {
                    OnAlert(collider);
                }
                if (collider.GetComponent<FishAI>())
                {
                    if (collider.GetComponent<FishAI>()._fishKind == KindOfFish.smallFish)
                    {
                        // Lets this fish pass through small fish instead of bouncing off them.
                        IgnoreCollider(collider);
                    }
                }

                if (collider.tag == "None" || collider.tag == "Boundary")
                {

                    ranDirVal = Random.Range(0, 75);
                    SwitchDirection(false);
                }

                // Touching the zone tagged "Air" removes the fish at once, without any reward.
                if (collider.tag == "Air")
                {
                    Destroy(gameObject);
                }

                break;
            case "Jelly":
                break;
                }
    }
}
