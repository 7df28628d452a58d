/*
 * Disposable contract that exposes an underlying UnityEngine.Object through a read-only property.
 */
using System;

namespace Game
{
	public interface IProxy : IDisposable
	{
		UnityEngine.Object Object { get; }
	}
}
