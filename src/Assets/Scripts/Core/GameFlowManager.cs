/// <summary>
/// GameFlowManager.cs.
/// 
/// Game flow as the scene objects see it: paused while the user has the game paused,
/// loading while a scene requested here is being loaded.
/// </summary>
using UnityEngine;

public static class GameFlowManager
{
    static AsyncOperation so_SceneLoading = null;

    public static bool IsPaused()
    {
        return ManagerSingleton<Game.SimulationManager>.IsValid() && ManagerSingleton<Game.SimulationManager>.Instance.IsPausedFromUser;
    }

    public static bool IsLoading()
    {
        return so_SceneLoading != null && !so_SceneLoading.isDone;
    }

    // Shows the loading screen prefab (when one is given) and loads the scene; the loading screen goes with the old scene.
    public static void LoadScene(string asz_SceneName, string asz_LoadingScreenPrefabResource)
    {
        if (!string.IsNullOrEmpty(asz_LoadingScreenPrefabResource))
        {
            Object o_LoadingScreenPrefab = Resources.Load(asz_LoadingScreenPrefabResource);
            if (o_LoadingScreenPrefab != null)
            {
                Object.Instantiate(o_LoadingScreenPrefab);
            }
        }

        so_SceneLoading = Application.LoadLevelAsync(asz_SceneName);
    }
}
