/*
 * Shared static state of the library: the opened device's description, callbacks for raw input,
 * the recorded macro entries, the macro folders, and the byte values and delays that commands are
 * built from. Every member is static, so all jobs, and all tests, see one copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
public partial class API
{
	// [0] VendorID, [1] ProductID, [2] release number, [3] device path, [4] "VID_xxxx", [5] "PID_xxxx".
	// Empty until a device is opened.
	public static ArrayList DeviceInfo = new ArrayList();
	public static string UseDevice = "";
	public static bool[] ButtonState = new bool[5];
	public static Action<bool[]> ButtonTesMode;
	public static Action<string[]> RawKeyboardInput;
	public static Action<string[]> RawHIDInputX;
	public static Action<string[]> RawMouseInput;
	public static bool Enable_Macro_Record = false;
	public static List<Data> MacroUIData = new List<Data>();
	public static Data D;
	public static KeyRecord[] KeyData;
	public static bool Lctrl, Lshift, Lalt, Lwin, Rctrl, Rshift, Ralt, Rwin;
	public static string[] BatS;
	public static string ModelName = "GAMING MOUSE";
	/// <summary>
	/// Static initializers run in textual order, so ModelName is already set here. The path is
	/// fixed once, and a later change to ModelName does not move it. The trailing separator lets
	/// callers append a name and an extension.
	/// </summary>
	public static string MacroFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ModelName, "Macro") + Path.DirectorySeparatorChar;
	public static string MacroCacheFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ModelName, "MacroCache") + Path.DirectorySeparatorChar;
	public static string MacroExt = ".mcr";
	/// <summary>
	/// First byte of every command, and SendChecked rejects an answer that does not start with it.
	/// </summary>
	public const int ReportID = 0x0C;
	public const int LEDZONE1_Color_2_R = 0xC4;
	public const int LEDZONE1_Color_2_B = 0xC6;
	/// <summary>
	/// Second byte that SendChecked requires in each answer, ahead of the echoed command.
	/// </summary>
	public const int WheelUpParameter3 = 0xA1;
	public const int LEDZONE2_Color_3_G = 0xE9;
	public const int LEDZONE2_Color_4_B = 0xFF;
	public const int LEDZONE2_Color_5_Brightness = 256;
	public const int LEDZONE5_Color_4_R = 100;
	public const int Pixel_Threshold_2 = 0x0F;
	public const int Min_SQUAL_Run_1 = 0x0E;
	public const int Pixel_Threshold_1 = 0x0D;
	/// <summary>
	/// Used as the wait in milliseconds before SendChecked reads an answer.
	/// </summary>
	public const int Current_Lift_cut_off = 0x0C;
	public const int Min_SQUAL_Run_Default = 0x0B;
	public const int B1Parameter1 = 60;
	public const int B2Function = 64;
	public const int B6Parameter3 = 85;
	public const int B7Parameter2 = 89;
	public const int B8Parameter2 = 5;
	public const int B10Parameter2 = 50;
	public const int B16Parameter1 = 0x01;
	public const int B16Parameter3 = 0x02;
	public const int B22Parameter2 = 0xFF;
	public const int DPI1Y_Low = 64;
	public const int MacroSize = 256;
	public const int ProfileMemSize = 256;
	public const int MacroWriteDelay = 100;
	public const int CommandDelay = 20;
	// Whether bit Bit of the 16-bit word State is set, bits counted from the top: 0x0F is the lowest.
	public static bool Get16BitState(int State, int Bit) {
		// Example: State 0x0004 with Bit 0x0D shifts right by 2 and gives true. GetMouseData asks
		// for 0x0F - i, so i = 0 tests the lowest bit.
		return ((State >> (0x0F - Bit)) & 1) == 1;
	}
}
