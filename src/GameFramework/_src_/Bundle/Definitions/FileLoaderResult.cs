namespace GameFramework.Bundle
{
    /// <summary>
    /// The result of a file load, as IFileLoaderResultProvider hands it on. Nothing in the game reads its members.
    /// </summary>
    public class FileLoaderResult
    {
    }
}
