// Stand-in for the outside input code that the scripts use: CrossPlatformInputManager of Unity's
// Standard Assets reads the engine's Input axes, which the host sets as the joystick; TouchScreenVal
// is the touch-area type of a mobile input kit that InputControllerMobile's unused fields name.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => UnityEngine.Input.GetAxis(name);
    }
}

public class TouchScreenVal { }
