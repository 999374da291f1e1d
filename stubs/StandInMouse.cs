// Stand-in for the mouse, a device that is not here: a HidSharp HidDevice and its HidStream that keep
// every report sent to them and answer each Get Feature and input read with the next reply queued by
// their user, else with the last report echoed behind the acknowledge marker.
using System;
using System.Collections.Generic;
using HidSharp;
public class StandInMouse : HidDevice
{
	public const int ReportLength = API.MacroSize + 5;
	public int PID = 0x0806;
	public readonly List<byte[]> Received = new List<byte[]>();
	public readonly Queue<byte[]> Replies = new Queue<byte[]>();
	public override string DevicePath { get { return "stand-in-mouse"; } }
	public override int VendorID { get { return 0x1234; } }
	public override int ProductID { get { return PID; } }
	public override int ReleaseNumberBcd { get { return 0x0100; } }
	public override int GetMaxInputReportLength() { return ReportLength; }
	public override int GetMaxOutputReportLength() { return ReportLength; }
	public override int GetMaxFeatureReportLength() { return ReportLength; }
	public override string GetFileSystemName() { return DevicePath; }
	public override string GetFriendlyName() { return "Stand-in mouse"; }
	protected override DeviceStream OpenDeviceDirectly(OpenConfiguration openConfig) { return new Stream(this); }
	void Receive(byte[] Buffer, int Offset, int Count) {
		byte[] Report = new byte[Count];
		Array.Copy(Buffer, Offset, Report, 0, Count);
		Received.Add(Report);
	}
	void Answer(byte[] Buffer, int Offset, int Count) {
		byte[] Reply = new byte[ReportLength];
		if (Replies.Count > 0)
			Replies.Dequeue().CopyTo(Reply, 0);
		else if (Received.Count > 0) {
			byte[] Last = Received[Received.Count - 1];
			Reply[0] = Last[0];
			Reply[1] = API.WheelUpParameter3;
			Array.Copy(Last, 1, Reply, 2, Math.Min(Last.Length - 1, ReportLength - 2));
		}
		Array.Copy(Reply, 0, Buffer, Offset, Math.Min(Count, ReportLength));
	}
	class Stream : HidStream
	{
		readonly StandInMouse Mouse;
		public Stream(StandInMouse Mouse) : base(Mouse) { this.Mouse = Mouse; }
		public override int ReadTimeout { get; set; }
		public override int WriteTimeout { get; set; }
		public override void SetFeature(byte[] Buffer, int Offset, int Count) { Mouse.Receive(Buffer, Offset, Count); }
		public override void Write(byte[] Buffer, int Offset, int Count) { Mouse.Receive(Buffer, Offset, Count); }
		public override void GetFeature(byte[] Buffer, int Offset, int Count) { Mouse.Answer(Buffer, Offset, Count); }
		public override int Read(byte[] Buffer, int Offset, int Count) {
			Mouse.Answer(Buffer, Offset, Count);
			return Math.Min(Count, ReportLength);
		}
	}
}
