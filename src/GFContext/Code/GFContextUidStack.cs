/*
 * Navigation history of context uids on a last-in, first-out stack. 0 is returned for "no entry".
 * It can be unwound to a given uid or by a count. Read accessors return uids in order from the top
 * down.
 */
using System;
using System.Collections.Generic;


namespace GFContextLib
{
    internal class GFContextUidStack
    {
        Stack< uint > mStack = new Stack< uint >();


        public GFContextUidStack() 
        {
        }

        public void Push( uint aContextUid )
        {
            mStack.Push( aContextUid );
        }

        /// <summary>
        /// Pops until the uid is on top and keeps it there. If the uid is absent, the stack is
        /// emptied and then the method throws.
        /// </summary>
        public void PopByContextUid( uint aContextUid )
        {
            while( ( mStack.Count > 0 ) && ( mStack.Peek() != aContextUid ) )
            {
                mStack.Pop();
            }

            if( mStack.Count == 0 )
            {
                throw new InvalidOperationException( "Could not find context uid." );
            }
        }

        /// <summary>
        /// Throws when asked to pop more than are stored; otherwise it pops exactly aCount entries,
        /// and 0 pops none.
        /// </summary>
        public void PopByContextCount( uint aCount )
        {
            if( aCount > mStack.Count )
            {
                throw new ArgumentOutOfRangeException( "aCount", "Argument is greater than the number of context uids on the stack." );
            }

            for( ; ( mStack.Count > 0 ) && ( aCount > 0 ); aCount-- )
            {
                mStack.Pop();
            }
        }

        public void Clear()
        {
            mStack.Clear();
        }


        /// <summary>
        /// Stack.ToArray yields elements from top to bottom.
        /// </summary>
        public uint[] GetContextUidVector()
        {
            return mStack.ToArray();
        }


        /// <summary>
        /// Returns the top uid without removing it, or 0 when empty.
        /// </summary>
        public uint GetLastContextUid()
        {
            return ( mStack.Count > 0 ) ? mStack.Peek() : 0;
        }


        public uint GetNextToLastContextUid()
        {
            // ToArray lists the top first, so index 1 is the entry below the top. Example: pushing
            // A, B, C gives C, B, A, and B is returned; with one entry the result is 0.
            uint[] dataArray = mStack.ToArray();

            return ( mStack.Count > 1 ) ? dataArray[ 1 ] : 0;
        }
    }
}
