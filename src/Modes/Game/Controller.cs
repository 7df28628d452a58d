using System;
using GameFramework;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Base class for all controllers.
    /// </summary>
    public abstract class Controller : IDisposable
    {
        /// <summary>
        /// Cleans up any resources used by the controller.
        /// </summary>
        public virtual void Dispose()
        {
            // Intentionally left empy for inheriting classes to override.
        }

        /// <summary>
        /// Both Reset and Dispose are empty here. The subclasses shown call base from their
        /// overrides.
        /// </summary>
        public virtual void Reset()
        {
            // Intentionally left empy for inheriting classes to override.
        }
    }
}
