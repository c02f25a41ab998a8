// Stand-in for the phone's device information library (rasp.dll): there is no phone here,
// so the serial number is this machine's name.
using System;

namespace rasp.dll
{
	public class DeviceInfo
	{
		public string SerialNumber
		{
			get { return Environment.MachineName; }
		}
	}
}
