/*
 * Lets an implementing type expose a FileLoaderResult value through a read-only property.
 */
using UnityEngine;

namespace GameFramework.Bundle
{
    public interface IFileLoaderResultProvider
    {
        FileLoaderResult FileLoaderResult
        {
            get;
        }
    }
}
