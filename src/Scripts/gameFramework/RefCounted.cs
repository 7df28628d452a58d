/*
 * Pairs an object with a counter that starts at 1; Acquire and Release only change the count and
 * never touch the object.
 */
using System;

namespace GameFramework
{
	public class RefCounted<T> where T : class
	{
		public RefCounted(T obj)
		{
			Count = 1;
			Object = obj;
		}

		public int Count { get; private set; }

		public T Object { get; private set; } 

		public void Acquire()
		{
			Count++;	
		}

		public void Release()
		{
			Count--;
		}

	}
}
