/*
 * Plain data for one mission: title, type, value, and coin and star rewards.
 */
using UnityEngine;

public class Mission
{
    public string missionTitle;
    public string missionType;
    public int missionValue;
    public int coinsReward;
    public int starsReward;
}
