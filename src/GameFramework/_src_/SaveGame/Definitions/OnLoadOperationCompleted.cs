namespace GameFramework.SaveGame
{
    /// <summary>
    /// Prototype indicating that the file operation completed
    /// </summary>
    /// <param name="operation">The argument should be cast into LoadOperation for more details</param>
    public delegate void OnLoadOperationCompleted(LoadOperation operation);
}
