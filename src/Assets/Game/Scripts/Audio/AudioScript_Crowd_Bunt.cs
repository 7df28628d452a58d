/*
 * Bunt crowd reaction that reuses the generic contact script and tags itself with its runtime type
 * name.
 */
using UnityEngine;

namespace Game
{
	public class AudioScript_Crowd_Bunt : AudioScript_Crowd_GenericContact
	{

		public void Awake()
		{
			_scriptName = GetType().ToString();
		}
	}
}
