/*
 * Holds the umpire list, initialising each umpire with the shared executor and disposing all of
 * them when cleared.
 */
using System.Collections.Generic;
using System.Collections;

namespace Game
{
	public class UmpireCollection : IEnumerable, System.IDisposable
	{
		public UmpireCollection( IExecute executor )
		{
			_executor = executor;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _umpires.GetEnumerator();
		}

		public void SetUmpires( List<Umpire> umpires )
		{
			_umpires = umpires;
			for( int i = 0; i < _umpires.Count; ++i )
			{
				// The list index becomes the umpire position, so the list must be ordered like
				// eUmpirePosition.
				_umpires[ i ].Init(_executor, (eUmpirePosition)i );
			}
		}
		public List<Umpire> ClearUmpires()
		{
			foreach ( Umpire umpire in _umpires )
			{
				umpire.Dispose();
			}
			// Hands the list back and leaves the field null until SetUmpires is called again.
			List<Umpire> umpires = _umpires;
			_umpires = null;
			return umpires;
		}

		public void Dispose()
		{
		}

		private IExecute _executor;
		private List<Umpire> _umpires;
	}
}
