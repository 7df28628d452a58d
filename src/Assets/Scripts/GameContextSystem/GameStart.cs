using UnityEngine;

namespace Game
{
    /// <summary>
    /// Starts the game: creates the context system on the session of the GlobalData and runs it every frame.
    /// </summary>
    public class GameStart : MonoBehaviour
    {
        private GameContextSystem _contextSystem;

        private void Start()
        {
            _contextSystem = new GameContextSystem(GlobalData.Instance.Session);
            _contextSystem.StartSession();
        }

        private void Update()
        {
            _contextSystem.UpdateSession(Time.deltaTime);
        }
    }
}
