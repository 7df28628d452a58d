/*
 * Debug-menu pages for fielders. Both constructors ignore their argument, so each page carries
 * only a title: "Fielders" or an empty one.
 */
using UnityEngine;
using GameFramework.debug.control;
using GameFramework.debug;

namespace Game.debug
{
	public class FielderCollectionPage : Page
	{
		public FielderCollectionPage (FielderCollection fielders) : base ("Fielders")
		{
		}

		public override void Dispose () { }
	}

	public class FielderPage : ObjectPage
	{
		public  FielderPage(Fielder fielder) : base (string.Empty)
		{
		}
	}
}
