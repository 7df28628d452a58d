/*
 * Task that prepares localization for one SystemLanguage at start. It fetches the prefab named
 * "LocalizedFontList" plus the language name from the ResourceStreamer and hands its
 * LocalizedFontList to the UI manager. Then it builds a text asset path from a platform folder and
 * the language name, and loads that asset into the localization system when it exists.
 */
using System;
using UnityEngine;
using GameFramework;
using GameFramework.debug;
using Game;

namespace Game
{
    public class LanguageLoadingTask : Task
    {
        SystemLanguage language;

        public LanguageLoadingTask(SystemLanguage language)
        {
            this.language = language;
        }

        protected override void DoStart()
        {
            base.DoStart();

            // The cast and GetComponent call assume the asset exists and is a GameObject carrying
            // LocalizedFontList.
            GameObject go = (GameObject)ManagerSingleton<ResourceStreamer>.Instance.GetAsset("Assets/_UI/Fonts/LocalizedFontList" + language.ToString());
            ManagerSingleton<SellariaUIManager>.Instance.LocalizedFonts = go.GetComponent<LocalizedFontList>();

            string directory = GetCurrentPlatformDirectory();
            // For English the path becomes "Assets/Texts/Android/English", because
            // GetCurrentPlatformDirectory returns "Android/".
            string path = "Assets/Texts/" + directory + language.ToString();

            UnityEngine.Object text = ManagerSingleton<ResourceStreamer>.Instance.GetAsset(path);
            if (text == null)
            {
            }
            else
            {
                // The cast assumes that any asset found at this path is a TextAsset.
                GameFramework.Localization.Localization.instance.Load((TextAsset)text);
            }
        }

        string GetCurrentPlatformDirectory()
        {
            string directory = string.Empty;
            {
                directory = "Android/";
            }

            return directory;
        }
    }
}
