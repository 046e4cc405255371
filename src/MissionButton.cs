/*
 * Displays one mission in the list and forwards taps to Menu. Start delays CheckMissionLock by
 * 0.25 s; it loads the Mission through MissionsHandler, fills the texts, turns on one star object
 * per earned gem and toggles the lock icon. The Menu click listener is added only after 1 s, and
 * Menu calls CheckMissionLock again after a video unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionButton : MonoBehaviour
{
    public int missionNo;
    Mission thisMission;
    public Image missionImage;
    public Text missionTitleTxt,starsRewardTxt,coinsRewardTxt;
    public GameObject[] stars;
    public GameObject lockObj, newObj;



    void Start()
    {

        Invoke("CheckMissionLock", 0.25f);
        Invoke("AddButtonEvent", 1);
    }
    void AddButtonEvent()
    {

        gameObject.GetComponent<Button>().onClick.AddListener(() => Menu.instance.OnMissionClick(missionNo, thisMission));
    }
    public void CheckMissionLock()
    {
        MissionsHandler.GetMission(missionNo, out thisMission);
        missionTitleTxt.text = thisMission.missionTitle;
        starsRewardTxt.text = "" + thisMission.starsReward;
        coinsRewardTxt.text = "" + thisMission.coinsReward;

        for (int i = 0; i < GameData.GetMissionGems(missionNo); i++)
        {
            stars[i].SetActive(true);
        }


        if (GameData.IsMissionUnlock(missionNo))
        {
            lockObj.SetActive(false);

        }
        else
        {
            lockObj.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
