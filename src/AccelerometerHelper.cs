/*
 * Exposes device tilt on two axes as static properties: each read takes the current
 * Input.acceleration component, scales it by its axis constant, negates it and hands it to that
 * axis's FilterHelper, which the static constructor seeds from the first reading.
 */
using UnityEngine;

public abstract class AccelerometerHelper
{
	private const float MAX_ACCELEROMETER_ROTATION_X = 1.5f;
	private const float MAX_ACCELEROMETER_ROTATION_Y = 1f;
	private static FilterHelper filterRotX;
	private static FilterHelper filterRotY;
	
	protected AccelerometerHelper()
	{
	}

	
	static AccelerometerHelper ()
	{
		// Seeds each filter with the same scaled, negated value the properties later pass in; for
		// example acceleration.x of 0.4 gives -0.6 and acceleration.y of 0.4 gives -0.4.
		filterRotX = new FilterHelper(Input.acceleration.x * MAX_ACCELEROMETER_ROTATION_X * -1);
		filterRotY = new FilterHelper(Input.acceleration.y * MAX_ACCELEROMETER_ROTATION_Y * -1);
	}
	
	
	public static float X
	{
		get { return filterRotX.angle(Input.acceleration.x * MAX_ACCELEROMETER_ROTATION_X * -1); }
	}
	
	public static float Y
	{
		get { return filterRotY.angle(Input.acceleration.y * MAX_ACCELEROMETER_ROTATION_Y * -1); }
	}
}
