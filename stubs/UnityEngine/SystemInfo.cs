// Part of the engine stand-in: facts about this machine (processors, memory, system, model, a stable device id).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		private static string _deviceUniqueIdentifier;

		public static int processorCount { get { return Environment.ProcessorCount; } }

		// Megabytes of physical memory, read from /proc/meminfo; 0 where that is not there.
		public static int systemMemorySize
		{
			get
			{
				try
				{
					foreach (var line in File.ReadAllLines("/proc/meminfo"))
					{
						if (!line.StartsWith("MemTotal:", StringComparison.Ordinal))
						{
							continue;
						}
						var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						return (int)(long.Parse(parts[1]) / 1024);
					}
				}
				catch (Exception)
				{
				}
				return 0;
			}
		}

		public static string operatingSystem
		{
			get
			{
				var name = ReadFirstLine("/etc/os-release", "PRETTY_NAME=");
				return name == null ? Environment.OSVersion.ToString() : name.Trim('"') + " (" + Environment.OSVersion.Version + ")";
			}
		}

		public static string deviceModel
		{
			get
			{
				var product = ReadFirstLine("/sys/class/dmi/id/product_name", string.Empty);
				var vendor = ReadFirstLine("/sys/class/dmi/id/sys_vendor", string.Empty);
				if (string.IsNullOrEmpty(product))
				{
					return Environment.MachineName;
				}
				return string.IsNullOrEmpty(vendor) ? product : product + " (" + vendor + ")";
			}
		}

		// The SHA-1 of the machine id (or, without one, of the machine and user names), in hex: the same on every run.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (_deviceUniqueIdentifier != null)
				{
					return _deviceUniqueIdentifier;
				}
				var seed = ReadFirstLine("/etc/machine-id", string.Empty) ?? ReadFirstLine("/var/lib/dbus/machine-id", string.Empty);
				if (string.IsNullOrEmpty(seed))
				{
					seed = Environment.MachineName + "/" + Environment.UserName;
				}
				using (var sha1 = SHA1.Create())
				{
					var hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(seed));
					var text = new StringBuilder(hash.Length * 2);
					foreach (var b in hash)
					{
						text.Append(b.ToString("x2"));
					}
					_deviceUniqueIdentifier = text.ToString();
				}
				return _deviceUniqueIdentifier;
			}
		}

		private static string ReadFirstLine(string path, string prefix)
		{
			try
			{
				if (!File.Exists(path))
				{
					return null;
				}
				foreach (var line in File.ReadAllLines(path))
				{
					if (line.StartsWith(prefix, StringComparison.Ordinal))
					{
						return line.Substring(prefix.Length).Trim();
					}
				}
			}
			catch (Exception)
			{
			}
			return null;
		}
	}
}
