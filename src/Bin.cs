/*
 * A container object whose emptiness is reported by its assigned bin sensor.
 */
using UnityEngine;

public class Bin : BaseObject {

	public BinSensor			binSensor;
	
	public bool 				isEmpty() {

		return binSensor.binIsEmpty();
	}
}
