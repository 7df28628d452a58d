namespace GameFramework.SaveGame
{
    /// <summary>
    /// Prototype indicating that the file operation completed
    /// </summary>
    /// <param name="operation">The argument should be cast into SaveOperation for more details.</param>
    public delegate void OnSaveOperationCompleted(SaveOperation operation);
}
