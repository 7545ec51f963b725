/*
 * Copies this object's position and rotation into public fields every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class CarWheelScript : MonoBehaviour
{
	public Vector3 sparkPos;

	public Quaternion sparkRot;

	public virtual void Update()
	{
		sparkPos = transform.position;
		sparkRot = transform.rotation;
	}

	public virtual void Main()
	{
	}
}
