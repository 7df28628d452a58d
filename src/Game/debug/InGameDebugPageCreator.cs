/*
 * Unity component whose Awake and Dispose are both empty; it creates no pages and holds no
 * resources.
 */
using System;
using UnityEngine;
using GameFramework.debug;
using GameFramework.debug.control;

namespace Game.debug
{
    public class InGameDebugPageCreator : MonoBehaviour, IDisposable
    {
        public void Awake()
        {
        }

        public void Dispose()
        {
        }
    }
}
