/*
 * A fixed-depth octree node that records which objects overlap its box and reports their
 * visibility changes through a shared callback. The constructor builds the whole subtree at once.
 * AddElement stores an object at the first level whose children are smaller than the object, or
 * pushes it down to every child it overlaps. Each frame, Begin marks the tree visible and
 * UpdateVisibility then tests boxes against a frustum, recursing only into visible, non-empty
 * nodes. The Culled setter fires the callback for this node's own objects only when the state
 * changes, and it pushes a culled state down to the children.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Object = UnityEngine.Object;

namespace GameFramework
{
    using GameFramework._culling;

    public class CullingVolume : IDisposable
    {
        // =====================================================================================
        // Constructor / Initialization
        // =====================================================================================
        public CullingVolume(Vector3 center, Vector3 size, int maxIteration, Action<IList<object>, bool> onVisibilityChanged)
        {
            _objects = new List<object>();
            _onVisibilityChanged = onVisibilityChanged;
            _bounds = new Bounds(center, size);
            _objectCount = 0;

            // The tree is built eagerly: depth n means 1 + 8 + ... + 8^(n-1) nodes, for example 73
            // for depth 3.
            CreateSubVolumes(maxIteration);
        }

        public void Dispose()
        {
            // Empties this node and every descendant; the stored culled state is left as it is.
            _objects.Clear();

            foreach(var volume in _subVolumes)
            {
                volume.Dispose();
            }

            _objectCount = 0;
        }

        // =====================================================================================
        // Life cycle
        // =====================================================================================

        public void Begin()
        {
            // Reminder:
            // Since a volume can be culling even though sub-volumes are not, we must ensure a volume always renders in Begin()
            // This ensures that all ICullables are "visible" at the beginning and replacing the previous culling result (which could be different from anything)
            Culled = false;

            foreach(var volume in _subVolumes)
            {
                volume.Begin();
            }
        }

        /// <summary>
        /// Box-overlap test against this node's bounds, the same test AddElement uses to reject
        /// objects.
        /// </summary>
        public bool Intersects(Bounds bounds)
        {
            return _bounds.Intersects(bounds);
        }

        public void UpdateVisibility(Plane[] frustum)
        {
            // Nodes with nothing stored at or below them keep their last state and skip the
            // frustum test.
            if(_objectCount <= 0)
                return;

            // Visible nodes recurse so deeper levels can cull more finely; a culled node needs no
            // recursion because the setter already pushes culled down the tree.
            if(GeometryUtility.TestPlanesAABB(frustum, _bounds))
            {
                Culled = false;
                foreach(var volume in _subVolumes)
                {
                    volume.UpdateVisibility(frustum);
                }
            }
            else
            {
                Culled = true;
            }
        }

        public bool AddElement(object o, Bounds bounds)
        {
            bool success = false;
            // Objects outside this box are refused, which lets a parent offer an object to all
            // eight children.
            if(!_bounds.Intersects(bounds))
                return success;

            // An object whose extents vector is at least as long as a child's stays here. With
            // child extents (2, 2, 2), squared length 12, an object with extents (3, 3, 3) (27)
            // stays, while one with (3, 1, 1) (11) goes down. Leaves use a negative threshold, so
            // they keep everything that reaches them.
            if(bounds.extents.sqrMagnitude >= _childrenExtentsMagSquare)
            {
                _objects.Add(o);
                success = true;
            }
            else
            {
                foreach(var volume in _subVolumes)
                {
                    // The object is offered to all children, so one object can be stored in
                    // several of them.
                    success |= volume.AddElement(o, bounds);
                }                
            }

            // The count rises once per node however many children took the object, and
            // RemoveElement lowers it the same way.
            if(success)
                _objectCount++;

            return success;
        }


        public bool RemoveElement(object o)
        {
            bool success = false;
            
            // Only the first matching entry here is removed; children are searched only when this
            // node held none.
            if(_objects.Remove(o))
                success = true;
            else
            {
                foreach(var volume in _subVolumes)
                {
                    success |= volume.RemoveElement(o);
                }
            }

            if(success)
                _objectCount--;

            return success;
        }

        // =====================================================================================
        // Helpers
        // =====================================================================================

        private bool? Culled
        {
            set
            {
                const bool TRUE = true;

                // __culled starts as null, so the first assignment always fires the callback;
                // later assignments fire only on an actual change.
                if(__culled != value)
                {
                    __culled = value;

                    // Only this node's own objects are reported; descendants report their own
                    // objects when their state changes.
                    _onVisibilityChanged(_objects, __culled.GetValueOrDefault());
                    // Since a volume can be culling even though sub-volumes are not, we must ensure a volume always performs visibility test (see Begin())
                    // This ensures that all cullables are correctly updated, otherwise some could become permanently hidden
                    if(__culled == TRUE)
                        for(int i = 0; i < _subVolumes.Count; i++)
                        {
                            _subVolumes[i].Culled = __culled;
                        }
                }
            }
        }

        private void CreateSubVolumes(int maxIteration)
        {
            // maxIteration counts levels including this one, so a value of 1 or less makes a leaf.
            if(maxIteration > 1)
            {
                var volumes = new List<CullingVolume>(8);

                maxIteration--;

                for(int i = 0; i < 8; i++)
                {
                    // Children are half-size octants offset from the center by half the extents on
                    // each axis; for example, a box centered at the origin with size 8 gets
                    // children of size 4 centered at (±2, ±2, ±2).
                    Vector3 center = _bounds.extents/2;
                    center = _bounds.center + center.NegateComponentsSign(i);

                    Vector3 size = _bounds.size / 2;

                    volumes.Add(new CullingVolume(center, size, maxIteration, _onVisibilityChanged));
                }

                // All children share one size, so the first child's squared extents serve as the
                // threshold in AddElement.
                _childrenExtentsMagSquare = volumes[0]._bounds.extents.sqrMagnitude;
                _subVolumes = volumes;
            }
            else
            {
                // A negative threshold lets every squared magnitude pass, so leaves store objects
                // directly.
                _childrenExtentsMagSquare = -0.001F;
                // All leaves share one empty static list, so loops over their children do nothing.
                _subVolumes = _emptyList;
            }
        }

        // =====================================================================================
        // Data
        // =====================================================================================

        private static readonly List<CullingVolume> _emptyList = new List<CullingVolume>(0);

        // Constants
        private readonly Bounds _bounds;
        private IList<CullingVolume> _subVolumes;
        private float _childrenExtentsMagSquare;
        private int _objectCount;
        private Action<IList<object>, bool> _onVisibilityChanged;

        // Variables
        private List<object> _objects;
        /// <summary>
        /// Null until first set, so the first Culled assignment is always reported.
        /// </summary>
        private bool? __culled;
    }
}
