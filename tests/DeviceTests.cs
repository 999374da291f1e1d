using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
[assembly: CollectionBehavior(DisableTestParallelization = true)]
public class DeviceTests
{
	readonly StandInMouse Mouse = new StandInMouse();
	readonly byte[] Color = { 1, 2, 3 };
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts with an empty Received list,
	/// and replies left queued do not carry over.
	/// </summary>
	public DeviceTests() {
		Assert.True(API.OpenDevice(Mouse));
	}
	byte[] Last(int Count) {
		return Mouse.Received.Last().Take(Count).ToArray();
	}
	[Fact]
	public void LedTestModes() {
		Assert.True(API.SetLEDTestMode(2, Color));
		Assert.Equal(new byte[] { 0x0C, 0xC4, 3, 2, 3, 2, 1, 2, 3 }, Last(9));
		Assert.True(API.SetQuasatia_GM77V2_LEDTestMode(Color, 61));
		// Bytes 3 to 63 must sum to a multiple of 256.
		Assert.Equal(0, Last(64).Skip(3).Sum(b => b) % 256);
		Assert.Equal(new byte[] { 0x0F, 0, 0, 0x88, 1, 2, 3, 1, 2, 3 }, Last(10));
		Assert.Equal(3, Last(64)[63]);
		Assert.True(API.SetQuasatia_GM77V2_LEDTestMode_85(Color, 2));
		Assert.Equal(new byte[] { 0x0F, 0, 0, 1, 0, 0, 0xFF, 0 }, Last(8));
		Assert.True(API.SetGalsaFenLEDTestMode(0, Color));
		Assert.Equal(new byte[] { 0, 0, 0, 0, 4, 2, 1, 0, 1, 2, 3 }, Last(11));
		Assert.True(API.SetASUSLEDTestMode(0, Color));
		Assert.Equal(new byte[] { 0, 0xFA, 1, 0, 0, 1, 2, 3 }, Last(8));
		int Sent = Mouse.Received.Count;
		Assert.True(API.SetQuasatia_MP389_LEDTestMode(1));
		Assert.Equal(new byte[] { 0x0C, 0xC4, 3, 1, 4 }, Last(5));
		Assert.True(API.SetQuasatia_M390_LEDTestMode(Color));
		Assert.Equal(new byte[] { 0x0C, 0xC4, 3, 3, 1, 1, 2, 3 }, Last(8));
		Assert.True(API.SetQuasatia_GM70_LEDTestMode(Color, 2));
		Assert.Equal(new byte[] { 0x0C, 0xC4, 3, 4, 1, 2, 1, 2, 3 }, Last(9));
		Assert.True(API.SetQuasatia_RENVAVAN_MOUSEPAD_LEDTestMode(Color, 0));
		Assert.Equal(new byte[] { 9, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 2, 3, 1, 2, 3, 1, 2, 3, 1, 2, 3, 0 }, Last(23));
		Assert.True(API.SetQuasatia_GM75V5_LEDTestMode(Color, 0));
		Assert.Equal(new byte[] { 0x0C, 0xC4, 3, 5, 9, 1, 2, 3, 0x81 }, Last(9));
		// These are the report counts expected from the five jobs since Sent: 3, 1, 6, 2 and 1.
		Assert.Equal(Sent + 3 + 1 + 6 + 2 + 1, Mouse.Received.Count);
	}
	[Fact]
	public void FirmwareVersions() {
		byte FW = 0;
		// A queued reply answers the next Get Feature in place of the echo, and its byte 4 is the
		// version read.
		Mouse.Replies.Enqueue(new byte[] { 0x0C, 0xA1, 0xC4, 0x08, 0x17 });
		Assert.True(API.Quasatia_Get_FW_Ver(ref FW));
		Assert.Equal(0x17, FW);
		Mouse.Replies.Enqueue(new byte[] { 0xA1, 0, 0, 0x21 });
		Assert.True(API.Quasatia_Get_Dongle_FW_Ver(ref FW));
		Assert.Equal(0x21, FW);
		Assert.True(API.Quasatia_Get_RF_FW_Ver(ref FW));
		Assert.Equal(2, FW);
		int Version = 0;
		// Five equal replies with version bytes 8 and 9 give 0x0102, high byte first, while an
		// answer with 0xFF at byte 1 makes the job fail.
		for (int i = 0; i < 5; i++)
			Mouse.Replies.Enqueue(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 1, 2 });
		Assert.True(API.GalsaFen_Get_FW_Ver(ref Version));
		Assert.Equal(0x0102, Version);
		Mouse.Replies.Enqueue(new byte[] { 0, 0xFF });
		Assert.False(API.GalsaFen_Get_FW_Ver(ref Version));
	}
	[Fact]
	public void BatteryCapacity() {
		string Cap = "";
		// Bytes 6 and 7, low byte first, give 0x0E74 = 3700 and the text 3.7V, which is built with
		// the current culture's decimal sign.
		Mouse.Replies.Enqueue(new byte[] { 0, 0, 0, 0, 0, 0, 0x74, 0x0E });
		Assert.True(API.BRIVERIA_Set_Get_BatteryCap(ref Cap));
		Assert.Equal(3.7.ToString() + "V", Cap);
		Assert.Equal(new byte[] { 0, 0xE9, 0x30, 2, 0, 3 }, Last(6));
		Mouse.Replies.Enqueue(new byte[] { 0, 0, 0, 0, 0, 0, 0xA0, 0x0F });
		Assert.True(API.BRIVERIA_Set_Get_BatteryCap(ref Cap));
		// After an answer of 0x0FA0 = 4000, the command sent ends in 5 instead of 3.
		Assert.Equal(new byte[] { 0, 0xE9, 0x30, 2, 0, 5 }, Last(6));
		Mouse.Replies.Enqueue(new byte[] { 0, 0, 0, 0, 0, 0, 0x74, 0x0E });
		Assert.True(API.BRIVERIA_Get_BatteryCap(ref Cap));
		Assert.Equal(3.7.ToString() + "V", Cap);
		int[] Caps = new int[2];
		for (int i = 0; i < 5; i++)
			Mouse.Replies.Enqueue(new byte[] { 0, 0, 90, 0, 0, 0, 0, 0, 80 });
		// Byte 2 is 90 and byte 8 is 80; this job gives 80 for both entries, and the wired job
		// below gives 90 from byte 2.
		Assert.True(API.GalsaFen_Get_BatteryCap(ref Caps));
		Assert.Equal(new[] { 80, 80 }, Caps);
		for (int i = 0; i < 5; i++)
			Mouse.Replies.Enqueue(new byte[] { 0, 0, 90 });
		Assert.True(API.Quasatia_Wired_Get_BatteryCap(ref Caps));
		Assert.Equal(new[] { 90, 90 }, Caps);
	}
	[Fact]
	public void EepromId() {
		Assert.True(API.SetEEPROM_ID_AP(7));
		// The write follows WriteMemData's layout: EEPROM group 0x0B, 1 for write, address 0x93
		// low byte then high byte, then value 7.
		Assert.Equal(new byte[] { 0x0C, 0xC4, 0x0B, 1, 0x93, 0, 7 }, Last(7));
		byte ID = 0;
		Mouse.Replies.Enqueue(new byte[] { 0x0C, 0xA1, 0xC4, 0x0B, 0, 0x93, 0, 9 });
		Assert.True(API.GetEEPROM_ID_AP(ref ID));
		Assert.Equal(9, ID);
		// The echoed address 0x94 differs from the 0x93 that was asked for, so SendChecked rejects
		// the answer.
		Mouse.Replies.Enqueue(new byte[] { 0x0C, 0xA1, 0xC4, 0x0B, 0, 0x94, 0, 9 });
		Assert.False(API.GetEEPROM_ID_AP(ref ID));
	}
	static IEnumerable<Control> All(Control Parent) {
		return Parent.Controls.Cast<Control>().SelectMany(C => new[] { C }.Concat(All(C)));
	}
	[Fact]
	public void TestModeMacroOnAButton() {
		string FileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
		File.WriteAllLines(FileName, new[] { "3#0#10#0102", "1E#0#20", "1E#1#30" });
		Timer Timer = new Timer { Interval = 100 };
		// Polls every 100 ms for a form with an accept button, puts the file path in its empty
		// combo box and accepts, so the call below can finish without a user.
		Timer.Tick += (Sender, E) => {
			Form Dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(F => F.AcceptButton != null);
			if (Dialog == null)
				return;
			Timer.Stop();
			All(Dialog).OfType<ComboBox>().First(C => C.Text == "").Text = FileName;
			((Button)Dialog.AcceptButton).PerformClick();
		};
		Timer.Start();
		Assert.True(API.SetTestModeMacroData(4, 2, 1, 1));
		byte[] Report = Mouse.Received[0];
		Assert.Equal(new byte[] { 0x0C, 0xC6, 1, 2 }, Report.Take(4));
		// The key-up line comes out with 0x80 added to its code, so 0x1E becomes 0x9E, and the hex
		// delays 20 and 30 appear as 0x20 and 0x30.
		Assert.Equal(new byte[] { 1, 1, 1, 14, 0, 3, 2, 1, 1, 0x10, 0, 0x1E, 1, 0x20, 0, 0x9E, 1, 0x30, 0, 0 }, Report.Skip(5).Take(20));
		Assert.Equal(0, Report.Skip(4).Sum(b => b) % 256);
		// Next comes the binding in WriteButtonFunction's layout, button 4 to macro 2, followed by
		// the EnableSetting command.
		Assert.Equal(new byte[] { 0x0C, 0xC4, 5, 4, 9, 2, 0 }, Mouse.Received[1].Take(7));
		Assert.Equal(new byte[] { 0x0C, 0xC4, 6, 1 }, Mouse.Received[2].Take(4));
	}
	[Fact]
	public void LaunchAppSetting() {
		// ModelName is static, so it stays changed for later tests, while the folder paths were
		// fixed before it changed.
		API.ModelName = "Test Model";
		Assert.True(API.writeLaunchAPRegister(2, 5, new[] { "/usr/bin/app", "App" }));
		RegistryKey Key = Registry.CurrentUser.OpenSubKey(@"Software\GAMING MOUSE\Test Model");
		Assert.Equal("/usr/bin/app", Key.GetValue("Profile2Button5App"));
		Assert.Equal("App", Key.GetValue("Profile2Button5AppName"));
	}
	[Fact]
	public void SupportedModels() {
		Assert.Equal(6, API.Support_Device().Split('\n').Count(M => M.EndsWith("(Renvavan)")));
	}
	[Fact]
	public void EveryJobFailsWithoutAMouse() {
		// Open throws on null and the exception is caught, leaving no stream, so every job's send
		// fails before anything reaches the mouse.
		Assert.False(API.OpenDevice(null));
		byte FW = 0;
		int Version = 0;
		string Cap = "";
		int[] Caps = new int[2];
		Assert.False(API.SetLEDTestMode(2, Color) || API.SetGalsaFenLEDTestMode(0, Color) || API.SetASUSLEDTestMode(0, Color));
		Assert.False(API.SetQuasatia_MP389_LEDTestMode(1) || API.SetQuasatia_M390_LEDTestMode(Color) || API.SetQuasatia_GM70_LEDTestMode(Color, 0));
		Assert.False(API.SetQuasatia_GM77V2_LEDTestMode(Color, 0) || API.SetQuasatia_GM77V2_LEDTestMode_85(Color, 0));
		Assert.False(API.SetQuasatia_RENVAVAN_MOUSEPAD_LEDTestMode(Color, 0) || API.SetQuasatia_GM75V5_LEDTestMode(Color, 0));
		Assert.False(API.Quasatia_Get_FW_Ver(ref FW) || API.Quasatia_Get_Dongle_FW_Ver(ref FW) || API.Quasatia_Get_RF_FW_Ver(ref FW) || API.GalsaFen_Get_FW_Ver(ref Version));
		Assert.False(API.BRIVERIA_Set_Get_BatteryCap(ref Cap) || API.BRIVERIA_Get_BatteryCap(ref Cap) || API.GalsaFen_Get_BatteryCap(ref Caps) || API.Quasatia_Wired_Get_BatteryCap(ref Caps));
		Assert.False(API.SetEEPROM_ID_AP(7) || API.GetEEPROM_ID_AP(ref FW));
		Assert.Empty(Mouse.Received);
	}
}
