using System.Resources;
namespace SDK.Properties
{
	// The library's resources from Resources.resx.
	internal class Resources
	{
		static readonly ResourceManager Manager = new ResourceManager("SDK.Properties.Resources", typeof(Resources).Assembly);
		// A new macro file: the first line of a macro file alone.
		internal static byte[] MacroDefault {
			get { return (byte[])Manager.GetObject("MacroDefault"); }
		}
		// Ascending battery thresholds in millivolts, comma-separated.
		internal static string P707_Bat {
			get { return Manager.GetString("P707_Bat"); }
		}
	}
}
