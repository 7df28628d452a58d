/*
 * Debug object page that exposes the base page's Object as a Runner, which is null when Object is
 * not a Runner; the constructor passes an empty title and ignores its argument.
 */
using UnityEngine;

using GameFramework.debug;
using GameFramework.debug.control;

namespace Game.debug
{
	public class RunnerPage : ObjectPage
	{
		public Runner Runner
		{
			get { return Object as Runner; }
		}

		public RunnerPage( Runner runner ) : base( string.Empty )
		{
		}
	}
}
