/*
 * Plain data holder for minimum and maximum speed, boost and size, with no behavior.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerFeatures {

    public float minSpeed;
    public float maxSpeed;
    public float minBoost;
    public float maxBoost;
    public float maxSize;
    public float minSize;
}
