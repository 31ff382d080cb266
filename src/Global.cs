/*
 * Static fields shared across scripts: the arrow's target object, parking-point indices, and pick
 * and drop flags.
 */
using UnityEngine;

public class Global : MonoBehaviour {
	public static GameObject Arrow_Pointer=null;

	public static int ParkingPoint1;
	public static int ParkingPoint2;
	public static int SelectedParkingPoint;
	public static bool boolPickPoint;
	public static bool boolDropPoint;
	public static int dropPositionIndex;
}
