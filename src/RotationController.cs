/*
 * Turns a 2D aim direction, set through Aim, into a smoothed local rotation of ObjectToRotate or,
 * when none is set, of this transform. Update accumulates the input into target angles, eases the
 * applied angles toward them by delayMouse, and adds optional shake noise scaled by a breath-hold
 * factor. It then adds a decaying stun pitch, clamps the angles, and applies yaw then pitch on top
 * of the rotation captured in Start. Holdbreath and Stun set those factors from outside.
 */
using UnityEngine;

[AddComponentMenu("Character/InputControllerMobile")]
public class RotationController : MonoBehaviour
{
    public GameObject ObjectToRotate;
    public bool Noise;
    #region RotationNoise
    private float rotationX;
    private float rotationY;
    private float rotationXtemp;
    private float rotationYtemp;
    private Quaternion originalRotation;

    [HideInInspector]
    private Vector2 mouseDirection;

    [HideInInspector]
    public Vector3 direction;
    [HideInInspector]
    public Vector3 rotationDif;
    [HideInInspector]
    public Vector3 positionDif;
    private Vector3 lastRotation;


    // noise
    private float noisedeltaX;
    private float noisedeltaY;

    // Stun Simulator
    private float stunY;
    private Vector3 localCameraPositionTemp;
    private Quaternion localCameraRotationTemp;
    private Vector3 localCameraRotationOffset;

    [HideInInspector]
    public float sensitivityXMult = 1f;
    [HideInInspector]
    public float sensitivityYMult = 1f;
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;
    public float minimumX = -360F;
    public float maximumX = 360F;
    public float minimumY = -60F;
    public float maximumY = 60F;
    public float clamXMin;
    public float clamXMax;
    public float clamYMin;
    public float clamYMax;
    public float delayMouse = 3F;
    public float noiseX = .1F;
    public float noiseY = .1F;
    #endregion
    /// <summary>
    /// breathHolderVal moves a tenth of the way toward this target each frame and scales the noise,
    /// so a target of 0 fades the shake out and 1 restores it.
    /// </summary>
    private float breathHolderValtarget = 1f;
    private float breathHolderVal = 1f;

    void Start()
    {
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }
        if (ObjectToRotate)
        {
            // Captured once in Start, because Update rebuilds the local rotation from this base
            // every frame.
            originalRotation = ObjectToRotate.transform.localRotation;
        }
        else
        {
            originalRotation = transform.localRotation;
        }
    }

    public void CameraForceRotation(Vector3 axis)
    {
        localCameraRotationOffset = axis;
    }

    void FixedUpdate()
    {
        float zoomMult = 0;

        float addToXAxis = 1;
        float addToYAxis = 1.3f;
        float speedAddition2 = 1.3f;

        // With zoomMult at 0, the else branch runs and addToXAxis ends at 0, so xValue is 0.3 and
        // yValue is 0.
        if (zoomMult > 3)
        {
            addToXAxis = 1.8f;
            addToYAxis = 2;
            speedAddition2 = 2f;
        }
        else
        {
            addToXAxis = 1;
            addToYAxis = 1;
            speedAddition2 = 1;
            if (zoomMult <= 1)
            {
                addToXAxis = 0;
            }
        }
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the forced offset decays
        // toward zero at three times that step per call.
        localCameraRotationOffset = Vector3.Lerp(localCameraRotationOffset, Vector3.zero, Time.deltaTime * 3);
        float xValue = Mathf.Cos(Time.fixedTime * 10 * addToXAxis) * 0.3f * speedAddition2;
        float yValue = Mathf.Sin(Time.fixedTime * 5 * addToXAxis) * 0.2f * addToYAxis;
    }

    public void Aim(Vector2 direction)
    {
        mouseDirection = direction;
    }

    /// <summary>
    /// Before the steps below, stunY decays by a twentieth of its value each frame.
    /// </summary>
    void Update()
    {
        //move the stun to its resting position
        stunY += (0 - stunY) / 20;

        //if require noise, add noise to the mouse direction to simulate shakey hands

        if (Noise)
        {
            // The noise moves 1/100 of the way toward cos(time) × a random integer from -10 to 9
            // (the max is excluded) / 5 × noiseX. The step is scaled by timeScale, so it freezes
            // when the game is paused.
            noisedeltaX += (Mathf.Cos(Time.time) * UnityEngine.Random.Range(-10, 10) / 5 * noiseX - noisedeltaX) / 100 * Time.timeScale;
            noisedeltaY += (Mathf.Sin(Time.time) * UnityEngine.Random.Range(-10, 10) / 5 * noiseY - noisedeltaY) / 100 * Time.timeScale;
        }
        else
        {
            noisedeltaX = 0;
            noisedeltaY = 0;
        }

        //rotationX and rotationXTemp are for the X axis. Its 2 value so we can get a smooth rotation with delayMouse
        rotationXtemp += (mouseDirection.x * sensitivityX * sensitivityXMult + noisedeltaX * breathHolderVal);
        rotationYtemp += (mouseDirection.y * sensitivityY * sensitivityYMult + noisedeltaY * breathHolderVal);
        // Example: with delayMouse 3 and a target 9 degrees ahead, the applied angle moves 3
        // degrees this frame, then 2, then about 1.3.
        rotationX += (rotationXtemp - rotationX) / delayMouse * Time.timeScale;
        rotationY += (rotationYtemp - rotationY) / delayMouse * Time.timeScale;

        // The target is reset along with the angle, so input pushed past a limit is dropped
        // instead of building up and delaying the turn back.
        if (rotationX >= clamXMax)
        {
            rotationX = clamXMax;
            rotationXtemp = clamXMax;
        }


        if (rotationX <= clamXMin)
        {
            rotationX = clamXMin;
            rotationXtemp = clamXMin;
        }
             rotationX = ClampAngle(rotationX, minimumX, maximumX, clamXMin, clamXMax);
             // Both the applied pitch and its target pass through ClampAngleY, so the accumulated
             // target stays bounded too.
             rotationY = ClampAngleY(rotationY, minimumY, maximumY, clamYMin, clamYMax);
             rotationYtemp = ClampAngleY(rotationYtemp, minimumY, maximumY, clamYMin, clamYMax);

            Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
            // stunY is added after clamping, so a stun can tilt the view past maximumY until it
            // decays.
            Quaternion yQuaternion = Quaternion.AngleAxis(rotationY + stunY, Vector3.left);
        
        if (ObjectToRotate)
        {
            // Yaw is applied before pitch, so the pitch turns about the already-yawed left axis
            // and adds no roll.
            ObjectToRotate.transform.localRotation = originalRotation * xQuaternion * yQuaternion;
        }
        else
        {
            transform.localRotation = originalRotation * xQuaternion * yQuaternion;
        }
        breathHolderVal += (breathHolderValtarget - breathHolderVal) / 10;
    }

    public void Holdbreath(float val)
    {
        breathHolderValtarget = val;
    }

    /// <summary>
    /// Sets the pitch kick directly. Update then decays it, so 10 becomes 9.5 and then 9.025.
    /// </summary>
    public void Stun(float val)
    {
        stunY = val;
    }

    /// <summary>
    /// Clamps to clamXMin..clamXMax first and then to min..max, so the narrower range wins.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max, float clamXMin, float clamXMax)
    {
        if (angle < clamXMin)
            angle = clamXMin;
        if (angle > clamXMax)
            angle = clamXMax;

        return Mathf.Clamp(angle, min, max);
    }

    private static float ClampAngleY(float angle, float min, float max, float clamYMin, float clamYMax)
    {
        // An angle outside clamYMin..clamYMax is pushed to ±360 and then clamped by min and max.
        // For example, with clamYMin -30 and minimumY -60, an angle of -40 ends at -60.
        if (angle < clamYMin)
            angle = -360;
        if (angle > clamYMax)
            angle = 360;

        return Mathf.Clamp(angle, min, max);
    }
}
