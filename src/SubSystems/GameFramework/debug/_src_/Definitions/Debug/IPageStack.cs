using GameFramework.debug.control;

namespace GameFramework.debug
{
    /// <summary>
    /// Prototype defining an interface between the PageStack class and its observer(s).
    /// </summary>
    public interface IPageStack
    {
        /// <summary>
        /// Make the top page even if it’s the only item on the stack. The page is
        /// TMO_Pushed, and the new top page is TMO_Popped.
        /// </summary>
        /// <param name="page"> Page to go to at the top of the stack.</param>
        void SetTop(Page page);

        /// <summary>
        /// Makes a page on the top of the stack if there is not items on the stack.
        /// </summary>
        /// <param name="page">Page to push.</param>
        void Push(Page page);

        /// <summary>
        /// Pop the top page from the stack
        /// </summary>
        void Pop();
    }
}
