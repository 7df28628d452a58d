/*
 * Splits world space into a grid of cubic cells, each backed on demand by a CullingVolume tree,
 * and turns the trees' visibility reports into a Culled flag on each registered ICullable.
 * AddElement maps the corners of an object's bounds to cell keys and hands the object to every
 * matching volume. Each frame, Begin resets all volumes to visible and Execute then tests them
 * against each camera's frustum. Volumes report state changes through OnVisibilityChanged, which
 * keeps a per-object counter in _managedObjects so that an object stored in several volumes is
 * hidden only once all of them report it culled. Begin must come before Execute for the counters
 * to balance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameFramework
{
    using GameFramework._culling;

    /// <summary>
    /// Culler.
    /// Deals cumulated culling volumes to mimic octree-like culling behaviour while avoiding unecessary overload or insufficient culling.
    /// </summary>
    public class Culler
    {
        // =====================================================================================
        // Structs
        // =====================================================================================

        /// <summary>
        /// Immutable point in 3D cell grid.
        /// </summary>
        struct CellKey
        {

            /// <summary>
            /// X axis coordinate.
            /// </summary>
            public readonly int CellX;

            /// <summary>
            /// Y axis coordinate.
            /// </summary>
            public readonly int CellY;

            /// <summary>
            /// Z axis coordinate.
            /// </summary>
            public readonly int CellZ;

            /// <summary>
            /// Pregenerated hashcode.
            /// </summary>
            readonly int _hash;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="position">Position.</param>
            public CellKey(Vector3 position, float extent)
            {
                // Cells are cubes whose edge is twice the extent; for example, extent 5 gives
                // 10-unit cells.
                float cellSize = 2F * extent;

                // Coordinates closer to zero than 0.001 are pushed to ±0.001, and Mathf.Sign
                // treats 0 as positive, so no coordinate maps to index 0 and an exact 0 falls into
                // cell 1.
                const float minimum = 0.001F;
                if (Mathf.Abs(position.x) < minimum) position.x = Mathf.Sign(position.x) * minimum;
                if (Mathf.Abs(position.y) < minimum) position.y = Mathf.Sign(position.y) * minimum;
                if (Mathf.Abs(position.z) < minimum) position.z = Mathf.Sign(position.z) * minimum;

                // Positive values round up and negative values round down, so indices run ..., -2,
                // -1, 1, 2, ... with no zero cell: with 10-unit cells, x = 12 gives 2 (spanning
                // (10, 20]) and x = -3 gives -1 (spanning [-10, 0)).
                if(position.x >= 0)
                    CellX = Mathf.CeilToInt (position.x / cellSize);
                else
                    CellX = Mathf.FloorToInt (position.x / cellSize);

                if(position.y >= 0)
                    CellY = Mathf.CeilToInt (position.y / cellSize);
                else
                    CellY = Mathf.FloorToInt (position.y / cellSize);

                if(position.z >= 0)
                    CellZ = Mathf.CeilToInt (position.z / cellSize);
                else
                    CellZ = Mathf.FloorToInt (position.z / cellSize);

                // The hash is the string hash of the three indices written side by side, so
                // different keys can share a hash (1, 12, 3 and 11, 2, 3 both give "1123"); the
                // dictionary still tells them apart because default struct equality compares every
                // field.
                _hash = (CellX.ToString() + CellY.ToString() + CellZ.ToString()).GetHashCode();
            }

            /// <summary>
            /// Returns the hash computed at construction, so dictionary lookups do no string work.
            /// </summary>
            public override int GetHashCode()
            {
                return _hash;
            }
        }

        // =====================================================================================
        // Constructor / Initialization
        // =====================================================================================
        public Culler(float maxVolumeExtent, int maxIteration)
        {
            // _maxVolumeExtent is half a cell's edge and _maxIteration is the depth of every
            // cell's volume tree; both stay fixed for the culler's lifetime.
            _maxVolumeExtent = maxVolumeExtent;
            _maxIteration = maxIteration;

            _cullingVolumes = new Dictionary<CellKey, CullingVolume>();
            _managedObjects = new Dictionary<ICullable, int>();
        }

        // =====================================================================================
        // Interface
        // =====================================================================================
        public void Dispose()
        {
            // Forgets every object counter and disposes each cell's volume tree before dropping
            // the cells.
            _managedObjects.Clear();
            foreach(var c in _cullingVolumes.Values)
            {
                c.Dispose();
            }
            _cullingVolumes.Clear();
        }

        public void Begin()
        {
            _cullingStarted = true;

            // Resets every volume and its subtree to visible; volumes whose state changes report
            // it through OnVisibilityChanged, which lowers the counters of the objects they hold.
            foreach(var volume in _cullingVolumes.Values)
            {
                volume.Begin();
            }
        }

        public void Execute(IEnumerable<Camera> activeCameras)
        {
            // Volumes are tested once per camera in turn, and each test overwrites the previous
            // one, so the state left after the loop comes from the last camera in the sequence.
            foreach(var camera in activeCameras)
            {
                Plane[] frustumPlans = GeometryUtility.CalculateFrustumPlanes(camera);

                var collectible = _cullingVolumes.Values;

                foreach(var volume in collectible)
                {
                    volume.UpdateVisibility(frustumPlans);
                }
            }
        }

        public void AddElement(ICullable cullable, Bounds bounds)
        {
            // Only the eight corners of the bounds are mapped to cells, and the set removes
            // duplicates.
            IEnumerable<CellKey> overlappingCellKeys = GetOverlappingCellKeys(bounds);

            // Dictionary.Add throws if the same cullable is added twice; its counter starts at 0.
            _managedObjects.Add(cullable, 0);

            foreach(var key in overlappingCellKeys)
            {
                CullingVolume volume;

                // Cells are created on first use, so only regions that have held an object get a
                // volume tree.
                if(!_cullingVolumes.TryGetValue(key, out volume))
                {
                    volume = CreateCullingVolume(key);
                    _cullingVolumes.Add(key, volume);
                }

                // The volume decides where in its tree the object is stored, or ignores it if the
                // bounds miss the cell.
                volume.AddElement(cullable, bounds);
            }
        }

        public void RemoveElement(Transform transfo)
        {
            // Offers the transform to every cell; each volume removes the first matching entry it
            // finds in its own tree.
            foreach(var volume in _cullingVolumes.Values)
            {
                volume.RemoveElement(transfo);
            }
        }

        // =====================================================================================
        // Implementation
        // =====================================================================================

        CullingVolume CreateCullingVolume(CellKey key)
        {
            // cellExtent here holds the full edge length, twice the configured extent.
            float cellExtent = 2F * _maxVolumeExtent;

            // Inverts the CellKey rounding by placing the center half an edge inside the cell's
            // far boundary: with extent 5, index 2 gives 20 - 5 = 15 (cell (10, 20]) and index -1
            // gives -10 + 5 = -5 (cell [-10, 0)).
            Vector3 cullingCenter = new Vector3(cellExtent * key.CellX - Mathf.Sign(key.CellX) * _maxVolumeExtent, cellExtent * key.CellY - Mathf.Sign(key.CellY) * _maxVolumeExtent, cellExtent * key.CellZ - Mathf.Sign(key.CellZ) * _maxVolumeExtent);
            Vector3 cullingSize = new Vector3(cellExtent, cellExtent, cellExtent);
            // Every volume shares this culler's callback, so all visibility changes feed one
            // counter table.
            return new CullingVolume(cullingCenter, cullingSize, _maxIteration, OnVisibilityChanged);
        }

        IEnumerable<CellKey> GetOverlappingCellKeys(Bounds bounds)
        {
            var keys = new HashSet<CellKey>();

            // The three low bits of the loop index choose which components of the extents to
            // negate, which visits all eight corners.
            for(int i = 0; i < 8; i++)
            {
                var corner = bounds.center + bounds.extents.NegateComponentsSign(i);
                var cellKey = new CellKey(corner, _maxVolumeExtent);

                keys.Add(cellKey);
            }

            return keys;
        }

        void OnVisibilityChanged(IList<object> objects, bool culled)
        {
            // A culled report adds 1 and a visible report subtracts 1. Once every holding volume
            // has first reported visible in Begin, the counter equals minus the number of holding
            // volumes currently visible.
            int delta = culled ? 1 : -1;

            for(int i = 0; i < objects.Count; i++)
            {
                var cullable = (ICullable)objects[i];
                int counter;

                // The object stays visible while the counter is negative. For example, an object
                // held by two volumes drops to -2 after Begin; one volume culled brings it to -1
                // (visible), and both culled bring it to 0 (culled). The indexer throws if the
                // object was never added.
                if((counter = (_managedObjects[cullable] += delta)) >= 0)
                    cullable.Culled = true;
                else
                    cullable.Culled = false;
            }
        }


        // =====================================================================================
        // Data
        // =====================================================================================

        // Constants
        bool _cullingStarted;
        /// <summary>
        /// Half a cell's edge length, also passed as the extent to every CellKey.
        /// </summary>
        float _maxVolumeExtent;
        int _maxIteration;

        // Variables
        readonly Dictionary<CellKey, CullingVolume> _cullingVolumes;
        /// <summary>
        /// Per-object visibility counter keyed by the cullable; see OnVisibilityChanged.
        /// </summary>
        readonly Dictionary<ICullable, int> _managedObjects;
    }
}
