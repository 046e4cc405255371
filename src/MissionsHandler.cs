/*
 * Maps a mission number to a fixed Mission record holding a title, a progress type key, a target
 * value, and star and coin rewards. GetMission is static and needs no instance. The switch only
 * fills five locals, and the Mission is built once at the end from them. Several numbers share a
 * type key with a different target, such as 2 and 11, which both use EatSF with targets 20 and 40.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Facebook.Unity;
public class MissionsHandler : MonoBehaviour {
    /// <summary>
    /// Any number outside 1 to 16, including 0 and negatives, falls to the default case.
    /// </summary>
    public static void GetMission(int missionNo, out Mission mission)
    {
        // Every case, including default, overwrites all five locals, so these starting values only
        // satisfy definite assignment and never reach the result.
        string title = string.Empty;
        string type = string.Empty;
        int value = 1;
        int starsRew = 1;
        int coinsRew = 1;
        // The title string and the type key are set separately in each case; value is the count or
        // amount the mission's type is measured against.
        switch (missionNo)
        {
            case 1:
                title = "Survive For 1 Minute";
                type = "Survive";
                value = 60;
                starsRew = 100;
                coinsRew = 200;
                break;
            case 2:
                title = "Eat 20 Small Fishes";
                type = "EatSF";
                value = 20;
                starsRew = 120;
                coinsRew = 500;
                break;
            case 3:
                title = "Jump 3 Time";
                type = "Jump";
                value = 3;
                starsRew = 240;
                coinsRew = 720;
                break;
            case 4:
                title = "Eat 10 Craps";
                type = "EatCraps";
                value = 10;
                starsRew = 120;
                coinsRew = 650;
                break;
            case 5:
                title = "Collect 2 Treasure Box";
                type = "CollectT";
                value = 2;
                starsRew = 720;
                coinsRew = 1100;
                break;
            case 6:
                title = "Eat 15 White small Sharks";
                type = "EatSS";
                value = 15;
                starsRew = 400;
                coinsRew = 800;
                break;
            case 7:
                title = "Eat 5 Small Manta Fish";
                type = "EatMantaF";
                value = 5;
                starsRew = 800;
                coinsRew = 1200;
                break;
            case 8:
                title = "Eat 8 Sword Fish";
                type = "EatSwordF";
                value = 8;
                starsRew = 1100;
                coinsRew = 1500;
                break;
            case 9:
                title = "Eat 20 Tuna Fish";
                type = "EatTunaF";
                value = 5;
                starsRew = 550;
                coinsRew = 870;
                break;
            case 10:
                title = "Eat 5 Small Hammer Fish";
                type = "EatSHF";
                value = 5;
                starsRew = 1200;
                coinsRew = 500;
                break;
            // Case 11 reuses case 2's EatSF key at double the target, 40 instead of 20, with
            // rewards of 500 stars and 500 coins.
            case 11:
                title = "Eat 40 Small Fishes";
                type = "EatSF";
                value = 40;
                starsRew = 500;
                coinsRew = 500;
                break;
            case 12:
                title = "Eat 12 Sword Fish";
                type = "EatSwordF";
                value = 12;
                starsRew = 1100;
                coinsRew = 1500;
                break;
            case 13:
                title = "Collect 5 Treasure Box";
                type = "CollectT";
                value = 5;
                starsRew = 720;
                coinsRew = 1100;
                break;
            case 14:
                title = "Eat 15 Craps";
                type = "EatCraps";
                value = 15;
                starsRew = 200;
                coinsRew = 650;
                break;
            case 15:
                title = "Eat 18 White small Sharks";
                type = "EatSS";
                value = 18;
                starsRew = 400;
                coinsRew = 800;
                break;
            case 16:
                title = "Eat 10 Small Manta Fish";
                type = "EatMantaF";
                value = 10;
                starsRew = 1200;
                coinsRew = 1800;
                break;
            // Default matches case 2's title, type and target of 20 but pays 500 stars and 500
            // coins instead of 120 and 500. An unknown number therefore does not reproduce mission
            // 2 exactly.
            default:
                title = "Eat 20 Small Fishes";
                type = "EatSF";
                value = 20;
                starsRew = 500;
                coinsRew = 500;
                break;
        }
        // The out parameter is assigned exactly once, here, on every path through the switch.
        mission = new Mission
        {
            missionTitle = title,
            missionType = type,
            missionValue = value,
            coinsReward = coinsRew,
            starsReward = starsRew
        };
    }
}
