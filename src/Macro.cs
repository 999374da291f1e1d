using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
// One macro entry as the configuration program shows it.
public struct Data
{
	public bool IsMouse;
	public string KeyOrDelay;
	public string DownOrUp;
	public string Action;
	public string ms;
	public string ScanCode;
	public string No;
}
// One event of a raw-input report, as Macro.RecordMacro returns it.
public class KeyRecord
{
	public bool IsMouse;
	public string Button;
	public string Action;
	public string Delay;
	public string Kcode;
}
public class Macro
{
	// Key names by scan code, E0 keys at scan code + 0x80. Null until initKeyDatax fills it.
	public static string[] KeyboardDatax = new string[256];
	// Mouse buttons in the order of their usButtonFlags bits; their codes are MouseCode + index,
	// where the key table names no key. A move has the code MoveCode.
	static readonly string[] MouseButtons = { "Left Button", "Right Button", "Middle Button", "Button 4", "Button 5" };
	const int MouseCode = 0x5A, MoveCode = 3;
	public static Stopwatch Watchtime = new Stopwatch();
	// Watchtime ticks of the previous key or button event, of the previous move, and of the report
	// being recorded; 0 before the first.
	public static long Time1, Time2, Time3;
	public static void initKeyDatax() {
		"None|Esc|1|2|3|4|5|6|7|8|9|0|-|=|Backspace|Tab|Q|W|E|R|T|Y|U|I|O|P|[|]|Enter|L-Ctrl|A|S|D|F|G|H|J|K|L|;|'|`|L-Shift|\\|Z|X|C|V|B|N|M|,|.|/|R-Shift|Num *|L-Alt|Space|Caps Lock|F1|F2|F3|F4|F5|F6|F7|F8|F9|F10|Num Lock|Scroll Lock|Num 7|Num 8|Num 9|Num -|Num 4|Num 5|Num 6|Num +|Num 1|Num 2|Num 3|Num 0|Num .|||<>|F11|F12".Split('|').CopyTo(KeyboardDatax, 0);
		foreach (string Key in "1C Num Enter|1D R-Ctrl|35 Num /|37 Print Screen|38 R-Alt|47 Home|48 Up|49 Page Up|4B Left|4D Right|4F End|50 Down|51 Page Down|52 Insert|53 Delete|5B L-Win|5C R-Win|5D Menu".Split('|'))
			KeyboardDatax[0x80 + Convert.ToInt32(Key.Substring(0, 2), 16)] = Key.Substring(3);
	}
	// { key name, scan code in hex, "Key down" or "Key up" }. Flags & 2 marks an E0 key; a key the
	// table does not name is named by its virtual-key code.
	public static string[] RetuenKeyboardHScanCode(int Message, int Flags, int MakeCode, int VKey) {
		if (KeyboardDatax[0] == null)
			initKeyDatax();
		int Code = MakeCode + ((Flags & 2) == 2 ? 0x80 : 0);
		string Name = string.IsNullOrEmpty(KeyboardDatax[Code]) ? ((System.Windows.Forms.Keys)VKey).ToString() : KeyboardDatax[Code];
		return new string[] { Name, Code.ToString("X"), Message == 0x101 || Message == 0x105 ? "Key up" : "Key down" };
	}
	// { button, "Key down" or "Key up" } of the first button flag set in the report.
	public static string[] GetMouseData(int usButtonFlags, int usFlags) {
		for (int i = 0; i < 10; i++) {
			if (API.Get16BitState(usButtonFlags, 0x0F - i))
				return new string[] { MouseButtons[i / 2], i % 2 == 0 ? "Key down" : "Key up" };
		}
		return new string[] { null, null };
	}
	// [0] the key or button event of the report (Button null when it has none), [1] its move or null.
	public static KeyRecord[] RecordMacro(int[][] RawData) {
		KeyRecord[] Key = { new KeyRecord(), null };
		Time3 = Watchtime.ElapsedTicks;
		if (RawData[0][0] == 1) {
			string[] Event = RetuenKeyboardHScanCode(RawData[2][5], RawData[2][2], RawData[2][1], RawData[2][3]);
			Key[0] = new KeyRecord { Button = Event[0], Action = Event[2], Kcode = Event[1] };
		}
		else if (RawData[0][0] == 0) {
			string[] Event = GetMouseData(RawData[1][1], RawData[1][0]);
			Key[0] = new KeyRecord { IsMouse = true, Button = Event[0], Action = Event[1], Kcode = (MouseCode + Array.IndexOf(MouseButtons, Event[0])).ToString("X") };
			// The move's X and Y bytes make one word, X low.
			if (RawData[1][2] != 0 || RawData[1][3] != 0)
				Key[1] = new KeyRecord { IsMouse = true, Button = ((byte)RawData[1][2] + (byte)RawData[1][3] * 256).ToString("X4"), Action = "Move", Delay = Since(ref Time2), Kcode = MoveCode.ToString("X") };
		}
		if (Key[0].Button != null)
			Key[0].Delay = Since(ref Time1);
		return Key;
	}
	// Milliseconds from Time to the report being recorded, "0" for the first; Time moves to it.
	static string Since(ref long Time) {
		string Delay = Time == 0 ? "0" : ((Time3 - Time) * 1000 / Stopwatch.Frequency).ToString();
		Time = Time3;
		return Delay;
	}
	static string[] Folders() {
		return new string[] { API.MacroFolder, API.MacroCacheFolder };
	}
	// First line Method#DelayMode#RepeatCount#CommandDelay, then an entry a line: code#updown#delay in
	// hex (updown 1 = key up), a move code#0#delay#XY.
	public static bool HDD_MacroSave(string MacroName, string Method, string DelayMode, int RepeatCount, int CommandDelay) {
		try {
			List<string> Lines = new List<string> { Method + "#" + DelayMode + "#" + RepeatCount + "#" + CommandDelay };
			foreach (Data d in API.MacroUIData) {
				string Line = Convert.ToInt32(d.ScanCode).ToString("X") + "#" + (d.DownOrUp == "Key up" ? 1 : 0) + "#" + Convert.ToInt32(d.ms).ToString("X");
				Lines.Add(d.DownOrUp == "Move" ? Line + "#" + d.KeyOrDelay : Line);
			}
			foreach (string Folder in Folders()) {
				Directory.CreateDirectory(Folder);
				File.WriteAllLines(Folder + MacroName + API.MacroExt, Lines);
			}
			return true;
		}
		catch (Exception) {
		}
		return false;
	}
	public static bool LoadMacroDataToUI(string MacroSelectName, ref string Method, ref string DelayMode, ref int RepeatCount, ref int CommandDelay) {
		try {
			string[] Lines = File.ReadAllLines(API.MacroFolder + MacroSelectName + API.MacroExt);
			string[] Head = Lines[0].Split('#');
			Method = Head[0];
			DelayMode = Head[1];
			RepeatCount = Convert.ToInt32(Head[2]);
			CommandDelay = Convert.ToInt32(Head[3]);
			if (KeyboardDatax[0] == null)
				initKeyDatax();
			API.MacroUIData.Clear();
			for (int i = 1; i < Lines.Length; i++) {
				string[] Field = Lines[i].Split('#');
				int Code = Convert.ToInt32(Field[0], 16);
				Data d = new Data();
				d.ScanCode = Code.ToString();
				d.ms = Convert.ToInt32(Field[2], 16).ToString();
				if (Field.Length == 4) {
					d.IsMouse = true;
					d.KeyOrDelay = Field[3];
					d.DownOrUp = "Move";
				}
				else {
					d.IsMouse = Code >= MouseCode && Code < MouseCode + MouseButtons.Length;
					d.KeyOrDelay = d.IsMouse ? MouseButtons[Code - MouseCode] : KeyboardDatax[Code];
					d.DownOrUp = Field[1] == "1" ? "Key up" : "Key down";
					d.No = "1";
				}
				d.Action = d.DownOrUp + d.IsMouse.ToString().ToUpper();
				API.MacroUIData.Add(d);
			}
			return true;
		}
		catch (Exception) {
		}
		return false;
	}
	public static string[] LoadMacroFileList() {
		try {
			return Directory.GetFiles(API.MacroFolder, "*" + API.MacroExt).Select(Path.GetFileNameWithoutExtension).OrderBy(Name => Name).ToArray();
		}
		catch (Exception) {
		}
		return new string[0];
	}
	public static bool HDD_MacroDelete(string MacroName) {
		try {
			if (!File.Exists(API.MacroFolder + MacroName + API.MacroExt))
				return false;
			foreach (string Folder in Folders())
				File.Delete(Folder + MacroName + API.MacroExt);
			return true;
		}
		catch (Exception) {
		}
		return false;
	}
	// Copies the macro file chosen in a WPF open-file dialog owned by W into the macro folders.
	public static bool HDD_MacroOpen(Window W) {
		try {
			Microsoft.Win32.OpenFileDialog Dialog = new Microsoft.Win32.OpenFileDialog();
			Dialog.Filter = "Macro(*" + API.MacroExt + ")|*" + API.MacroExt;
			if (Dialog.ShowDialog(W) != true)
				return false;
			foreach (string Folder in Folders()) {
				Directory.CreateDirectory(Folder);
				File.Copy(Dialog.FileName, Folder + Path.GetFileName(Dialog.FileName), true);
			}
			return true;
		}
		catch (Exception) {
		}
		return false;
	}
	// The device bytes of a macro file; Method and Repeat come from its first line.
	public static byte[] Loadmacrofile(string[] MacroTxtData) {
		string[] Head = MacroTxtData[0].Split('#');
		return API.MacroBytes(MacroTxtData.Skip(1).ToArray(), Convert.ToByte(Head[0]), Convert.ToByte(Head[2]));
	}
}
