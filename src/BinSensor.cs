/*
 * Tracks the colliders tagged obj that are currently inside this trigger, so the bin counts as
 * empty only when none remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class BinSensor : MonoBehaviour {

	private List<Collider2D> bagsInside = new List<Collider2D>();

	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "obj")
		{
			// The Contains check stops a collider from being listed twice.
			if (! bagsInside.Contains(coll))
			{
				bagsInside.Add(coll);
			}
		}
	}

	private void OnTriggerExit2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "obj")
		{
			if (bagsInside.Contains(coll))
			{
				bagsInside.Remove(coll);
			}
		}
	}

	public bool binIsEmpty()
	{
		return bagsInside.Count == 0;
	}
}
