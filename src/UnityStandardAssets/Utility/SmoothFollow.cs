using System;
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Moves the camera after other updates so it trails the target's final position for the frame.
    /// </summary>
    public class SmoothFollow : MonoBehaviour
    {
        // The target we are following
        [SerializeField] private Transform target;
        // The distance in the x-z plane to the target
        [SerializeField] private float distance = 10.0f;
        // the height we want the camera to be above the target
        [SerializeField] private float height = 5.0f;
        /// <summary>
        /// Damping is scaled by frame time; with damping 2 at 60 fps each frame closes about 2/60
        /// of the remaining gap.
        /// </summary>
        [SerializeField] private float rotationDamping;
        [SerializeField] private float heightDamping;


        // Use this for initialization
        private void Start() { }


        // Update is called once per frame
        private void LateUpdate()
        {
            // Early out if we don't have a target
            if (!target)
                return;

            // Calculate the current rotation angles
            var wantedRotationAngle = target.eulerAngles.y;
            var wantedHeight = target.position.y + height;

            // Only yaw and height are damped. The x-z offset is rebuilt every frame, so horizontal
            // distance to the target always equals distance.
            var currentRotationAngle = transform.eulerAngles.y;
            var currentHeight = transform.position.y;

            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);

            // Damp the height
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping*Time.deltaTime);

            // Convert the angle into a rotation
            var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            transform.position = target.position;
            // Uses the damped yaw rather than the target's, so the camera swings behind the target
            // gradually.
            transform.position -= currentRotation*Vector3.forward*distance;

            // Set the height of the camera
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

            // Always look at the target
            transform.LookAt(target);
        }
    }
}
