using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;
public class RawInputTests
{
	const string Name = @"\\?\HID#VID_1234&PID_0806&MI_00#7&1";
	public RawInputTests() {
		Assert.True(API.OpenDevice(new StandInMouse()));
	}
	/// <summary>
	/// [0][0] = 0 marks a mouse; [1][1] holds the button flags, and [1][2] and [1][3] hold the X
	/// and Y move.
	/// </summary>
	static int[][] Mouse(int Buttons, int X, int Y) {
		return new[] { new[] { 0 }, new[] { 0, Buttons, X, Y }, new int[6], new int[2] };
	}
	static int[][] Key(int MakeCode, int Flags, int Message) {
		return new[] { new[] { 1 }, new int[4], new[] { 0, MakeCode, Flags, 0, 0, Message }, new int[2] };
	}
	[Fact]
	public void MouseButtonTest() {
		bool[] State = null;
		API.ButtonTesMode = S => State = (bool[])S.Clone();
		// Flag bits pair down and up for each button: 0x0001 is left down, 0x0002 is left up, and
		// 0x0100 (bit 8, pair 4) is Button 5 down.
		API.RawinputMouseButtonData(Mouse(0x0001, 0, 0), Name);
		Assert.Equal(new[] { true, false, false, false, false }, State);
		API.RawinputMouseButtonData(Mouse(0x0002, 0, 0), Name);
		Assert.Equal(new bool[5], State);
		API.RawinputMouseButtonData(Mouse(0x0100, 0, 0), Name);
		Assert.Equal(new[] { false, false, false, false, true }, State);
		State = null;
		// A device name with another VID and PID leaves the callback uncalled.
		API.RawinputMouseButtonData(Mouse(0x0200, 0, 0), @"\\?\HID#VID_046D&PID_C077#7&1");
		Assert.Null(State);
	}
	[Fact]
	public void KeyboardTest() {
		string[] Got = null;
		API.RawKeyboardInput = D => Got = D;
		API.RawKeyboardinputData(Key(0x1E, 0, 0x100), Name, true);
		Assert.Equal(new[] { "A", "1E", "Key down", "30" }, Got);
		// Flags 2 marks an E0 key, so 0x1D + 0x80 = 0x9D names R-Ctrl, while the last field keeps
		// the make code in decimal.
		API.RawKeyboardinputData(Key(0x1D, 2, 0x101), Name, true);
		Assert.Equal(new[] { "R-Ctrl", "9D", "Key up", "29" }, Got);
	}
	[Fact]
	public void HidInputTest() {
		string[] Got = null;
		API.RawHIDInputX = D => Got = D;
		// The two bytes are read low byte first: 0x34 + 0x12 * 256 = 0x1234 = 4660.
		API.RawHIDinputData(new[] { new[] { 2 }, new int[4], new int[6], new[] { 0x34, 0x12 } }, Name, true);
		Assert.Equal(new[] { "4660" }, Got);
	}
	[Fact]
	public void MouseInputTest() {
		string[] Got = null;
		API.RawMouseInput = D => Got = D;
		API.RawMouseinputData(Mouse(0x0004, 0, 0), Name, true);
		Assert.Equal(new[] { "Right Button", "Key down" }, Got);
	}
	[Fact]
	public void NothingChangesBeforeAMouseIsOpen() {
		API.OpenDevice(null);
		bool Called = false;
		API.ButtonTesMode = S => Called = true;
		API.RawKeyboardInput = API.RawHIDInputX = API.RawMouseInput = D => Called = true;
		int[][] Report = { new[] { 0 }, new[] { 0, 1, 0, 0 }, new[] { 0, 0x1E, 0, 0, 0, 0x100 }, new[] { 0x34, 0x12 } };
		API.RawinputMouseButtonData(Report, Name);
		API.RawKeyboardinputData(Report, Name, false);
		API.RawHIDinputData(Report, Name, false);
		API.RawMouseinputData(Report, Name, false);
		Assert.False(Called);
	}
	// Turns recording off, which resets its timers, and starts a new recording.
	static void Restart() {
		API.Enable_Macro_Record = false;
		API.RawInput_Record_Mouse_Keyboard(null, false, false, "", false);
		API.MacroUIData.Clear();
		API.Enable_Macro_Record = true;
	}
	static List<Data> Record(bool WithDelay, bool SetDelay) {
		Restart();
		// Ctrl goes down twice, yet only one down is expected in the recording.
		foreach (int[][] Report in new[] { Key(0x1D, 0, 0x100), Key(0x1D, 0, 0x100), Key(0x1E, 0, 0x100), Key(0x1E, 0, 0x101), Key(0x1D, 0, 0x101) }) {
			API.RawInput_Record_Mouse_Keyboard(Report, WithDelay, SetDelay, "7", false);
			Thread.Sleep(40);
		}
		return API.MacroUIData.ToList();
	}
	[Fact]
	public void MacroRecording() {
		List<Data> Macro = Record(true, false);
		Assert.Equal(new[] { "29", "30", "30", "29" }, Macro.Select(E => E.ScanCode));
		Assert.Equal(new[] { "Key down", "Key down", "Key up", "Key up" }, Macro.Select(E => E.DownOrUp));
		// Reports 40 ms apart give delays of at least 30 ms, and the last entry's delay is 0.
		Assert.All(Macro.Take(3), E => Assert.InRange(int.Parse(E.ms), 30, 1000));
		Assert.Equal("0", Macro[3].ms);
		Assert.Equal(new[] { "7", "7", "7", "0" }, Record(false, true).Select(E => E.ms));
		Assert.Equal(new[] { "0", "0", "0", "0" }, Record(false, false).Select(E => E.ms));
		Restart();
		// X 5 and Y -3 as bytes 0x05 and 0xFD give the word 0xFD05, and the move entry comes
		// before the button entry.
		Assert.True(API.RawInput_Record_Mouse_Keyboard(Mouse(0x0001, 5, -3), false, false, "", true));
		Assert.Equal(new[] { "MoveTRUE", "Key downTRUE" }, API.MacroUIData.Select(E => E.Action));
		Assert.Equal(new[] { "FD05", "Left Button" }, API.MacroUIData.Select(E => E.KeyOrDelay));
		Assert.Equal(new[] { "3", "90" }, API.MacroUIData.Select(E => E.ScanCode));
	}
	[Fact]
	public void RecordingStopsAtTheLimitKeepingOtherKeys() {
		Restart();
		API.MacroUIData.Add(new Data { KeyOrDelay = "A", DownOrUp = "Key down" });
		// This builds 1 + 254 * 2 + 1 = 510 entries, 256 of them key downs.
		for (int i = 0; i < 254; i++) {
			API.MacroUIData.Add(new Data { KeyOrDelay = "B", DownOrUp = "Key down" });
			API.MacroUIData.Add(new Data { KeyOrDelay = "B", DownOrUp = "Key up" });
		}
		API.MacroUIData.Add(new Data { KeyOrDelay = "C", DownOrUp = "Key down" });
		// Releasing A at the limit returns false and drops A's down, leaving 510 entries with 255
		// downs.
		Assert.False(API.RawInput_Record_Mouse_Keyboard(Key(0x1E, 0, 0x101), false, false, "", false));
		Assert.Equal(510, API.MacroUIData.Count);
		Assert.Equal(255, API.MacroUIData.Count(E => E.DownOrUp == "Key down"));
		Assert.DoesNotContain(API.MacroUIData, E => E.KeyOrDelay == "A" && E.DownOrUp == "Key down");
	}
}
