/*
 * Turns this object each frame toward the object in Global.Arrow_Pointer, at most 5 radians per
 * second, so it swings smoothly rather than snapping.
 */
using UnityEngine;

public class ArrowMovement : MonoBehaviour {

	private GameObject target;

	void Update () {
		

		target = Global.Arrow_Pointer;

		if (target!=null) {
			 // Rotate a step closer towards the target.
			 var targetDir =  target.transform.position - transform.position;

			 var speed = 5f * Time.deltaTime;
			 var newDir = Vector3.RotateTowards(transform.forward, targetDir, speed, 0.0f);

			 Debug.DrawRay(transform.position, newDir, Color.red);
			 transform.rotation = Quaternion.LookRotation (newDir);
		}
	}
}
