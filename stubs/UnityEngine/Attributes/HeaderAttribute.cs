// Stand-in for Unity's HeaderAttribute (UnityEngine): an inspector heading (editor only, no effect at run time).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Derives from Attribute here, whereas Unity's HeaderAttribute derives from PropertyAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}
}
