/*
 * Task that starts scene initialization and finishes when it completes. On each DoExecute, until
 * it has started, it looks for the object tagged "BootstrapInitialization". Once found, it
 * subscribes to that object's SceneInitialization Initialized event and calls InitializeLevel. The
 * completion handler unsubscribes and reports success.
 */
using UnityEngine;
using GameFramework;
using GameFramework.Localization;

namespace Game
{
    public class BootstrapInitializationTask : Task
    {
        bool _initializationTriggered;
        Status status;

        protected override Status DoExecute(float deltaTime)
        {
            if (!_initializationTriggered)
            {
                // If the tagged object does not exist yet, nothing is set, and the search repeats
                // on the next execute.
                RetrieveInitializer();
            }

            return status;
        }

        void RetrieveInitializer()
        {
            GameObject initializerObject = GameObject.FindGameObjectWithTag("BootstrapInitialization");
            if (initializerObject != null)
            {
                ISceneInitialization initializer = initializerObject.GetComponent<SceneInitialization>();
                // Subscribing before InitializeLevel means a completion raised during that call
                // still reaches the handler.
                initializer.Initialized += OnInstantiationCompleted;

                // Setting the flag before starting keeps later executes from subscribing and
                // initializing a second time.
                _initializationTriggered = true;
                initializer.InitializeLevel();
            }
        }

        protected virtual void OnInstantiationCompleted(IAsyncInitialization caller)
        {
            caller.Initialized -= OnInstantiationCompleted;
            status = Status.Succeeded;
        }
    }
}
