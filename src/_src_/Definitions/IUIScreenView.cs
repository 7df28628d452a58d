/*
 * Internal contract for a screen view with show, hide, focus, unfocus and destroy calls.
 */
namespace Game
{
    internal interface IUIScreenView
    {
        void Show();

        void Hide();

        void Focus();

        void Unfocus();

        void Destroy();
    }
}
