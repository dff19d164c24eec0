using UnityEngine;

/// <summary>
/// Gives the touch device, read once a frame on its first use that frame.
/// </summary>
public class InputManager
{
	private static InputManager instance;

	private TouchInputDeviceBase touchInputDevice = new TouchInputDeviceBase();
	private int lastReadFrame = -1;

	public static InputManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new InputManager();
			}
			return instance;
		}
	}

	public TouchInputDeviceBase TouchInputDevice
	{
		get
		{
			if (lastReadFrame != Time.frameCount)
			{
				lastReadFrame = Time.frameCount;
				touchInputDevice.Update();
			}
			return touchInputDevice;
		}
	}
}
