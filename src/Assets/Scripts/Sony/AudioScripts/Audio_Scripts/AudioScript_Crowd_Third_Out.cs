/*
 * Passes one crowd reaction to the shared AudioScripts manager as four calls, one for each pair of
 * serialized audio IDs.
 */
using UnityEngine;

namespace Game
{
    public class AudioScript_Crowd_Third_Out : MonoBehaviour
    {
        /// <summary>
        /// The first pair has no default, so it holds only what is set in the Inspector.
        /// </summary>
        [SerializeField] private string audioIDPositive;
        [SerializeField] private string audioIDNegative;
        /// <summary>
        /// Pairs two to four share one default ID and pass that value unless it is changed in the
        /// Inspector.
        /// </summary>
        [SerializeField] private string audioIDPositive2 = "sfx_crowd_empty";
        [SerializeField] private string audioIDNegative2 = "sfx_crowd_empty";
        [SerializeField] private string audioIDPositive3 = "sfx_crowd_empty";
        [SerializeField] private string audioIDNegative3 = "sfx_crowd_empty";
        [SerializeField] private string audioIDPositive4 = "sfx_crowd_empty";
        [SerializeField] private string audioIDNegative4 = "sfx_crowd_empty";

        /// <summary>
        /// Calls run in pair order, each with the same flag and this class's name as the last
        /// argument.
        /// </summary>
        public void Play(bool _isPositiveReaction)
        {
            ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive, audioIDNegative, nameof(AudioScript_Crowd_Third_Out));
            ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive2, audioIDNegative2, nameof(AudioScript_Crowd_Third_Out));
            ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive3, audioIDNegative3, nameof(AudioScript_Crowd_Third_Out));
            ManagerSingleton<AudioScripts>.Instance.PlayCrowdScript(_isPositiveReaction, audioIDPositive4, audioIDNegative4, nameof(AudioScript_Crowd_Third_Out));
        }
    }
}
