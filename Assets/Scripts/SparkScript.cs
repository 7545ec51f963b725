/*
 * Keeps a spark at its wheel's spark position and rotation, caching the target's CarWheelScript
 * once before following.
 */
using System;
using UnityEngine;

[Serializable]
public class SparkScript : MonoBehaviour
{
	[NonSerialized]
	public Transform target;

	private CarWheelScript wheelScript;

	public virtual void Update()
	{
		// On the frame the wheel script is cached, the spark is not moved; following starts the
		// next frame.
		if (target)
			if (!wheelScript) wheelScript = target.GetComponent<CarWheelScript>();
			else
			{
				transform.position = target.GetComponent<CarWheelScript>().sparkPos;
				transform.rotation = target.GetComponent<CarWheelScript>().sparkRot;
			}
	}

	public virtual void Main()
	{
	}
}
