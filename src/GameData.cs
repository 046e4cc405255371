/*
 * Stores the game's save data in PlayerPrefs behind static getters and setters, and holds the
 * fixed stat ranges of each playable fish. Player stats, the origin screen and unlock flags are
 * kept as strings. Mission and player numbers, coins, stars, high score and gems are kept as ints.
 * GetPlayer reads a stat and seeds it from GetPlayerFeature's minimum the first time, and
 * SetPlayer overwrites it later.
 */
using UnityEngine;

public class GameData : MonoBehaviour {

    public static Mission currentMission;
    /// <summary>
    /// Built during static initialization from the tier-1 ranges, before any save data is read.
    /// </summary>
    public static PlayerFeatures currentPlayer = GameData.GetPlayerFeature(1);
    
    public static void SetCurrentMissionNo(int val)
    {
        PlayerPrefs.SetInt("CurrentMissionNo", val);
    }

    public static int GetCurrentMissionNo()
    {
        return PlayerPrefs.GetInt("CurrentMissionNo", 1);
    }

    /// <summary>
    /// Returns fixed ranges for players 1 to 5, where max size and speed grow with the number. Any
    /// other number gets the default branch, whose sizes are smaller than tier 1. The object
    /// created first is always replaced by a branch.
    /// </summary>
    public static PlayerFeatures GetPlayerFeature(int playerNo)
    {
        PlayerFeatures p = new PlayerFeatures();

        switch (playerNo)
        {
            case 1:
                p = new PlayerFeatures
                    {
                        minBoost = 1f,
                        maxBoost = 3f,
                        minSize = 0.3f,
                        maxSize = 0.4f,
                        minSpeed = 7f,
                        maxSpeed = 13f
                    };
                break;
            case 2:
                p = new PlayerFeatures
                    {
                        minBoost = 1f,
                        maxBoost = 3f,
                        minSize = 0.3f,
                        maxSize = 0.5f,
                        minSpeed = 10f,
                        maxSpeed = 18f
                    };
                break;
            case 3:
                p = new PlayerFeatures
                    {
                        minBoost = 1f,
                        maxBoost = 3f,
                        minSize = 0.3f,
                        maxSize = 0.6f,
                        minSpeed = 13f,
                        maxSpeed = 20f
                    };
                break;
            case 4:
                p = new PlayerFeatures
                    {
                        minBoost = 1f,
                        maxBoost = 3f,
                        minSize = 0.3f,
                        maxSize = 0.7f,
                        minSpeed = 18f,
                        maxSpeed = 24f
                    };
                break;
            case 5:
                p = new PlayerFeatures
                    {
                        minBoost = 1f,
                        maxBoost = 3f,
                        minSize = 0.3f,
                        maxSize = 0.75f,
                        minSpeed = 20f,
                        maxSpeed = 30f
                    };
                break;
            default:
                p = new PlayerFeatures
                {
                    minBoost = 1f,
                    maxBoost = 3f,
                    minSize = 0.2f,
                    maxSize = 0.3f,
                    minSpeed = 8f,
                    maxSpeed = 12f
                };
                break;
        }

        return p;

    }

    /// <summary>
    /// Stats live under keys like "Player2Speed". On the first read for player 2 the value is
    /// empty, so the minimum speed 10 is written and returned as "10"; later reads return whatever
    /// was stored. An unknown stat name seeds "0", and a stored empty string counts as missing and
    /// is reseeded.
    /// </summary>
    public static string GetPlayer(string what, int playerNo)
    {

        PlayerFeatures p = GameData.GetPlayerFeature(playerNo);

        float def = 0f;

        switch (what)
        {
            case "Speed":
                def = p.minSpeed;
                break;
            case "Size":
                def = p.minSize;
                break;
            case "Boost":
                def = p.minBoost;
                break;
        }            

        if (PlayerPrefs.GetString("Player" + playerNo + "" + what, "") == "")
        {
            // Floats are turned into text with the current culture's formatting, so callers
            // parsing them back rely on that same format.
            PlayerPrefs.SetString("Player" + playerNo + "" + what, def + "");
            return def + "";
        }
        else
            return PlayerPrefs.GetString("Player" + playerNo + "" + what);


    }

    public static void SetComeFrom(string val)
    {
        PlayerPrefs.SetString("ComeFrom", val);
    }    

    public static string GetComeFrom()
    {
        // Returns an empty string when nothing was saved.
        return PlayerPrefs.GetString("ComeFrom");
    }

    public static void SetPlayer(string what, int playerNo, float val)
    {
        PlayerPrefs.SetString("Player" + playerNo + "" + what, val + "");
    }

    public static int GetCurrentPlayerNo()
    {
        return PlayerPrefs.GetInt("CurrentPlayerNo", 1);
    }

    public static void SetCurrentPlayerNo(int PlayerNo)
    {
        PlayerPrefs.SetInt("CurrentPlayerNo", PlayerNo);
    }   

    public static void SetCoins(int val)
    {
        PlayerPrefs.SetInt("Coins", val);
    }

    public static int GetCoins()
    {
        // Coins, stars, high score and mission gems read 0 when never saved.
        return PlayerPrefs.GetInt("Coins");
    }

    public static void SetStars(int val)
    {
        PlayerPrefs.SetInt("Stars", val);
    }

    public static int GetStars()
    {
        return PlayerPrefs.GetInt("Stars");
    }

    public static void SetHighScore(int val)
    {
        PlayerPrefs.SetInt("HighScore", val);
    }

     public static int GetHighScore()
    {
        return PlayerPrefs.GetInt("HighScore");
    }

     public static void SetMissionGems(int missionNo, int noOfGems)
     {
         PlayerPrefs.SetInt("Mission" + missionNo + "Gems",  noOfGems);
     }

     public static int GetMissionGems(int missionNo)
     {
         return PlayerPrefs.GetInt("Mission" + missionNo + "Gems");
     }
      /// <summary>
      /// Mission 1 is unlocked even with no saved flag. Other missions need the exact string
      /// "true", so any other value written through SetMissionUnlockTo, such as "True", leaves them
      /// locked.
      /// </summary>
      public static bool IsMissionUnlock(int missionNo)
     {

         if (missionNo == 1 || PlayerPrefs.GetString("IsMission" + missionNo + "Unlock") == "true")
             return true;
         return false;
     }

      /// <summary>
      /// Same rule as missions: player 1 is always available.
      /// </summary>
      public static bool IsPlayerUnlock(int playerNo)
     {
         if (playerNo == 1 || PlayerPrefs.GetString("IsPlayer" + playerNo + "Unlock") == "true")
             return true;
         return false;
     }

      /// <summary>
      /// Stores val as given; only "true" is later read as unlocked.
      /// </summary>
      public static void SetPlayerUnlockTo(string val, int playerNo)
      {
          PlayerPrefs.SetString("IsPlayer" + playerNo + "Unlock", val);
      }

     public static void SetMissionUnlockTo(string val, int missionNo)
     {
         PlayerPrefs.SetString("IsMission" + missionNo + "Unlock", val);
     }

    
}
