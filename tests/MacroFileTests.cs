using System.IO;
using System.Linq;
using Xunit;
public class MacroFileTests
{
	/// <summary>
	/// The entries are shaped as LoadMacroDataToUI builds them, so a round trip compares equal:
	/// decimal scan codes 3 (move), 30 (0x1E) and 90 (0x5A, left button), and No set only on
	/// entries that are not moves.
	/// </summary>
	readonly Data[] Saved = {
		new Data { IsMouse = true, KeyOrDelay = "FD05", DownOrUp = "Move", Action = "MoveTRUE", ms = "16", ScanCode = "3" },
		new Data { KeyOrDelay = "A", DownOrUp = "Key down", Action = "Key downFALSE", ms = "32", ScanCode = "30", No = "1" },
		new Data { KeyOrDelay = "A", DownOrUp = "Key up", Action = "Key upFALSE", ms = "0", ScanCode = "30", No = "1" },
		new Data { IsMouse = true, KeyOrDelay = "Left Button", DownOrUp = "Key down", Action = "Key downTRUE", ms = "0", ScanCode = "90", No = "1" },
	};
	public MacroFileTests() {
		string Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		API.MacroFolder = Path.Combine(Root, "Macro") + Path.DirectorySeparatorChar;
		API.MacroCacheFolder = Path.Combine(Root, "Cache") + Path.DirectorySeparatorChar;
		API.MacroUIData.Clear();
		API.MacroUIData.AddRange(Saved);
	}
	static string[] Both(string Name) {
		return new[] { API.MacroFolder + Name + ".mcr", API.MacroCacheFolder + Name + ".mcr" };
	}
	[Fact]
	public void NewMacroFile() {
		Assert.True(API.CreateNewMacroFile("M1"));
		Assert.All(Both("M1"), F => Assert.Equal(new[] { "1#WithDelay#1#20" }, File.ReadAllLines(F)));
	}
	[Fact]
	public void SaveAndLoadIntoTheUI() {
		Assert.True(API.HDD_MacroSave("M2", "1", "WithDelay", 3, 20));
		// Worked example: scan code 30 with 32 ms becomes 1E#0#20. The move appends its XY text,
		// and A up writes 1 in the second field.
		Assert.All(Both("M2"), F => Assert.Equal(new[] { "1#WithDelay#3#20", "3#0#10#FD05", "1E#0#20", "1E#1#0", "5A#0#0" }, File.ReadAllLines(F)));
		API.MacroUIData.Clear();
		string Method = "", DelayMode = "";
		int Repeat = 0, Delay = 0;
		Assert.True(API.LoadMacroDataToUI("M2", ref Method, ref DelayMode, ref Repeat, ref Delay));
		Assert.Equal(new object[] { "1", "WithDelay", 3, 20 }, new object[] { Method, DelayMode, Repeat, Delay });
		// Data is a struct, so equality compares field by field.
		Assert.Equal(Saved, API.MacroUIData);
		Assert.False(API.LoadMacroDataToUI("none", ref Method, ref DelayMode, ref Repeat, ref Delay));
	}
	[Fact]
	public void ListAndDelete() {
		Assert.True(API.CreateNewMacroFile("b") && API.CreateNewMacroFile("a"));
		// The list comes back sorted by name, though b was made first.
		Assert.Equal(new[] { "a", "b" }, API.LoadMacroFileList());
		Assert.True(API.HDD_MacroDelete("a"));
		Assert.All(Both("a"), F => Assert.False(File.Exists(F)));
		Assert.Equal(new[] { "b" }, API.LoadMacroFileList());
		// The first file is gone, so the existence check fails.
		Assert.False(API.HDD_MacroDelete("a"));
	}
	[Fact]
	public void DeviceBytesOfAMacroFile() {
		Assert.True(API.HDD_MacroSave("M2", "1", "WithDelay", 3, 20));
		byte[] Bytes = API.Loadmacrofile(File.ReadAllLines(API.MacroFolder + "M2.mcr"));
		Assert.Equal(API.MacroSize, Bytes.Length);
		// Method 1 and repeat 3 from the header lead the bytes. The move word FD05 goes out low
		// byte first as 5, 0xFD, and A up goes out as 0x9E.
		Assert.Equal(new byte[] { 1, 3, 1, 18, 0, 3, 5, 0xFD, 1, 0x10, 0, 0x1E, 1, 0x20, 0, 0x9E, 1, 0, 0, 0x5A, 1, 0, 0, 0 }, Bytes.Take(24));
		StandInMouse Mouse = new StandInMouse();
		Assert.True(API.OpenDevice(Mouse));
		Assert.True(API.SetMacroData(2, Bytes));
		byte[] Report = Mouse.Received.Single();
		Assert.Equal(new byte[] { 0x0C, 0xC6, 1, 2 }, Report.Take(4));
		Assert.Equal(0, Report.Skip(4).Sum(b => b) % 256);
		Assert.Equal(Bytes, Report.Skip(5));
		// With ProductID 134, the same bytes go out as two reports of 128 bytes each, with byte 4
		// numbering them 0 and 1.
		Mouse.PID = 134;
		Assert.True(API.OpenDevice(Mouse));
		Assert.True(API.SetMacroData(2, Bytes));
		Assert.Equal(new byte[] { 0x0C, 0xC6, 1, 2, 0 }, Mouse.Received[1].Take(5));
		Assert.Equal(Bytes.Take(128), Mouse.Received[1].Skip(5).Take(128));
		Assert.Equal(new byte[] { 0x0C, 0xC6, 1, 2, 1 }, Mouse.Received[2].Take(5));
		Assert.Equal(Bytes.Skip(128), Mouse.Received[2].Skip(5).Take(128));
		Assert.Equal(3, Mouse.Received.Count);
		// A reply with 0xFF at byte 1 makes the job fail after it has sent one report.
		Mouse.Replies.Enqueue(new byte[] { 0x0C, 0xFF });
		Assert.False(API.SetMacroData(2, Bytes));
		Assert.Equal(4, Mouse.Received.Count);
	}
}
