/*
 * Holds editor-set field measurements as a Unity asset: the batter-box size and placement, and the
 * home plate width. The outer asset only hands out its two nested groups. Their values are
 * read-only in code and change only through serialized data.
 */
using System;
using UnityEngine;

public class FieldDimensionConstants : ScriptableObject
{
    #region Exposed variables

    /// <summary>
    /// Both nested groups are plain serializable classes, so their values are stored inside this
    /// asset rather than as separate assets.
    /// </summary>
    [SerializeField] private BatterBoxesConstants _batterBoxes;
    [SerializeField] private BaseConstants _bases;

    #endregion Exposed variables

    #region Accessors

    public BatterBoxesConstants BatterBoxes
    {
        get { return _batterBoxes; }
    }

    public BaseConstants Bases
    {
        get { return _bases; }
    }

    #endregion Accessors

    #region Classes

    [Serializable]
    public class BatterBoxesConstants
    {
        #region Exposed variables

        /// <summary>
        /// These initializers only seed newly created instances; an existing asset keeps whatever
        /// values were serialized.
        /// </summary>
        [SerializeField] private float _width = 2.4f;
        [SerializeField] private float _length = 2f;
        [SerializeField] private float _distanceToHome = 23f;
        /// <summary>
        /// There is no initializer, so this starts at 0 until it is set in the asset.
        /// </summary>
        [SerializeField] private float _verticalOffset;

        #endregion Exposed variables

        #region Accessors

        public float Width
        {
            get { return _width; }
        }

        public float Length
        {
            get { return _length; }
        }

        public float DistanceToHome
        {
            get { return _distanceToHome; }
        }

        public float VerticalOffset
        {
            get { return _verticalOffset; }
        }

        #endregion Accessors
    }

    [Serializable]
    public class BaseConstants
    {
        #region Exposed variables

        [SerializeField] private float _homeWidth = 8.5f;

        #endregion Exposed variables

        #region Accessors

        public float HomeWidth
        {
            get { return _homeWidth; }
        }

        #endregion Accessors
    }

    #endregion Classes
}
