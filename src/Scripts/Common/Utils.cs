/*
 * Loose helpers: Gaussian random numbers, sine-eased interpolation, a depth-first transform
 * search, and a process-id file at a fixed path. It also covers clearing read-only flags, finding
 * a local IPv4 address and formatting ratios.
 */
using GameFramework;
using UnityEngine;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System;
using System.Diagnostics;

namespace Game
{
	public class Utils 
	{
		/// <summary>
		/// Shared by CreatePIDFile, DeletePIDFile and ReadPIDFile.
		/// </summary>
		private static string _pidFile			= "Z:/wh40kEC/Builds/_serverPID.txt";
	
		#region Enums
		public enum Faction
		{
			Imperium = 0,
			Chaos    = 1,
		}
		#endregion
		
		#region Global Functions
		
		// this might not be correct for what you want, moved from Firmament
		public static float RandGaussian(float mu, float sigma)
		{
			float u1 = UnityEngine.Random.value;
			float u2 = UnityEngine.Random.value;
			// Box–Muller: two uniform values give one standard normal sample, which is then scaled
			// by sigma and shifted by mu.
			double rand_std_normal = System.Math.Sqrt(-2.0 * System.Math.Log(u1)) * System.Math.Cos(System.Math.PI * 2.0 * u2);
			return mu + (float)rand_std_normal * sigma;
		}
		
		public static float Slerp(float from, float to, float ratio)
		{
			// Sine ease in and out. Ratio 0 gives from, 0.5 the midpoint, and 1 gives to. The
			// ratio is not clamped: ratio 2 gives sin(3π/2) = -1, so range is 0 and the result is
			// from.
			float range = 0.5f * (Mathf.Sin(ratio * Mathf.PI - Mathf.PI / 2) + 1);
		    return (range * to) + ((1 - range) * from);
		}
		
		public static Vector2 Slerp(Vector2 from, Vector2 to, float ratio)
		{
			return new Vector2(Slerp(from.x, to.x, ratio), Slerp(from.y, to.y, ratio));
		}

		/// <summary>
		/// Returns the transform of a child with a specific name, recursively
		/// </summary>
		public static Transform GetTransformByName(string name, Transform transfo)
		{
			// Checks the node itself before its children. Returns the first match in depth-first
			// child order, or null.
			if (transfo.name == name)
			{
				return transfo;
			}
			
			for (int i = 0 , c = transfo.childCount ; i < c ; ++i)
			{
				Transform ret = GetTransformByName(name, transfo.GetChild(i));
				if (ret != null)
				{
					return ret;
				}
			}
			
			return null;
		}
		
		public static int MyProcessId()
		{
	        System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
	        return currentProcess.Id;
		}
		public static bool IsMyProcess(int processId)
		{
			return MyProcessId() == processId;
		}
		
		public static void CreatePIDFile(int processId = -1)
		{
			// Any previous file is removed first; -1 means use the current process.
			DeletePIDFile();

			int useProcessId = processId;
	        if (processId == -1)
			{
		        System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
				useProcessId = currentProcess.Id;
			}
			
			
			using (StreamWriter sw = File.CreateText(_pidFile))
			 {
			     sw.WriteLine(useProcessId.ToString());
			 }
		}
		
		public static void DeletePIDFile()
		{
			if (File.Exists(_pidFile))
			{
				File.Delete(_pidFile);
			}
		}
		
		public static int ReadPIDFile()
		{
			// Gives -1 when no file exists. An empty file gives 0, because Convert.ToInt32 of null
			// is 0.
			int processId = -1;
			if (File.Exists(_pidFile))
			{
				// Open the file to read from.
				using (StreamReader sr = File.OpenText(_pidFile))
				{
				    processId = Convert.ToInt32(sr.ReadLine());
				}
			}
			
			return processId;
		}
		
		public static void MakeWriteable(string file)
		{
			FileAttributes atts = File.GetAttributes(file);
			if ((atts & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
			{
				// Clears only ReadOnly and keeps the other attributes.
				File.SetAttributes(file, atts & ~FileAttributes.ReadOnly);
			}
		}

        public static string GetLocalAddress()
        {
            IPHostEntry host;
            string localIp = "?";
            host = Dns.GetHostEntry(Dns.GetHostName());
            // Every IPv4 address overwrites the last one, so the final one in the list wins. "?"
            // means none was found.
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    localIp = ip.ToString();
                }
            }
            return localIp;
        }

        public static string GetPercentageFormat(float value)
        {
            // Exactly 1 gives "1.00". Otherwise, 0.25 gives ".250" and 1.5 gives "1.500".
            if (value == 1f)
            {
                return "1.00";
            }

            return value.ToString(".000");
        }
    #endregion
	}
}
