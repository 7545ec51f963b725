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
		if ((bool)target)
			if (!(bool)wheelScript) wheelScript = (CarWheelScript)target.GetComponent(typeof(CarWheelScript));
			else
			{
				transform.position = ((CarWheelScript)target.GetComponent(typeof(CarWheelScript))).sparkPos;
				transform.rotation = ((CarWheelScript)target.GetComponent(typeof(CarWheelScript))).sparkRot;
			}
	}

	public virtual void Main()
	{
	}
}
