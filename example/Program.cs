// Plays the configuration program's part: opens the stand-in mouse and calls a few jobs of the library.
using System;
using System.Linq;
class Program
{
	/// <summary>
	/// Builds a keyboard report in the array layout Macro.RecordMacro reads: [0][0] = 1 marks a
	/// keyboard, [2][1] holds the make code and [2][5] the message, where 0x101 means key up and
	/// 0x100 key down.
	/// </summary>
	static int[][] Key(int MakeCode, int Message) {
		return new[] { new[] { 1 }, new int[4], new[] { 0, MakeCode, 0, 0, 0, Message }, new int[2] };
	}
	static void Main() {
		StandInMouse Mouse = new StandInMouse();
		Console.WriteLine("Opened: " + API.OpenDevice(Mouse) + ", " + API.DeviceInfo[4] + " " + API.DeviceInfo[5]);
		Console.WriteLine("Supported models:\n" + API.Support_Device());
		Console.WriteLine("LED test colour 10 20 30: " + API.SetLEDTestMode(1, new byte[] { 10, 20, 30 }));
		Console.WriteLine("The mouse received: " + BitConverter.ToString(Mouse.Received.Last(), 0, 9));
		API.Enable_Macro_Record = true;
		// The key table names 0x1E A and 0x30 B, so this records A down, A up, B down and B up.
		foreach (int[][] Report in new[] { Key(0x1E, 0x100), Key(0x1E, 0x101), Key(0x30, 0x100), Key(0x30, 0x101) })
			API.RawInput_Record_Mouse_Keyboard(Report, true, false, "", false);
		API.Enable_Macro_Record = false;
		foreach (Data Entry in API.MacroUIData)
			Console.WriteLine("Recorded: " + Entry.KeyOrDelay + " " + Entry.DownOrUp + ", scan code " + Entry.ScanCode + ", " + Entry.ms + " ms");
		// The file is written to both the macro folder and the cache folder, and only the first is
		// printed.
		Console.WriteLine("Saved as Example: " + API.HDD_MacroSave("Example", "1", "WithDelay", 1, API.CommandDelay) + ", in " + API.MacroFolder);
		Console.WriteLine("Macros: " + string.Join(", ", API.LoadMacroFileList()));
	}
}
