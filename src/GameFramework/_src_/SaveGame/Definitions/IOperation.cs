namespace GameFramework.SaveGame
{
    /// <summary>
    /// Operation interface
    /// </summary>
    public interface IOperation
    {
        /// <summary>
        /// Executes the operation
        /// </summary>
        void Execute();

        /// <summary>
        /// Launches the execution of the selected operation
        /// </summary>
        void Launch(OnOperationCompleted onOperationCompleted);
    }
}
