using UnityEngine;

public class LookAtPassenger : MonoBehaviour {
	public bool StartLooking;
	GameObject Bus_refrence;
	// Use this for initialization
	void Start () {
		// The bus is read only once. If it is destroyed, the Unity null check stops the turning.
		Bus_refrence = QuestManager.Instance.myBus;
	}
	
	// Update is called once per frame
	void Update () {
		if (StartLooking&&Bus_refrence!=null) {
			this.transform.LookAt (Bus_refrence.transform);
		}
	}
}
