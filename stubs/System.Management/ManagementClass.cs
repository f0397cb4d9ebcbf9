// Stand-in for WMI (System.Management), which Linux lacks and Mono only stubs.
// It answers the one query the program makes, Win32_SerialPort: one instance for each
// serial device of this machine (each /sys/class/tty entry with a device), with
// DeviceID the port as Mono names it (/dev/ttyS0) and Name "<driver> (/dev/ttyS0)".
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management {
	public class ManagementClass {
		private string className;
		public ManagementClass(string path) {
			className = path;
		}
		public ManagementObjectCollection GetInstances() {
			var list = new List<ManagementObject>();
			if (className == "Win32_SerialPort" && Directory.Exists("/sys/class/tty")) {
				foreach (string dir in Directory.GetDirectories("/sys/class/tty")) {
					if (!Directory.Exists(dir + "/device"))
						continue;
					string driver = "Serial port";
					string uevent = dir + "/device/uevent";
					if (File.Exists(uevent)) {
						foreach (string line in File.ReadAllLines(uevent)) {
							if (line.StartsWith("DRIVER="))
								driver = line.Substring(7);
						}
					}
					string port = "/dev/" + Path.GetFileName(dir);
					list.Add(new ManagementObject(port, driver + " (" + port + ")"));
				}
			}
			return new ManagementObjectCollection(list);
		}
	}

	public class ManagementObjectCollection : IEnumerable {
		private List<ManagementObject> items;
		internal ManagementObjectCollection(List<ManagementObject> list) {
			items = list;
		}
		public IEnumerator GetEnumerator() {
			return items.GetEnumerator();
		}
	}

	public class ManagementObject {
		private Dictionary<string, object> properties = new Dictionary<string, object>();
		internal ManagementObject(string deviceID, string name) {
			properties["DeviceID"] = deviceID;
			properties["Name"] = name;
		}
		public object this[string propertyName] {
			get { return properties[propertyName]; }
		}
	}
}
