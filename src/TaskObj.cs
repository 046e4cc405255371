/*
 * Reports a one-time pickup when the whale touches this object. It always sends the object's name
 * to GameManager, adds mission progress only when the mission type is CollectT and this is a
 * treasure box, then fires the Animator's In trigger.
 */
using UnityEngine;

public class TaskObj : MonoBehaviour 
{
    public TypeOfTaskObj typeOfObj = TypeOfTaskObj.none;
	
	bool isTriggered=false;
	
	public enum TypeOfTaskObj
	{
		none =0,
		treasureBox =1
	}
	
	bool IsTarget()
	{
		switch(GameData.currentMission.missionType)
		{
			case "CollectT":
			if(typeOfObj == TypeOfTaskObj.treasureBox)
				{
				    return true;
				}
				break;
			
		}
		return false;
	}
	
	string GetName()
	{
		string stringValue = string.Empty;
		
		switch(typeOfObj)
		{
			case TypeOfTaskObj.treasureBox:
				stringValue = "Treasure";
			break;
		}
		return stringValue;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(isTriggered) return;
		
		if(other.GetComponent<WhaleController>() != null)
		{
			isTriggered = true;
			if(IsTarget())
				GameManager.instance.OnMissionValueCollected();
			GameManager.instance.OnObjectCollected(GetName());
			GetComponent<Animator>().SetTrigger("In");
		}
	}
}
