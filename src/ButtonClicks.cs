/*
 * UI handlers that each start a quest at one parking point and store the other point as the drop
 * index.
 */
using UnityEngine;

public class ButtonClicks : MonoBehaviour {
	public void Clicked_Button_1(){
		QuestManager.Instance.GenerateQuest (Global.ParkingPoint1);
		Global.SelectedParkingPoint = Global.ParkingPoint1;
		Global.dropPositionIndex = Global.ParkingPoint2;
	}
	public void Clicked_Button_2(){
		QuestManager.Instance.GenerateQuest (Global.ParkingPoint2);
		Global.SelectedParkingPoint = Global.ParkingPoint2;
		Global.dropPositionIndex = Global.ParkingPoint1;
	}
}
