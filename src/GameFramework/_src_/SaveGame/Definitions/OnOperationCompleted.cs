namespace GameFramework.SaveGame
{
    /// <summary>
    /// Prototype indicating that the file operation completed
    /// </summary>
    /// <param name="operation">The argument should be cast into the appropriate operation type for more details.</param>
    public delegate void OnOperationCompleted( Operation operation);    
}
