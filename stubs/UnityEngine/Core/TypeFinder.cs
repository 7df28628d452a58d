// Part of the Unity stand-in (UnityEngine): finds a type by full or simple name across the loaded assemblies.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class TypeFinder
	{
		static readonly Dictionary<string, Type> s_Cache = new Dictionary<string, Type>();
		static bool s_ReferencesLoaded;

		internal static Type Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			Type found;
			if (s_Cache.TryGetValue(name, out found))
				return found;
			LoadReferences();
			List<Assembly> assemblies = OrderedAssemblies();
			found = null;
			foreach (Assembly a in assemblies)
			{
				found = a.GetType(name, false);
				if (found != null)
					break;
			}
			for (int pass = 0; pass < 2 && found == null; pass++)
			{
				foreach (Assembly a in assemblies)
				{
					foreach (Type t in TypesOf(a))
					{
						if (t.Name == name && (pass == 1 || !t.IsNested))
						{
							found = t;
							break;
						}
					}
					if (found != null)
						break;
				}
			}
			s_Cache[name] = found;
			return found;
		}

		static bool IsFramework(Assembly a)
		{
			string n = a.GetName().Name;
			return n == "mscorlib" || n == "netstandard" || n.StartsWith("System") || n.StartsWith("Microsoft")
				|| n.StartsWith("xunit") || n.StartsWith("Newtonsoft") || n.StartsWith("protobuf");
		}

		// The game's and the stand-ins' assemblies first, framework ones last.
		static List<Assembly> OrderedAssemblies()
		{
			List<Assembly> first = new List<Assembly>();
			List<Assembly> last = new List<Assembly>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic)
					continue;
				if (IsFramework(a))
					last.Add(a);
				else
					first.Add(a);
			}
			first.AddRange(last);
			return first;
		}

		static IEnumerable<Type> TypesOf(Assembly a)
		{
			Type[] types;
			try
			{
				types = a.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types;
			}
			foreach (Type t in types)
			{
				if (t != null)
					yield return t;
			}
		}

		// Loads the assemblies the program references (the game's may not be loaded yet when a level is read).
		static void LoadReferences()
		{
			if (s_ReferencesLoaded)
				return;
			s_ReferencesLoaded = true;
			Queue<Assembly> queue = new Queue<Assembly>();
			HashSet<string> seen = new HashSet<string>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (!a.IsDynamic && !IsFramework(a))
				{
					queue.Enqueue(a);
					seen.Add(a.GetName().Name);
				}
			}
			while (queue.Count > 0)
			{
				foreach (AssemblyName reference in queue.Dequeue().GetReferencedAssemblies())
				{
					if (seen.Contains(reference.Name))
						continue;
					seen.Add(reference.Name);
					try
					{
						Assembly loaded = Assembly.Load(reference);
						if (!IsFramework(loaded))
							queue.Enqueue(loaded);
					}
					catch (Exception)
					{
						// An optional reference that is not shipped: nothing to search in it.
					}
				}
			}
		}
	}
}
