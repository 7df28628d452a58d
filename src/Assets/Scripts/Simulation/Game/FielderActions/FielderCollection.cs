/*
 * Holds the fielders and finds them by defensive position or predicate. SetFielders adopts a list,
 * initialises each fielder with the shared executor and its position, then raises OnFieldersSet.
 * ClearFielders raises OnFieldersRemoved, disposes each fielder and hands back the old list.
 */
using System;
using System.Collections.Generic;

namespace Game
{
	public class FielderCollection : IDisposable, System.Collections.IEnumerable
	{
		public delegate void FieldersSet();
		public delegate void FieldersRemoved();

		public event FieldersSet OnFieldersSet = delegate {};
		public event FieldersRemoved OnFieldersRemoved = delegate {};

		private IExecute _executor;
		private List<Fielder> _fielders = new List<Fielder>();

		public FielderCollection(IExecute executor)
		{
			_executor = executor;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return (System.Collections.IEnumerator)_fielders.GetEnumerator();
		}

		/// <summary>
		/// The list is kept as passed and its order sets positions: index 0 gets eDefensePosition
		/// value 0, index 1 value 1, and so on.
		/// </summary>
		public void SetFielders(List<Fielder> fielders)
		{
			_fielders = fielders;
			for (int i=0; i < _fielders.Count; i++)
			{
				_fielders[i].Init(_executor, (eDefensePosition)i);
			}
			OnFieldersSet();
		}

		public List<Fielder> ClearFielders()
		{
			// Listeners hear of removal before any fielder is disposed.
			OnFieldersRemoved();
			foreach (var fielder in _fielders)
			{
				fielder.Dispose();
			}
			List<Fielder> returnT = _fielders;
			// After this Count is 0, so a later Dispose disposes nothing again.
			_fielders = new List<Fielder>();
			return returnT;
		}

		/// <summary>
		/// The loop has no break, so if two fielders share a position the later one wins; null when
		/// none matches.
		/// </summary>
		public Fielder Get(eDefensePosition defensePosition)
		{
			Fielder fielder = null;
			foreach (var fielder2 in _fielders)
			{
				if (fielder2.DefensivePosition == defensePosition)
				{
					fielder = fielder2;
				}
			}
			return fielder;
		}

		public Fielder this[int index]
		{
			get { return _fielders[index]; }
		}

		public int Count
		{
			get
			{
				int returnValue = 0;
				if (_fielders != null)
				{
					returnValue = _fielders.Count;
				}
				return returnValue;
			}
		}

		public Boolean Exists(Predicate<Fielder> predicate)
		{
			return _fielders.Exists(predicate);
		}

		/// <summary>
		/// Unlike Get, this returns the first match.
		/// </summary>
		public Fielder Find(Predicate<Fielder> predicate)
		{
			Fielder fielder = null;
			foreach (var fielder2 in _fielders)
			{
				if (predicate(fielder2))
				{
					fielder = fielder2;
					break;
				}
			}
			return fielder;
		}

		public List<Fielder> FindAll(Predicate<Fielder> predicate)
		{
			List<Fielder> fielderList = new List<Fielder>();
			foreach (var fielder in _fielders)
			{
				if (predicate(fielder))
				{
					fielderList.Add(fielder);
				}
			}
			return fielderList;
		}

		public void ForEach(Action<Fielder> predicate)
		{
			foreach (var item in _fielders)
			{
				predicate(item);
			}
		}

		public void Dispose()
		{
			ClearFielders();
		}
	}
}
