/*
 * Maps a gamepad's buttons, sticks and triggers to platform-specific Unity key codes and axis
 * names, and combines them with keyboard keys under designer-named entries. The first instance's
 * Awake picks the mapping from the runtime platform and, on Mac, from the connected joystick
 * names, and stores it in static fields that every static query reads. Named queries look up an
 * entry on the instance and check its keyboard keys before its controller codes. invertY, deadZone
 * and the entry arrays live on the instance, so an instance must have run Awake before the static
 * queries are used.
 */
using UnityEngine;
using System;

public class Input8 : MonoBehaviour
{
	public enum ButtonCode
	{
		FaceA,
		FaceB,
		FaceX,
		FaceY,
		LeftBumper,
		RightBumper,
		LeftStickButton,
		RightStickButton
	}
	
	public enum AxisCode
	{
		LeftStickX,
		LeftStickY,
		RightStickX,
		RightStickY,
		LeftTrigger,
		RightTrigger
	}
	
	public enum ControllerType
	{
		XBox360,
		PS4,
		SNESBuffalo
	}
	
	enum Platform
	{
		Unknown,
		Windows,
		Mac
	}
	
	/// <summary>
	/// One named button: it counts as held, pressed or released when any of its controller buttons
	/// or keyboard keys is.
	/// </summary>
	[Serializable]
	public class ButtonEntry
	{
		public string name;
		public ButtonCode[] buttonCodes;
		public KeyCode[] keyCodes;
	}
	
	/// <summary>
	/// One named axis: its controller axes are summed, and its keys are read in pairs where even
	/// indices push toward -1 and odd indices toward +1.
	/// </summary>
	[Serializable]
	public class AxisEntry
	{
		public string name;
		public AxisCode[] axisCodes;
		public KeyCode[] keyCodes;
	}	
	
	public bool diagnosticMode; //is On if you want to fiddle with calibrations
	public bool invertY;
	public float deadZone;
	public ButtonEntry[] buttonEntries;
	public AxisEntry[] axisEntries;
	
	/// <summary>
	/// Set by the first Awake; every static query that reads settings or entries goes through it.
	/// </summary>
	static Input8 instance;
	
	static Platform platform = Platform.Unknown;
	
	/// <summary>
	/// Resolved key codes and axis names, chosen once in Awake; on platforms other than Mac and
	/// Windows they keep their default values.
	/// </summary>
	static KeyCode faceAKeyCode;
	static KeyCode faceBKeyCode;
	static KeyCode faceXKeyCode;
	static KeyCode faceYKeyCode;
	static KeyCode leftBumperKeyCode;
	static KeyCode rightBumperKeyCode;
	static KeyCode leftStickButtonKeyCode;
	static KeyCode rightStickButtonKeyCode;
	static string leftStickXName;
	static string leftStickYName;
	static string rightStickXName;
	static string rightStickYName;
	static string triggerLeftName;
	static string triggerRightName;
	
	void Awake()
	{
		// Any later copy destroys its whole GameObject, so only the first instance's settings are
		// used.
		if (instance)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
		{
			platform = Platform.Mac;
			// Falls back to the XBox360 layout when no listed name matches; if several joysticks
			// match, the last one in the list decides.
			ControllerType controllerType = ControllerType.XBox360;
			string[] controllerNames = Input.GetJoystickNames();
			foreach (string controllerName in controllerNames)
			{
				Debug.Log("name: " + controllerName);
				if (controllerName == "Sony Computer Entertainment Wireless Controller")
				{
					controllerType = ControllerType.PS4;
				}
				else if (controllerName.IndexOf("USB,2-axis 8-button gamepad") != -1)
				{
					controllerType = ControllerType.SNESBuffalo;
				}
			}

			// On Mac each controller reports its face buttons under different joystick button
			// numbers, so the same ButtonCode resolves to a different KeyCode per controller.
			switch (controllerType)
			{
			case ControllerType.SNESBuffalo:
				faceAKeyCode = KeyCode.JoystickButton1;
				faceBKeyCode = KeyCode.JoystickButton0;
				faceXKeyCode = KeyCode.JoystickButton3;
				faceYKeyCode = KeyCode.JoystickButton2;
				leftBumperKeyCode = KeyCode.JoystickButton4;
				rightBumperKeyCode = KeyCode.JoystickButton5;
				leftStickButtonKeyCode = KeyCode.JoystickButton11;
				rightStickButtonKeyCode = KeyCode.JoystickButton12;
				break;
			
			case ControllerType.PS4:
				faceAKeyCode = KeyCode.JoystickButton1;
				faceBKeyCode = KeyCode.JoystickButton2;
				faceXKeyCode = KeyCode.JoystickButton0;
				faceYKeyCode = KeyCode.JoystickButton3;
				leftBumperKeyCode = KeyCode.JoystickButton13;
				rightBumperKeyCode = KeyCode.JoystickButton14;
				leftStickButtonKeyCode = KeyCode.JoystickButton11;
				rightStickButtonKeyCode = KeyCode.JoystickButton12;
				break;
			
			case ControllerType.XBox360:
				faceAKeyCode = KeyCode.JoystickButton16;
				faceBKeyCode = KeyCode.JoystickButton17;
				faceXKeyCode = KeyCode.JoystickButton18;
				faceYKeyCode = KeyCode.JoystickButton19;
				leftBumperKeyCode = KeyCode.JoystickButton13;
				rightBumperKeyCode = KeyCode.JoystickButton14;
				leftStickButtonKeyCode = KeyCode.JoystickButton11;
				rightStickButtonKeyCode = KeyCode.JoystickButton12;
				break;
			}
		
			// Input.GetAxis looks these names up among the project's input axes, so they must
			// exist there under exactly these strings.
			leftStickXName = "joystick 1 analog 0";
			leftStickYName = "joystick 1 analog 1";
			rightStickXName = "joystick 1 analog 2";
			rightStickYName = "joystick 1 analog 3";
			triggerLeftName = "joystick 1 analog 4";
			triggerRightName = "joystick 1 analog 5";
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			platform = Platform.Windows;
			// Windows uses one fixed layout whichever controller is attached.
			faceAKeyCode = KeyCode.JoystickButton0;
			faceBKeyCode = KeyCode.JoystickButton1;
			faceXKeyCode = KeyCode.JoystickButton2;
			faceYKeyCode = KeyCode.JoystickButton3;
			leftBumperKeyCode = KeyCode.JoystickButton4;
			rightBumperKeyCode = KeyCode.JoystickButton5;
			leftStickButtonKeyCode = KeyCode.JoystickButton8;
			rightStickButtonKeyCode = KeyCode.JoystickButton9;
			leftStickXName = "joystick 1 analog 0";
			leftStickYName = "joystick 1 analog 1";
			rightStickXName = "joystick 1 analog 3";
			rightStickYName = "joystick 1 analog 4";
			// Both triggers read the same axis; GetAxis splits it by sign, the left trigger taking
			// positive values and the right trigger negative ones.
			triggerLeftName = "joystick 1 analog 2";
			triggerRightName = "joystick 1 analog 2";
		}
	}
	
	public static bool GetButton(ButtonCode buttonCode)
	{
		// Values outside the enum fall to default and read as not pressed; GetButtonDown and
		// GetButtonUp use the same switch.
		switch (buttonCode)
		{
		case ButtonCode.FaceA:
			return Input.GetKey(faceAKeyCode);
		
		case ButtonCode.FaceB:
			return Input.GetKey(faceBKeyCode);
		
		case ButtonCode.FaceX:
			return Input.GetKey(faceXKeyCode);
		
		case ButtonCode.FaceY:
			return Input.GetKey(faceYKeyCode);
		
		case ButtonCode.LeftBumper:
			return Input.GetKey(leftBumperKeyCode);
		
		case ButtonCode.RightBumper:
			return Input.GetKey(rightBumperKeyCode);
		
		case ButtonCode.LeftStickButton:
			return Input.GetKey(leftStickButtonKeyCode);
		
		case ButtonCode.RightStickButton:
			return Input.GetKey(rightStickButtonKeyCode);
	
		default:
			return false;
		}
	}
	
	public static bool GetButtonDown(ButtonCode buttonCode)
	{
		switch (buttonCode)
		{
		case ButtonCode.FaceA:
			return Input.GetKeyDown(faceAKeyCode);
		
		case ButtonCode.FaceB:
			return Input.GetKeyDown(faceBKeyCode);
		
		case ButtonCode.FaceX:
			return Input.GetKeyDown(faceXKeyCode);
		
		case ButtonCode.FaceY:
			return Input.GetKeyDown(faceYKeyCode);
		
		case ButtonCode.LeftBumper:
			return Input.GetKeyDown(leftBumperKeyCode);
		
		case ButtonCode.RightBumper:
			return Input.GetKeyDown(rightBumperKeyCode);
		
		case ButtonCode.LeftStickButton:
			return Input.GetKeyDown(leftStickButtonKeyCode);
		
		case ButtonCode.RightStickButton:
			return Input.GetKeyDown(rightStickButtonKeyCode);
	
		default:
			return false;
		}
	}
	
	public static bool GetButtonUp(ButtonCode buttonCode)
	{
		switch (buttonCode)
		{
		case ButtonCode.FaceA:
			return Input.GetKeyUp(faceAKeyCode);
		
		case ButtonCode.FaceB:
			return Input.GetKeyUp(faceBKeyCode);
		
		case ButtonCode.FaceX:
			return Input.GetKeyUp(faceXKeyCode);
		
		case ButtonCode.FaceY:
			return Input.GetKeyUp(faceYKeyCode);
		
		case ButtonCode.LeftBumper:
			return Input.GetKeyUp(leftBumperKeyCode);
		
		case ButtonCode.RightBumper:
			return Input.GetKeyUp(rightBumperKeyCode);
		
		case ButtonCode.LeftStickButton:
			return Input.GetKeyUp(leftStickButtonKeyCode);
		
		case ButtonCode.RightStickButton:
			return Input.GetKeyUp(rightStickButtonKeyCode);
	
		default:
			return false;
		}
	}
	
	public static float GetAxis(AxisCode axisCode)
	{
		switch (axisCode)
		{
		case AxisCode.LeftStickX:
			return Input.GetAxis(leftStickXName);
			
		case AxisCode.LeftStickY:
			// invertY flips the sign, so a reading of 0.5 becomes -0.5.
			return Input.GetAxis(leftStickYName) * (instance.invertY ? -1 : 1);
			
		case AxisCode.RightStickX:
			return Input.GetAxis(rightStickXName);
			
		case AxisCode.RightStickY:
			return Input.GetAxis(rightStickYName) * (instance.invertY ? -1 : 1);
			
		case AxisCode.LeftTrigger:
			// On Mac the trigger axis spans -1 to 1 and is rescaled to 0 to 1: -1 gives 0, 0 gives
			// 0.5, 1 gives 1.
			if (platform == Platform.Mac)
			{
				return (Input.GetAxis(triggerLeftName) + 1.0f) / 2.0f;
			}
			else if (platform == Platform.Windows)
			{
				float axis = Input.GetAxis(triggerLeftName);
				// Non-positive readings belong to the right trigger; they leave the switch by the
				// break and return 0.
				if (axis > 0)
				{
					return axis;
				}
			}
			else
			{
				// On unknown platforms the raw axis is returned without remapping.
				return Input.GetAxis(triggerLeftName);
			}
			break;
			
		case AxisCode.RightTrigger:
			if (platform == Platform.Mac)
			{
				return (Input.GetAxis(triggerRightName) + 1.0f) / 2.0f;
			}
			else if (platform == Platform.Windows)
			{
				float axis = Input.GetAxis(triggerRightName);
				// The right trigger is the negative half of the shared axis, negated so -0.6
				// returns 0.6; other readings return 0.
				if (axis < 0)
				{
					return -axis;
				}
			}
			else
			{
				return Input.GetAxis(triggerRightName);
			}
			break;
		}
		return 0;
	}
	
	public static bool GetButtonDown(string buttonName)
	{
		// An unknown name logs a message and yields false; keyboard keys are checked before
		// controller buttons, and the first hit returns.
		ButtonEntry entry = instance.GetButtonEntryByName(buttonName);
		if (entry != null)
		{
			foreach (KeyCode keyCode in entry.keyCodes)
			{
				if (Input.GetKeyDown(keyCode))
				{
					return true;
				}
			}
			foreach (ButtonCode buttonCode in entry.buttonCodes)
			{
				if (GetButtonDown(buttonCode))
				{
					return true;
				}
			}
		}
		return false;
	}
	
	public static bool GetButtonUp(string buttonName)
	{
		ButtonEntry entry = instance.GetButtonEntryByName(buttonName);
		if (entry != null)
		{
			foreach (KeyCode keyCode in entry.keyCodes)
			{
				if (Input.GetKeyUp(keyCode))
				{
					return true;
				}
			}
			foreach (ButtonCode buttonCode in entry.buttonCodes)
			{
				if (GetButtonUp(buttonCode))
				{
					return true;
				}
			}
		}
		return false;
	}
		
	public static bool GetButton(string buttonName)
	{
		ButtonEntry entry = instance.GetButtonEntryByName(buttonName);
		if (entry != null)
		{
			foreach (KeyCode keyCode in entry.keyCodes)
			{
				if (Input.GetKey(keyCode))
				{
					return true;
				}
			}
			foreach (ButtonCode buttonCode in entry.buttonCodes)
			{
				if (GetButton(buttonCode))
				{
					return true;
				}
			}
		}
		return false;
	}
	
	public static float GetAxis(string axisName)
	{
		// Contributions add up without clamping: a stick at 0.8 plus the positive key gives 1.8,
		// while the positive and negative keys together cancel to 0.
		float axisValue = 0;
		AxisEntry entry = instance.GetAxisEntryByName(axisName);
		if (entry != null)
		{
			foreach (AxisCode axisCode in entry.axisCodes)
			{
				axisValue += GetAxis(axisCode);
			}
			for (int i = 0; i < entry.keyCodes.Length; i++)
			{
				if (Input.GetKey(entry.keyCodes[i]))
				{
					axisValue += (i % 2 == 0 ? -1 : 1);
				}
			}
		}
		
		// The dead zone applies to the total, not to each input: with deadZone 0.2 a sum of 0.15
		// becomes 0, while -0.25 passes unchanged.
		if (Mathf.Abs(axisValue) < instance.deadZone)
		{
			axisValue = 0;
		}
		return axisValue;
	}
	
	public static float GetAxisRaw(string axisName)
	{
		// Returns exactly what GetAxis(string) returns, dead zone included.
		return GetAxis(axisName);
	}
	
	/// <summary>
	/// Linear scan; with duplicate names the first entry wins, and a miss logs the name and returns
	/// null. GetAxisEntryByName does the same over axisEntries.
	/// </summary>
	private ButtonEntry GetButtonEntryByName(string name)
	{
		foreach (ButtonEntry entry in buttonEntries)
		{
			if (entry.name == name)
			{
				return entry;
			}
		}
		Debug.Log("Could not find ButtonEntry named: " + name);
		return null;
	}
	
	private AxisEntry GetAxisEntryByName(string name)
	{
		foreach (AxisEntry entry in axisEntries)
		{
			if (entry.name == name)
			{
				return entry;
			}
		}
		Debug.Log("Could not find AxisEntry named: " + name);
		return null;
	}
	
	void Update()
	{
		if (diagnosticMode)
		{
			// Logs the index of each of the first 16 joystick buttons pressed this frame, so a
			// controller's numbering can be read off the console; this relies on JoystickButton0
			// through JoystickButton15 being consecutive KeyCode values.
			for (int i = 0; i < 16; i++)
			{
				if (Input.GetKeyDown(KeyCode.JoystickButton0 + i))
				{
					Debug.Log("Button " + i);
				}
			}
		}
	}
}
