using System;

namespace GameFramework
{
    /// <summary>
    /// Marks a string field that holds the path of an asset of the given type (the inspector picks the asset and keeps its path).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class ObjectPathAttribute : Attribute
    {
        public ObjectPathAttribute(Type objectType, bool allowSceneObjects)
        {
            ObjectType = objectType;
            AllowSceneObjects = allowSceneObjects;
        }

        public Type ObjectType
        {
            get; private set;
        }

        public bool AllowSceneObjects
        {
            get; private set;
        }
    }
}
