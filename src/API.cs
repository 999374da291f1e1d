/*
 * Turns raw input reports into UI callbacks, records keyboard and mouse events into a capped macro
 * list, builds macro byte images and writes them to the device, sends LED test commands, reads
 * firmware and battery values, and stores launch-app settings in the registry. The raw-input
 * handlers share one device filter: deviceName must contain the strings of DeviceInfo[4] and
 * DeviceInfo[5], so DeviceInfo needs at least six entries. Recording keeps shared static state
 * across calls: the stopwatch and times in Macro, KeyData, D, the modifier flags and MacroUIData.
 * Device writes follow one pattern: SetFeature or SendCommand, then a GetFeature read-back checked
 * against a fixed reply header.
 */
using System;
using System.Linq;
using System.Threading;
using System.IO;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Win32;
using SDK.Properties;
public partial class API
{
	/// <summary>
	/// When Data[1][0] is 0 and Data[1][1] is nonzero, Data[1][1] is read as flags. Each of the
	/// five ButtonState entries has one flag that sets it and one that clears it, and a set only
	/// applies while the entry is false. The set test runs before the clear test, so a report
	/// carrying both flags leaves the entry false: false becomes true and is then cleared. Every
	/// path returns false.
	/// </summary>
	public static bool RawinputMouseButtonData(int[][] Data, string deviceName) {
		if (DeviceInfo == null || DeviceInfo.Count == 0)
			return false;
		if (deviceName.Contains(DeviceInfo[4].ToString()) && deviceName.Contains(DeviceInfo[5].ToString())) {
			if (Data[1][0] == 0 && Data[1][1] != 0) {
				int btnstate = Data[1][1];
				if (Get16BitState(btnstate, Pixel_Threshold_2) == true && ButtonState[0] == false)
					ButtonState[0] = true;
				if (Get16BitState(btnstate, Min_SQUAL_Run_1) == true && ButtonState[0] == true)
					ButtonState[0] = false;
				if (Get16BitState(btnstate, Pixel_Threshold_1) == true && ButtonState[1] == false)
					ButtonState[1] = true;
				if (Get16BitState(btnstate, Current_Lift_cut_off) == true && ButtonState[1] == true)
					ButtonState[1] = false;
				if (Get16BitState(btnstate, Min_SQUAL_Run_Default) == true && ButtonState[2] == false)
					ButtonState[2] = true;
				if (Get16BitState(btnstate, 0x0A) == true && ButtonState[2] == true)
					ButtonState[2] = false;
				if (Get16BitState(btnstate, 0x09) == true && ButtonState[3] == false)
					ButtonState[3] = true;
				if (Get16BitState(btnstate, 0x08) == true && ButtonState[3] == true)
					ButtonState[3] = false;
				if (Get16BitState(btnstate, 0x07) == true && ButtonState[4] == false)
					ButtonState[4] = true;
				if (Get16BitState(btnstate, 0x06) == true && ButtonState[4] == true)
					ButtonState[4] = false;
				// The callback runs once per report, after all five entries are updated, and it
				// receives the shared ButtonState array itself.
				if (ButtonTesMode != null)
					ButtonTesMode(ButtonState);
			}
		}
		return false;
	}
	/// <summary>
	/// The keyboard, HID and mouse handlers pass their reports on through callbacks and always
	/// return false. &amp;&amp; binds tighter than ||, so CheckDevice false alone skips the device
	/// filter.
	/// </summary>
	public static bool RawKeyboardinputData(int[][] Data, string deviceName, bool CheckDevice) {
		if (DeviceInfo == null || DeviceInfo.Count == 0)
			return false;
		if (deviceName.Contains(DeviceInfo[4].ToString()) && deviceName.Contains(DeviceInfo[5].ToString()) || CheckDevice == false) {
			// The strings from Macro get one extra slot at the end for Data[2][1]. For example,
			// three strings from Macro give D a length of 4, with D[3] set to Data[2][1].
			String[] TmpS = Macro.RetuenKeyboardHScanCode(Data[2][5], Data[2][2], Data[2][1], Data[2][3]);
			String[] D = new String[TmpS.Length + 1];
			for (int i = 0; i < TmpS.Length; i++) {
				D[i] = TmpS[i];
			}
			D[D.Length - 1] = Data[2][1].ToString();
			RawKeyboardInput(D);
		}
		return false;
	}
	public static bool RawHIDinputData(int[][] Data, string deviceName, bool CheckDevice) {
		if (DeviceInfo == null || DeviceInfo.Count == 0)
			return false;
		if (deviceName.Contains(DeviceInfo[4].ToString()) && deviceName.Contains(DeviceInfo[5].ToString()) || CheckDevice == false) {
			String[] D = new String[1];
			// Data[3][0] is the low byte and Data[3][1] the high byte. For example, 0x34 and 0x12
			// give 52 + 18 * 256 = 4660, sent as the string "4660".
			D[0] = (Data[3][0] + (Data[3][1] * 256)).ToString();
			RawHIDInputX(D);
		}
		return false;
	}
	public static bool RawMouseinputData(int[][] Data, string deviceName, bool CheckDevice) {
		if (DeviceInfo == null || DeviceInfo.Count == 0)
			return false;
		if (deviceName.Contains(DeviceInfo[4].ToString()) && deviceName.Contains(DeviceInfo[5].ToString()) || CheckDevice == false) {
			// Data[1][1] is passed first and Data[1][0] second, the reverse of their order in the
			// array.
			String[] MouseData = Macro.GetMouseData(Data[1][1], Data[1][0]);
			RawMouseInput(MouseData);
		}
		return false;
	}
	/// <summary>
	/// Returns true only when a key-down or key-up entry was appended and the list is still within
	/// the cap checked by checkMacroLength. Any other outcome returns false, including recording
	/// being off, a repeated modifier key-down, a report with no button, and an exception while
	/// adding the entry.
	/// </summary>
	public static bool RawInput_Record_Mouse_Keyboard(int[][] RawData, bool WithDelay, bool SetDelay, string Delay, bool RecordMove) {
		// With recording off, the timers are cleared and the stopwatch is reset, so the next
		// recording starts timing from zero.
		if (Enable_Macro_Record == false) {
			Macro.Time1 = 0;
			Macro.Time2 = 0;
			Macro.Time3 = 0;
			Macro.Watchtime.Stop();
			Macro.Watchtime.Reset();
			return false;
		}
		// The stopwatch starts on the first report that arrives after recording is turned on.
		if (Enable_Macro_Record == true && Macro.Watchtime.IsRunning == false) {
			Macro.Watchtime.Reset();
			Macro.Watchtime.Start();
		}
		if (Macro.KeyboardDatax[0] == null)
			Macro.initKeyDatax();
		// KeyData[1] is an extra entry that is added only when RecordMove is set. It goes in
		// before the KeyData[0] event. If the cap is reached at that point, the event is dropped.
		KeyData = Macro.RecordMacro(RawData);
		if (KeyData[1] != null && RecordMove && KeyData[1].Action != null) {
			D = new Data();
			D.IsMouse = KeyData[1].IsMouse;
			D.KeyOrDelay = KeyData[1].Button;
			D.DownOrUp = KeyData[1].Action;
			D.Action = KeyData[1].Action + KeyData[1].IsMouse.ToString().ToUpper();
			D.ms = KeyData[1].Delay;
			// Kcode is parsed as hex and stored as a decimal string. For example, "1E" becomes
			// "30". A Kcode that is not hex throws here, outside the try block.
			D.ScanCode = Convert.ToInt32(KeyData[1].Kcode, 16).ToString();
			MacroUIData.Add(D);
			if (checkMacroLength())
				return false;
		}
		// Each left or right modifier has its own held flag. A second key-down while the flag is
		// set returns without recording, so auto-repeat adds no entries. Key-ups are recorded
		// whether or not the flag was set.
		if (KeyData[0].Button != null) {
			if (KeyData[0].IsMouse == false && KeyData[0].Action == "Key down") {
				if (KeyData[0].Button == "L-Ctrl") {
					if (Lctrl)
						return false;
					else
						Lctrl = true;
				}
				else if (KeyData[0].Button == "L-Shift") {
					if (Lshift)
						return false;
					else
						Lshift = true;
				}
				else if (KeyData[0].Button == "L-Alt") {
					if (Lalt)
						return false;
					else
						Lalt = true;
				}
				else if (KeyData[0].Button == "L-Win") {
					if (Lwin)
						return false;
					else
						Lwin = true;
				}
				else if (KeyData[0].Button == "R-Ctrl") {
					if (Rctrl)
						return false;
					else
						Rctrl = true;
				}
				else if (KeyData[0].Button == "R-Shift") {
					if (Rshift)
						return false;
					else
						Rshift = true;
				}
				else if (KeyData[0].Button == "R-Alt") {
					if (Ralt)
						return false;
					else
						Ralt = true;
				}
				else if (KeyData[0].Button == "R-Win") {
					if (Rwin)
						return false;
					else
						Rwin = true;
				}
			}
			else if (KeyData[0].IsMouse == false && KeyData[0].Action == "Key up") {
				if (KeyData[0].Button == "L-Ctrl") {
					if (Lctrl)
						Lctrl = false;
				}
				else if (KeyData[0].Button == "L-Shift") {
					if (Lshift)
						Lshift = false;
				}
				else if (KeyData[0].Button == "L-Alt") {
					if (Lalt)
						Lalt = false;
				}
				else if (KeyData[0].Button == "L-Win") {
					if (Lwin)
						Lwin = false;
				}
				else if (KeyData[0].Button == "R-Ctrl") {
					if (Rctrl)
						Rctrl = false;
				}
				else if (KeyData[0].Button == "R-Shift") {
					if (Rshift)
						Rshift = false;
				}
				else if (KeyData[0].Button == "R-Alt") {
					if (Ralt)
						Ralt = false;
				}
				else if (KeyData[0].Button == "R-Win") {
					if (Rwin)
						Rwin = false;
				}
			}
		}
		else
			return false;
		// The event's delay is not stored on its own new entry. It is written onto the last entry
		// already in MacroUIData, as the time to wait after that entry. The new entry gets "0"
		// until the next event.
		D = new Data();
		D.ms = "0";
		if (KeyData[0].Action == "Key up" || KeyData[0].Action == "Key down") {
			try {
				if (KeyData[0].Delay != "0" && KeyData[0].Delay != null) {
					D.ms = KeyData[0].Delay;
					if (WithDelay)
						D.ms = KeyData[0].Delay;
					else if (SetDelay)
						D.ms = Delay;
					else
						D.ms = "0";
					// The last entry is read, changed, and written back by removing it and
					// re-adding it, so it stays last in the list. An empty MacroUIData here goes
					// to the catch block.
					Data d = MacroUIData[MacroUIData.Count - 1];
					d.ms = D.ms;
					MacroUIData.RemoveAt(MacroUIData.Count - 1);
					MacroUIData.Add(d);
				}
				if (KeyData[0].Action == "Key up")
					D.DownOrUp = "Key up";
				else if (KeyData[0].Action == "Key down")
					D.DownOrUp = "Key down";
				D.IsMouse = KeyData[0].IsMouse;
				D.KeyOrDelay = KeyData[0].Button;
				D.Action = KeyData[0].Action + KeyData[0].IsMouse.ToString().ToUpper();
				D.ms = "0";
				D.ScanCode = Convert.ToInt32(KeyData[0].Kcode, 16).ToString();
				D.No = "1";
				MacroUIData.Add(D);
				// The return value is the inverse of the cap check, so the caller only sees true
				// when the entry was kept.
				if (checkMacroLength())
					return false;
				else
					return true;
			}
			catch (Exception) {
			}
		}
		// Reached when the action is neither key up nor key down, or when the try block throws.
		return false;
	}
	/// <summary>
	/// The cap is 0x1FE, that is 510 entries. The method returns true whenever the count was above
	/// the cap, after trimming, and false otherwise. Trailing key-downs are removed first. For
	/// example, 511 entries ending in a key-down drop to 510, and the method returns true.
	/// </summary>
	private static bool checkMacroLength() {
		if (MacroUIData.Count > 0x1FE) {
			while (MacroUIData.Count > 0) {
				Data d = MacroUIData[MacroUIData.Count - 1];
				if (d.DownOrUp == "Key down") {
					MacroUIData.RemoveAt(MacroUIData.Count - 1);
				}
				else
					break;
			}
			if (MacroUIData.Count <= 0x1FE)
				return true;
			else {
				Data d = MacroUIData[MacroUIData.Count - 1];
				// If the list still ends with a key-up, key-down entries are searched backward and
				// removed. The match compares each entry's KeyOrDelay with the static D, the entry
				// just added, so the key-downs of other keys stay.
				if (d.DownOrUp == "Key up") {
					// After a removal at i, the entry that was at i + 1 moves down to i. When the
					// list still ends with a key-up, i++ followed by i-- checks index i again.
					int i = MacroUIData.Count - 1;
					while (i >= 0) {
						if (MacroUIData[i].DownOrUp == "Key down" && MacroUIData[i].KeyOrDelay == D.KeyOrDelay) {
							MacroUIData.RemoveAt(i);
							d = MacroUIData[MacroUIData.Count - 1];
							if (d.DownOrUp == "Key up")
								i++;
						}
						i--;
					}
				}
				return true;
			}
		}
		else
			return false;
	}
	/// <summary>
	/// This and the next members pass their arguments to Macro and return its result unchanged.
	/// </summary>
	public static byte[] Loadmacrofile(string[] MacroTxtData) {
		return Macro.Loadmacrofile(MacroTxtData);
	}
	/// <summary>
	/// MacroName and MacroExt are joined to each folder by plain concatenation, so each folder
	/// string must end with a separator. The default macro resource is written to the cache first.
	/// If the second write fails, the cache copy stays and false is returned.
	/// </summary>
	public static bool CreateNewMacroFile(string MacroName) {
		if (!Directory.Exists(MacroFolder))
			Directory.CreateDirectory(MacroFolder);
		if (!Directory.Exists(MacroCacheFolder))
			Directory.CreateDirectory(MacroCacheFolder);
		try {
			File.WriteAllBytes(MacroCacheFolder + MacroName + MacroExt, Resources.MacroDefault);
			File.WriteAllBytes(MacroFolder + MacroName + MacroExt, Resources.MacroDefault);
			return true;
		}
		catch (Exception) {
		}
		return false;
	}
	public static bool HDD_MacroSave(string MacroName, string Method, string DelayMode, int RepeatCount, int CommandDelay) {
		return Macro.HDD_MacroSave(MacroName, Method, DelayMode, RepeatCount, CommandDelay);
	}
	public static bool LoadMacroDataToUI(string MacroSelectName, ref string Method, ref string DelayMode, ref int RepeatCount, ref int CommandDelay) {
		return Macro.LoadMacroDataToUI(MacroSelectName, ref Method, ref DelayMode, ref RepeatCount, ref CommandDelay);
	}
	public static string[] LoadMacroFileList() {
		return Macro.LoadMacroFileList();
	}
	public static bool HDD_MacroDelete(string MacroName) {
		return Macro.HDD_MacroDelete(MacroName);
	}
	public static bool HDD_MacroOpen(Window W) {
		return Macro.HDD_MacroOpen(W);
	}
	// The device bytes of a macro from its '#'-separated hex lines: MacroSize bytes, the header and then
	// the commands.
	internal static byte[] MacroBytes(string[] Cmd, byte Method, byte Repeat) {
		int Dtimes = 0;
		// Each line may hold at most four '#' fields. A fifth field throws, and a shorter line
		// leaves its missing fields as 0.
		int[,] Cmdx = new int[Cmd.Length, 4];
		for (int i = 0; i < Cmd.Length; i++) {
			String[] tmp = Cmd[i].Split('#');
			for (int j = 0; j < tmp.Length; j++) {
				Cmdx[i, j] = Convert.ToInt32(tmp[j], 16);
			}
		}
		byte[] Data = new byte[MacroSize];
		for (int i = 0; i < MacroSize; i++) {
			Data[i] = 0x0;
		}
		// Header layout: byte 0 is Method, byte 1 is Repeat, byte 2 is 1, and bytes 3–4 hold
		// the total command length low byte first. Commands start at byte 5, each one where
		// the last one ended.
		Data[0] = Method;
		Data[1] = Repeat;
		Data[2] = 1;
		for (int i = 0; i < Cmdx.GetLength(0); i++) {
			// A type-3 line takes 6 bytes: type, field 3 low and high, 1, field 2 low and high.
			// For example, "3#0#1F4#A" gives {3,0,500,10} and the bytes 3, 10, 0, 1, 0xF4, 0x01.
			if (Cmdx[i, 0] == 3) {
				Data[5 + Dtimes] = (byte)Cmdx[i, 0];
				Data[5 + Dtimes + 1] = (byte)(Cmdx[i, 3] % 256);
				Data[5 + Dtimes + 2] = (byte)(Cmdx[i, 3] / 256);
				Data[5 + Dtimes + 3] = 1;
				Data[5 + Dtimes + 4] = (byte)(Cmdx[i, 2] % 256);
				Data[5 + Dtimes + 5] = (byte)(Cmdx[i, 2] / 256);
				Dtimes += 6;
			}
			else {
				// Any other line takes 4 bytes: field 0 plus field 1 times 128, 1, field 2 low and
				// high. For example, "1#1#4" gives 0x81, 1, 4, 0. The offsets are not checked, so
				// all commands must fit in MacroSize minus 5 bytes.
				Data[5 + Dtimes] = (byte)(Cmdx[i, 0] + (Cmdx[i, 1] * 128));
				Data[5 + Dtimes + 1] = 1;
				Data[5 + Dtimes + 2] = (byte)(Cmdx[i, 2] % 256);
				Data[5 + Dtimes + 3] = (byte)(Cmdx[i, 2] / 256);
				Dtimes += 4;
			}
		}
		// Dtimes is the total command length. For example, one type-3 command and one other
		// command give 10, so Data[3] is 10 and Data[4] is 0.
		Data[3] = (byte)(Dtimes % 256);
		Data[4] = (byte)(Dtimes / 256);
		return Data;
	}
	/// <summary>
	/// Asks the user to pick a text file and builds its macro image. The image is written under
	/// MacroNum and read back. Only when the reply header matches is Button assigned to that macro
	/// and the setting enabled. A cancelled dialog or a missing device returns false. The file is
	/// read before the device is checked.
	/// </summary>
	public static bool SetTestModeMacroData(byte Button, byte MacroNum, byte Method, byte Repeat) {
		System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
		openFileDialog1.FileName = "";
		openFileDialog1.InitialDirectory = null;
		openFileDialog1.Filter = "Macro txt(*.txt)|*.txt";
		if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
			byte[] Data = MacroBytes(File.ReadAllLines(openFileDialog1.FileName), Method, Repeat);
			if (UseDevice == "")
				return false;
			byte Byteadd = 0;
			// ProfileMemSize must not exceed MacroSize. The byte sum wraps modulo 256.
			for (int i = 0; i < ProfileMemSize; i++) {
				Byteadd += Data[i];
			}
			if (Byteadd != 0)
				Byteadd = Convert.ToByte(0xFF - Byteadd + 1);
			byte[] buf = new byte[MacroSize + 5];
			buf[0] = ReportID;
			buf[1] = LEDZONE1_Color_2_B;
			buf[2] = 0x01;
			buf[3] = MacroNum;
			buf[4] = Byteadd;
			for (int i = 5; i < (MacroSize + 5); i++) {
				buf[i] = Data[i - 5];
			}
			SetFeature(buf, MacroWriteDelay);
			GetFeature(out buf, Current_Lift_cut_off);
			if (buf[0] == ReportID && buf[1] == WheelUpParameter3 && buf[2] == LEDZONE1_Color_2_B && buf[3] == 0x01) {
				WriteButtonFunction(Button, "Macro", MacroNum, 0);
				EnableSetting();
				return true;
			}
			return false;
		}
		return false;
	}
	internal static bool SetMacroData(byte idx, byte[] MacroData) {
		// For this DeviceInfo[1] value, the macro is sent as two 128-byte pages, and x[4] carries
		// the page index in place of a checksum. MacroData must hold at least 256 bytes. Each
		// page must be acknowledged, else false is returned and the rest is not sent.
		if (Convert.ToInt32(DeviceInfo[1]) == 134) {
			for (byte j = 0; j < 2; j++) {
				byte[] x = new byte[MacroSize + 5];
				x[0] = ReportID;
				x[1] = LEDZONE1_Color_2_B;
				x[2] = 0x01;
				x[3] = idx;
				x[4] = j;
				for (int i = 0; i < 128; i++) {
					x[5 + i] = MacroData[i + (j * 128)];
				}
				SetFeature(x, 70);
				GetFeature(out x, Current_Lift_cut_off);
				if (!(x[0] == ReportID && x[1] == WheelUpParameter3 && x[2] == LEDZONE1_Color_2_B && x[3] == 0x01))
					return false;
			}
			return true;
		}
		else if (Convert.ToInt32(DeviceInfo[1]) == 0x806) {
			byte Byteadd = 0;
			for (int i = 0; i < MacroData.Length; i++) {
				Byteadd += MacroData[i];
			}
			if (Byteadd != 0)
				Byteadd = Convert.ToByte(0xFF - Byteadd + 1);
			byte[] x = new byte[MacroSize + 5];
			x[0] = ReportID;
			x[1] = LEDZONE1_Color_2_B;
			x[2] = 0x01;
			x[3] = idx;
			x[4] = Byteadd;
			for (int i = 5; i < (MacroData.Length + 5); i++) {
				x[i] = MacroData[i - 5];
			}
			SetFeature(x, MacroWriteDelay);
			GetFeature(out x, Current_Lift_cut_off);
			if (x[0] == ReportID && x[1] == WheelUpParameter3 && x[2] == LEDZONE1_Color_2_B && x[3] == 0x01)
				return true;
		}
		// Also reached for any other DeviceInfo[1] value, with nothing sent, and when the single
		// write is not acknowledged.
		return false;
	}
	public static bool SetLEDTestMode(byte LED, byte[] Color) {
		if (UseDevice == "")
			return false;
		// LED goes in byte 5, and the first three Color bytes follow it. Color must hold at least
		// three bytes, as in every LED test here.
		byte[] x = new byte[] { 0x0C, 0xC4, 0x03, 0x02, 0x03, LED, Color[0], Color[1], Color[2] };
		return SendCommand(x, CommandDelay);
	}
	public static bool SetGalsaFenLEDTestMode(byte LED, byte[] Color) {
		if (UseDevice == "")
			return false;
		// Four commands are sent in order, and only the result of the last one is returned.
		SendCommand(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x05, 0x02, 0x00, 0x00, 0x01, 0x06, 0x10, 0x01 }, CommandDelay);
		SendCommand(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x05, 0x02, 0x00, 0x01, 0x01, 0x06, 0x10, 0x01 }, CommandDelay);
		SendCommand(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x04, 0x02, 0x01, 0x01, Color[0], Color[1], Color[2] }, CommandDelay);
		return SendCommand(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x04, 0x02, 0x01, 0x00, Color[0], Color[1], Color[2] }, CommandDelay);
	}
	public static bool SetASUSLEDTestMode(byte LED, byte[] Color) {
		if (UseDevice == "")
			return false;
		byte[] LED_CMD = new byte[8] { 0x00, 0xFA, 0x01, 0x00, 0x00, Color[0], Color[1], Color[2] };
		return SetInterrupt_out(ref LED_CMD, 10);
	}
	/// <summary>
	/// The setter and the getter use the same memory address 0x93, so an ID that is written reads
	/// back here.
	/// </summary>
	public static bool SetEEPROM_ID_AP(byte ID) {
		return WriteMemData(0x93, ID, true);
	}
	public static bool GetEEPROM_ID_AP(ref byte ID) {
		return ReadMemData(0x93, ref ID, true);
	}
	/// <summary>
	/// Returns a fixed string with one supported device per line.
	/// </summary>
	public static string Support_Device() {
		return "MP416(Renvavan)\nMP423(Renvavan)\nMP453(Renvavan)\nMP451(Renvavan)\nMP452(Renvavan)\nMP458(Renvavan)";
	}
	public static bool SetQuasatia_MP389_LEDTestMode(byte RGB) {
		if (UseDevice == "")
			return false;
		// Below 3, the method sends a reset, then RGB, waits, then sends RGB + 3. For example, RGB
		// 1 sends 1 and then 4. Any other value sends a single command.
		if (RGB < 3) {
			SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 3, 0, 0, 0, 0, 0 }, CommandDelay);
			SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 1, RGB, 0, 0, 0 }, CommandDelay);
			Thread.Sleep(LEDZONE5_Color_4_R);
			return SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 1, Convert.ToByte(RGB + 3), 0, 0, 0 }, CommandDelay);
		}
		else
			return SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 3, 0x01, 0, 0, 0, 0 }, CommandDelay);
	}
	public static bool SetQuasatia_M390_LEDTestMode(byte[] Color) {
		if (UseDevice == "")
			return false;
		return SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 3, 1, Color[0], Color[1], Color[2], 0 }, CommandDelay);
	}
	public static bool SetQuasatia_GM70_LEDTestMode(byte[] Color, byte LEDRepeat) {
		if (UseDevice == "")
			return false;
		SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 3, 0, 0, 0, 0, 0, 0 }, CommandDelay);
		// LEDRepeat 0 sends 4 then 0, 1 sends 5 then 1, and 2 sends 2. Any other value sends 4, 5
		// and 3. After that, the same color is set for indices 0, 1 and 2, and only the last
		// send's result is returned.
		switch (LEDRepeat) {
			case 0:
				SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 1, 0x04, 0, 0, 0, 0, 0 }, CommandDelay);
				SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 1, 0x00, 0, 0, 0, 0, 0 }, CommandDelay);
				break;
			case 1:
				SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 1, 0x05, 0, 0, 0, 0, 0 }, CommandDelay);
				SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 1, 0x01, 0, 0, 0, 0, 0 }, CommandDelay);
				break;
			case 2:
				SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 1, 0x02, 0, 0, 0, 0, 0 }, CommandDelay);
				break;
			default:
				SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 1, 0x04, 0, 0, 0, 0, 0 }, CommandDelay);
				SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 1, 0x05, 0, 0, 0, 0, 0 }, CommandDelay);
				SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 1, 0x03, 0, 0, 0, 0, 0 }, CommandDelay);
				break;
		}
		SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 4, 0x00, 0, 0, 0, 0, 0 }, CommandDelay);
		SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 4, 0x01, 0x00, Color[0], Color[1], Color[2], 0 }, CommandDelay);
		SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 4, 0x01, 0x01, Color[0], Color[1], Color[2], 0 }, CommandDelay);
		return SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 4, 0x01, 0x02, Color[0], Color[1], Color[2], 0 }, CommandDelay);
	}
	public static bool SetQuasatia_GM77V2_LEDTestMode(byte[] Color, byte LEDCount) {
		if (UseDevice == "")
			return false;
		byte[] buf = new byte[B2Function];
		byte Byteadd = 0;
		// Below B1Parameter1, only the single byte at 4 + LEDCount is set and the rest stay zero.
		// Otherwise every byte from index 4 cycles through Color as R, G, B. For example, a
		// 10-byte buffer gets R,G,B,R,G,B. The two's-complement checksum of bytes 4 and up goes in
		// buf[3].
		if (LEDCount < B1Parameter1) {
			buf[4 + LEDCount] = LEDZONE2_Color_4_B;
			for (int i = 4; i < B2Function; i++) {
				Byteadd += buf[i];
			}
		}
		else {
			for (int i = 4; i < B2Function; i++) {
				buf[i] = Color[(i - 4) % 3];
				Byteadd += buf[i];
			}
		}
		if (Byteadd != 0)
			Byteadd = Convert.ToByte(0xFF - Byteadd + 1);
		buf[0] = 0x0F;
		buf[1] = 0x00;
		buf[2] = 0x00;
		buf[3] = Byteadd;
		return SendCommand(buf, CommandDelay);
	}
	public static bool SetQuasatia_GM77V2_LEDTestMode_85(byte[] Color, byte LEDCount) {
		if (UseDevice == "")
			return false;
		byte[] buf = new byte[B7Parameter2];
		byte Byteadd = 0;
		// Same layout as the method above, with a different buffer length and a different
		// single-LED limit.
		if (LEDCount < B6Parameter3) {
			buf[4 + LEDCount] = LEDZONE2_Color_4_B;
			for (int i = 4; i < B7Parameter2; i++) {
				Byteadd += buf[i];
			}
		}
		else {
			for (int i = 4; i < B7Parameter2; i++) {
				buf[i] = Color[(i - 4) % 3];
				Byteadd += buf[i];
			}
		}
		if (Byteadd != 0)
			Byteadd = Convert.ToByte(0xFF - Byteadd + 1);
		buf[0] = 0x0F;
		buf[1] = 0x00;
		buf[2] = 0x00;
		buf[3] = Byteadd;
		return SendCommand(buf, CommandDelay);
	}
	public static bool SetQuasatia_RENVAVAN_MOUSEPAD_LEDTestMode(byte[] Color, byte LEDCount) {
		if (UseDevice == "")
			return false;
		byte[] buf = new byte[DPI1Y_Low];
		// Four RGB triples fill bytes 10 to 21, and a fixed command is sent before the buffer.
		for (int i = 0; i < 4; i++) {
			buf[10 + (i * 3)] = Color[0];
			buf[0x0B + (i * 3)] = Color[1];
			buf[0x0C + (i * 3)] = Color[2];
		}
		buf[0] = 0x09;
		buf[1] = 0x00;
		buf[2] = 0x00;
		buf[3] = 0x00;
		SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 4, 0x01, 0x00 }, CommandDelay);
		return SendCommand(buf, CommandDelay);
	}
	public static bool SetQuasatia_GM75V5_LEDTestMode(byte[] Color, byte LEDRepeat) {
		if (UseDevice == "")
			return false;
		byte[] buf = new byte[] { 0x0C, LEDZONE1_Color_2_R, 3, 5, 0x00, Color[0], Color[1], Color[2], 0x81 };
		// Byte 4 is overwritten with 0x09 before the send. The method returns true whatever
		// SendCommand reports.
		buf[4] = 0x09;
		SendCommand(buf, CommandDelay);
		return true;
	}
	public static bool Quasatia_Get_FW_Ver(ref byte FW) {
		if (UseDevice == "")
			return false;
		byte[] FWVer = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		// Polls up to five times and stops when WheelUpParameter3 appears in reply byte 0 or byte
		// 1. Where the marker sits decides the version byte: byte 0 gives FWVer[3] and byte 1
		// gives FWVer[4]. With no match, FW is left unchanged and true is still returned.
		for (int i = 0; i < 5; i++) {
			SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 8, 0x00, 0x00 }, CommandDelay);
			Thread.Sleep(B10Parameter2);
			GetFeature(out FWVer, Current_Lift_cut_off);
			Thread.Sleep(CommandDelay);
			if (FWVer[0] == WheelUpParameter3 || FWVer[1] == WheelUpParameter3)
				break;
		}
		if (FWVer[0] == WheelUpParameter3)
			FW = FWVer[3];
		else if (FWVer[1] == WheelUpParameter3)
			FW = FWVer[4];
		return true;
	}
	public static bool Quasatia_Get_Dongle_FW_Ver(ref byte FW) {
		if (UseDevice == "")
			return false;
		byte[] FWVer = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		// Same polling as the method above, with a leading 0x00 in the request.
		for (int i = 0; i < 5; i++) {
			SendCommand(new byte[] { 0x00, LEDZONE1_Color_2_R, 8, 0x00, 0x00 }, CommandDelay);
			Thread.Sleep(B10Parameter2);
			GetFeature(out FWVer, Current_Lift_cut_off);
			Thread.Sleep(CommandDelay);
			if (FWVer[0] == WheelUpParameter3 || FWVer[1] == WheelUpParameter3)
				break;
		}
		if (FWVer[0] == WheelUpParameter3)
			FW = FWVer[3];
		else if (FWVer[1] == WheelUpParameter3)
			FW = FWVer[4];
		return true;
	}
	public static bool Quasatia_Get_RF_FW_Ver(ref byte FW) {
		if (UseDevice == "")
			return false;
		byte[] FWVer = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		// Same polling as Quasatia_Get_FW_Ver, with 0x02 as the request's fourth byte.
		for (int i = 0; i < 5; i++) {
			SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 8, 0x02, 0x00 }, CommandDelay);
			Thread.Sleep(B10Parameter2);
			GetFeature(out FWVer, Current_Lift_cut_off);
			Thread.Sleep(CommandDelay);
			if (FWVer[0] == WheelUpParameter3 || FWVer[1] == WheelUpParameter3)
				break;
		}
		if (FWVer[0] == WheelUpParameter3)
			FW = FWVer[3];
		else if (FWVer[1] == WheelUpParameter3)
			FW = FWVer[4];
		return true;
	}
	public static bool GalsaFen_Get_FW_Ver(ref int FW) {
		if (UseDevice == "")
			return false;
		byte[] FWVer = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		// Always polls five times and returns false as soon as reply byte 1 equals B22Parameter2.
		// Otherwise the version is built from bytes 8 and 9 of the last reply.
		for (int i = 0; i < 5; i++) {
			SendCommand(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x03, 0x00, B16Parameter1, 0x00 }, CommandDelay);
			Thread.Sleep(30);
			GetFeature(out FWVer, Current_Lift_cut_off);
			if (FWVer[1] == B22Parameter2)
				return false;
		}
		FW = FWVer[8] * LEDZONE2_Color_5_Brightness + FWVer[9];
		return true;
	}
	public static bool BRIVERIA_Set_Get_BatteryCap(ref string Cap) {
		if (UseDevice == "")
			return false;
		byte[] GetBat = new byte[] { 0x00, LEDZONE2_Color_3_G, 0x30, 0x01, 0x00, 0x00 };
		// GetBat has only six bytes, but bytes 6 and 7 are read afterwards, so SendInterrupt_Out
		// must replace it with a longer reply.
		SendInterrupt_Out(ref GetBat);
		int BatVal = GetBat[6] + (GetBat[7] * LEDZONE2_Color_5_Brightness);
		byte BatData = 0x00;
		BatS = Resources.P707_Bat.Split(',');
		// BatData becomes the index of the first threshold that is greater than BatVal. If none
		// is, it becomes B8Parameter2. For example, thresholds "3500,3700,3900" and BatVal 3800
		// give 2. That level is then sent to the device.
		for (byte i = 0; i < BatS.Length; i++) {
			if (BatVal < Convert.ToInt32(BatS[i])) {
				BatData = i;
				break;
			}
			else if (i == BatS.Length - 1)
				BatData = B8Parameter2;
		}
		GetBat = new byte[] { 0x00, LEDZONE2_Color_3_G, 0x30, 0x02, 0x00, BatData };
		SendInterrupt_Out(ref GetBat);
		// The value is divided by 1000 and formatted with the current culture. For example, 3850
		// gives "3.85V" in a culture that uses a point as the decimal separator.
		Cap = ((double)BatVal / 1000).ToString() + "V";
		return true;
	}
	public static bool BRIVERIA_Get_BatteryCap(ref string Cap) {
		if (UseDevice == "")
			return false;
		byte[] GetBat = new byte[] { 0x00, LEDZONE2_Color_3_G, 0x30, 0x01, 0x00, 0x00 };
		SendInterrupt_Out(ref GetBat);
		int BatVal = GetBat[6] + (GetBat[7] * LEDZONE2_Color_5_Brightness);
		Cap = ((double)BatVal / 1000).ToString() + "V";
		return true;
	}
	public static bool GalsaFen_Get_BatteryCap(ref int[] Cap) {
		if (UseDevice == "")
			return false;
		byte[] BatCap = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		// Polls five times and fails as soon as B22Parameter2 appears in reply byte 1. Cap must
		// hold at least two entries, and both get reply byte 8.
		for (int i = 0; i < 5; i++) {
			SendCommand(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x02, 0x00, B16Parameter3, 0x00 }, CommandDelay);
			Thread.Sleep(30);
			GetFeature(out BatCap, Current_Lift_cut_off);
			if (BatCap[1] == B22Parameter2)
				return false;
		}
		Cap[0] = BatCap[8];
		Cap[1] = BatCap[8];
		return true;
	}
	public static bool Quasatia_Wired_Get_BatteryCap(ref int[] Cap) {
		if (UseDevice == "")
			return false;
		byte[] BatCap = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		// All five polls always run, and only the last reply's byte 2 is used. After the device
		// check, the method always returns true.
		for (int i = 0; i < 5; i++) {
			SendCommand(new byte[] { 0x0C, LEDZONE1_Color_2_R, 17, 0, 0, 0 }, CommandDelay);
			Thread.Sleep(30);
			GetFeature(out BatCap, Current_Lift_cut_off);
		}
		Cap[0] = BatCap[2];
		Cap[1] = BatCap[2];
		return true;
	}
	/// <summary>
	/// Creates, or opens if it already exists, Software\GAMING MOUSE\ModelName under the current
	/// user and returns it writable. The caller must close the key.
	/// </summary>
	internal static RegistryKey openModelRegistry() {
		RegistryKey MR = Registry.CurrentUser.OpenSubKey("Software", true).CreateSubKey("GAMING MOUSE");
		MR = Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("GAMING MOUSE", true);
		MR.CreateSubKey(ModelName);
		MR = Registry.CurrentUser.OpenSubKey("Software", true).OpenSubKey("GAMING MOUSE", true).OpenSubKey(ModelName, true);
		return MR;
	}
	public static bool writeLaunchAPRegister(int nProfile, int Button, string[] ProgramInfo) {
		RegistryKey MR = openModelRegistry();
		// For example, profile 2 and button 5 give the value names "Profile2Button5App" and
		// "Profile2Button5AppName". ProgramInfo must hold at least two entries.
		string Key = "Profile" + nProfile.ToString() + "Button" + Button.ToString();
		MR.SetValue(Key + "App", ProgramInfo[0]);
		MR.SetValue(Key + "AppName", ProgramInfo[1]);
		MR.Close();
		return true;
	}
}
