/*
 * Feeds the cross-platform input manager's Horizontal and Vertical axes into the
 * RotationController on the same GameObject every frame, and caps the frame rate at 60.
 */
using UnityEngine;

public class InputControllerMobile : MonoBehaviour
{
    public TouchScreenVal touchAim;
    public TouchScreenVal touchShoot;
    public TouchScreenVal touchZoom;
    public TouchScreenVal touchJump;
    public TouchScreenVal touchSwitch;
    public Texture2D ImgButton;
    public float TouchSensMult = 0.05f;

    void Start()
    {
        Application.targetFrameRate = 60;
    }

    void Awake()
    {
        RController = GetComponent<RotationController>();
    }

    /// <summary>
    /// Each axis is doubled and then scaled by TouchSensMult, so an axis value of 0.5 becomes 0.5 ×
    /// 2 × 0.05 = 0.05.
    /// </summary>
    void Update()
    {
        // Aim
        RController.Aim(new Vector2(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal") * 2f, UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical") * 2f) * TouchSensMult);
    }

    private RotationController RController;

    private void OnGUI()
    {

    }

}
