using System;
using System.Threading;
using HidSharp;
public partial class API
{
	// Command groups (byte 2 of { ReportID, LEDZONE1_Color_2_R, group, ... }) of the memory, button and
	// setting commands, and the function code that binds a button to a macro.
	const byte MemoryGroup = 0x0A, EEPROMGroup = 0x0B, ButtonGroup = 0x05, SettingGroup = 0x06, MacroFunction = 0x09;
	static HidStream MouseStream;
	// Opens the mouse and makes it the device every job talks to. A device that cannot be opened
	// leaves none in use.
	public static bool OpenDevice(HidDevice Device) {
		if (MouseStream != null)
			MouseStream.Close();
		MouseStream = null;
		UseDevice = "";
		DeviceInfo.Clear();
		try {
			MouseStream = Device.Open();
			UseDevice = Device.DevicePath;
			DeviceInfo.AddRange(new object[] { Device.VendorID, Device.ProductID, Device.ReleaseNumberBcd, Device.DevicePath, "VID_" + Device.VendorID.ToString("X4"), "PID_" + Device.ProductID.ToString("X4") });
			return true;
		}
		catch (Exception) {
		}
		return false;
	}
	// The buffer is padded to the feature report length before it is set.
	internal static bool SetFeature(byte[] Buf, int Delay) {
		try {
			byte[] Report = new byte[MouseStream.Device.GetMaxFeatureReportLength()];
			Buf.CopyTo(Report, 0);
			MouseStream.SetFeature(Report);
			Thread.Sleep(Delay);
			return true;
		}
		catch (Exception) {
		}
		return false;
	}
	internal static bool GetFeature(out byte[] Buf, int Delay) {
		Buf = new byte[MacroSize + 5];
		try {
			Thread.Sleep(Delay);
			Buf = new byte[MouseStream.Device.GetMaxFeatureReportLength()];
			Buf[0] = ReportID;
			MouseStream.GetFeature(Buf);
			return true;
		}
		catch (Exception) {
		}
		return false;
	}
	internal static bool SendCommand(byte[] Command, int Delay) {
		return SetFeature(Command, Delay);
	}
	// Buf is padded to the output report length and written.
	internal static bool SetInterrupt_out(ref byte[] Buf, int Delay) {
		try {
			Array.Resize(ref Buf, MouseStream.Device.GetMaxOutputReportLength());
			MouseStream.Write(Buf);
			Thread.Sleep(Delay);
			return true;
		}
		catch (Exception) {
		}
		return false;
	}
	// Writes Buf as an output report; the device's input report answer replaces it.
	internal static bool SendInterrupt_Out(ref byte[] Buf) {
		if (!SetInterrupt_out(ref Buf, 0))
			return false;
		try {
			Buf = MouseStream.Read();
			return true;
		}
		catch (Exception) {
		}
		return false;
	}
	// Sends Command and checks the answer { ReportID, WheelUpParameter3, Command[1], Command[2], ... }.
	static bool SendChecked(byte[] Command, out byte[] Answer) {
		Answer = null;
		if (!SendCommand(Command, CommandDelay) || !GetFeature(out Answer, Current_Lift_cut_off))
			return false;
		if (Answer[0] != ReportID || Answer[1] != WheelUpParameter3)
			return false;
		for (int i = 1; i < Command.Length; i++) {
			if (Answer[i + 1] != Command[i])
				return false;
		}
		return true;
	}
	// Write: { ReportID, LEDZONE1_Color_2_R, group, 1, address low, address high, value }.
	internal static bool WriteMemData(int Address, byte Value, bool EEPROM) {
		byte[] Answer;
		return SendChecked(new byte[] { ReportID, LEDZONE1_Color_2_R, EEPROM ? EEPROMGroup : MemoryGroup, 1, (byte)(Address % 256), (byte)(Address / 256), Value }, out Answer);
	}
	// Read: { ReportID, LEDZONE1_Color_2_R, group, 0, address low, address high }; the value follows the
	// echoed command in the answer.
	internal static bool ReadMemData(int Address, ref byte Value, bool EEPROM) {
		byte[] Answer;
		if (!SendChecked(new byte[] { ReportID, LEDZONE1_Color_2_R, EEPROM ? EEPROMGroup : MemoryGroup, 0, (byte)(Address % 256), (byte)(Address / 256) }, out Answer))
			return false;
		Value = Answer[7];
		return true;
	}
	// Binds Button to a function; only "Macro" (Parameter1 = macro number) is known.
	internal static bool WriteButtonFunction(byte Button, string Function, byte Parameter1, byte Parameter2) {
		byte[] Answer;
		if (Function != "Macro")
			return false;
		return SendChecked(new byte[] { ReportID, LEDZONE1_Color_2_R, ButtonGroup, Button, MacroFunction, Parameter1, Parameter2 }, out Answer);
	}
	// Makes the mouse apply the settings written before.
	internal static bool EnableSetting() {
		byte[] Answer;
		return SendChecked(new byte[] { ReportID, LEDZONE1_Color_2_R, SettingGroup, 1 }, out Answer);
	}
}
