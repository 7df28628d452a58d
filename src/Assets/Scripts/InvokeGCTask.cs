/*
 * Task whose DoStart calls GC.Collect once for each unit of the count it was given; a count of
 * zero or less runs none.
 */
using System;
using UnityEngine;
using GameFramework;

namespace Game
{
    public class InvokeGCTask : Task
    {
        int invokeCount;

        public InvokeGCTask(int count)
        {
            invokeCount = count;
        }

        protected override void DoStart()
        {
            base.DoStart();

            for (int i = 0; i < invokeCount; ++i)
            {
                GC.Collect();
            }
        }
    }
}
