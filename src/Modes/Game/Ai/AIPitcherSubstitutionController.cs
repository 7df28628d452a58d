/*
 * Decides when, and with whom, an AI-controlled defense replaces its pitcher. Play resets and
 * non-forced substitutions re-attach a listener to the current pitcher's AI controller, whose
 * ready-to-switch signal triggers the decision, while a forced-select request asks for a
 * replacement directly. A switch happens when a tired pitcher passes a stamina-weighted random
 * roll at an empty count, or when a tiring starter holds a late lead and a reliever is free. After
 * a choice is dispatched, further signals are ignored until a non-forced substitution arrives, and
 * Dispose must be called to detach every subscription.
 */
using System;
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Describes an AI pitcher substitution controller.
    /// </summary>
    public class AIPitcherSubstitutionController
    {
        /// <summary>
        /// States that the current listener should ignore the OnPlayReset event until next possible pitcher 
        /// substitution to avoid double transition
        /// </summary>
        private bool _ignorePlayResetUntilPitcherSubstitution = false;

        /// <summary>
        /// Holds the pitcher AI controller we last listened to so we can remove it afterwards.
        /// </summary>
        private AiPitcherController _lastListenedPitcherController;

        /// <summary>
        /// Initializes a new instance of the AIPitcherSubstitutionController class.
        /// </summary>
        public AIPitcherSubstitutionController()
        {
            // Subscribing here means the game model holds a reference to this object until Dispose
            // removes all three handlers.
            ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
            ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution += OnPitcherSubstitution;
            ManagerSingleton<BallGameModel>.Instance.OnForceAIPitcherSelect += OnForceAIPitcherSelect;
            _ignorePlayResetUntilPitcherSubstitution = false;
        }

        /// <summary>
        /// Computes the pitcher which will substitute the current one appropriately.
        /// </summary>
        /// <returns>The next pitcher.</returns>
        private PlayerData ComputePitcherWhichWillSubstitute()
        {
            var fieldingTeamSide = ManagerSingleton<BallGameModel>.Instance.GetDefenseSide();
            var defense = ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup();
            PlayerData selectedPitcher = null;

            // Late-game lead case: Inning is at least NbInnings - 1 (with 9 innings, 8 or more)
            // and the fielding side has more runs than the other side.
            if (ManagerSingleton<BallGameModel>.Instance.Inning >= ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings - 1 &&
                ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(fieldingTeamSide) > ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(fieldingTeamSide.OtherSide()))
            {
                // There is no break here, so when several relief pitchers are available the last
                // one in the list is chosen.
                foreach (var availablePitcher in defense.GetAvailablePitchers())
                {
                    if (availablePitcher.NaturalPosition == eRBITeamPosition.ReliefPitcher)
                    {
                        selectedPitcher = availablePitcher;
                    }
                }
            }

            if (selectedPitcher == null)
            {
                foreach (var availablePitcher in defense.GetAvailablePitchers())
                {
                    // Each alumni pitcher gets its own random roll against
                    // PitcherSubstitutionAlumniChance and the null check keeps the first that
                    // succeeds; with a chance of 0.3 and two alumni, about 51% of calls pick one.
                    if (availablePitcher.IsAlumni && selectedPitcher == null &&
                        UnityEngine.Random.Range(0f, 1f) < ManagerSingleton<BallGameModel>.Instance.AiPitcherConstants.PitcherSubstitutionAlumniChance)
                    {
                        selectedPitcher = availablePitcher;
                    }
                }
            }

            if (selectedPitcher == null)
            {
                // The fallbacks take the first starting pitcher, then the first relief pitcher;
                // the result stays null when no available pitcher has either natural position.
                foreach (var availablePitcher in defense.GetAvailablePitchers())
                {
                    if (availablePitcher.NaturalPosition == eRBITeamPosition.StartingPitcher)
                    {
                        selectedPitcher = availablePitcher;
                        break;
                    }
                }
            }

            if (selectedPitcher == null)
            {
                foreach (var availablePitcher in defense.GetAvailablePitchers())
                {
                    if (availablePitcher.NaturalPosition == eRBITeamPosition.ReliefPitcher)
                    {
                        selectedPitcher = availablePitcher;
                        break;
                    }
                }
            }

            return selectedPitcher;
        }

        /// <summary>
        /// Disposes of any path with need for cleanup of this object.
        /// </summary>
        public void Dispose()
        {
            ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
            ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution -= OnPitcherSubstitution;
            ManagerSingleton<BallGameModel>.Instance.OnForceAIPitcherSelect -= OnForceAIPitcherSelect;

            // The pitcher listener exists only once ListenToPitcher has run and found an AI
            // controller, so it may still be null here.
            if (_lastListenedPitcherController != null)
            {
                _lastListenedPitcherController.OnReadyToSwitch -= OnReadyToSwitch;
            }
        }

        /// <summary>
        /// Called when OnForceAIPitcherSelect is triggered.
        /// </summary>
        private void OnForceAIPitcherSelect()
        {
            // This request does not set the ignore flag, so ready-to-switch decisions keep running
            // afterwards.
            ManagerSingleton<BallGameModel>.Instance.DispatchOnAiPitcherSelect(ComputePitcherWhichWillSubstitute());
        }

        /// <summary>
        /// Called when OnPitcherSubstitution is triggered.
        /// </summary>
        private void OnPitcherSubstitution(bool forcedSubstitution)
        {
            // Forced substitutions leave the flag and listener as they are; only a non-forced one
            // re-arms decisions and attaches to the new pitcher.
            if (!forcedSubstitution)
            {
                _ignorePlayResetUntilPitcherSubstitution = false;
                ListenToPitcher();
            }
        }

        /// <summary>
        /// Called when a play is resetted.
        /// </summary>
        private void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            ListenToPitcher();
        }

        /// <summary>
        /// Starts listening to the ready-to-switch event of the pitcher controller of the fielder playing pitcher.
        /// </summary>
        private void ListenToPitcher()
        {
            // Detaching the previous controller first keeps OnReadyToSwitch from being subscribed
            // twice or left on a replaced pitcher.
            if (_lastListenedPitcherController != null)
            {
                _lastListenedPitcherController.OnReadyToSwitch -= OnReadyToSwitch;
            }

            // The as cast gives null when the pitcher's controller is not an AiPitcherController,
            // so a user or network pitcher is never listened to.
            _lastListenedPitcherController = ManagerSingleton<BallGameModel>.Instance.GetFielder(eDefensePosition.ke_Pitcher).PitcherController as AiPitcherController;

            if (_lastListenedPitcherController != null)
            {
                _lastListenedPitcherController.OnReadyToSwitch += OnReadyToSwitch;
            }
        }

        /// <summary>
        /// Called when the pitcher is ready to be switched.
        /// </summary>
        private void OnReadyToSwitch()
        {
            // Set once a replacement is dispatched, this stops a second selection before the
            // substitution event clears it.
            if (_ignorePlayResetUntilPitcherSubstitution)
            {
                return;
            }

            // The relief check runs only when the tired check returns false, which includes a
            // failed random roll.
            if (ShouldSubstituteTiredPitcher())
            {
                var defense = ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup();

                // With no available pitcher nothing is dispatched and the flag stays false, so the
                // next signal tries again.
                if (defense.GetAvailablePitchers().Count > 0)
                {
                    _ignorePlayResetUntilPitcherSubstitution = true;
                    ManagerSingleton<BallGameModel>.Instance.DispatchOnAiPitcherSelect(ComputePitcherWhichWillSubstitute());
                }
            }
            else if (ShouldSubstituteToReliefPitcher())
            {
                var defense = ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup();
                PlayerData nextPitcher = null;
                foreach (var availablePitcher in defense.GetAvailablePitchers())
                {
                    if (availablePitcher.NaturalPosition == eRBITeamPosition.ReliefPitcher)
                    {
                        nextPitcher = availablePitcher;
                    }
                }

                if (nextPitcher != null)
                {
                    _ignorePlayResetUntilPitcherSubstitution = true;
                    ManagerSingleton<BallGameModel>.Instance.DispatchOnAiPitcherSelect(nextPitcher);
                }
            }
        }

        /// <summary>
        /// Whether the pitcher is tired and should be substituted.
        /// </summary>
        private bool ShouldSubstituteTiredPitcher()
        {
            // All conditions short-circuit left to right, so the roll happens only below the
            // stamina limit; it succeeds with probability factor × (1 − stamina / limit), e.g.
            // limit 40, stamina 20, factor 0.6 gives 0.3. A switch also needs an at-bat with zero
            // balls and zero strikes.
            return ManagerSingleton<BallGameModel>.Instance.GetFielder(eDefensePosition.ke_Pitcher).GamePlayerData.Stamina < ManagerSingleton<BallGameModel>.Instance.AiPitcherConstants.PitcherSubstitutionStaminaLimit &&
                ManagerSingleton<BallGameModel>.Instance.AiPitcherConstants.PitcherSubstitutionFactor * (1 - ManagerSingleton<BallGameModel>.Instance.GetFielder(eDefensePosition.ke_Pitcher).GamePlayerData.Stamina / ManagerSingleton<BallGameModel>.Instance.AiPitcherConstants.PitcherSubstitutionStaminaLimit) > UnityEngine.Random.Range(0, 1f) &&
                ManagerSingleton<BallGameModel>.Instance.CurrentAtBat != null &&
                ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Strikes == 0 &&
                ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Balls == 0;
        }

        /// <summary>
        /// Whether the pitcher should be substituted by a relief pitcher.
        /// </summary>
        private bool ShouldSubstituteToReliefPitcher()
        {
            var defense = ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup();

            // check whether there is an available relief pitcher
            bool atLeastOneReliefPitcherAvailable = false;
            foreach (var availablePitcher in defense.GetAvailablePitchers())
            {
                // The |= keeps scanning the whole list and becomes true as soon as any available
                // pitcher is a natural relief pitcher.
                atLeastOneReliefPitcherAvailable |= availablePitcher.NaturalPosition == eRBITeamPosition.ReliefPitcher;
            }

            // Requires a free reliever, the same late-inning lead test as
            // ComputePitcherWhichWillSubstitute, stamina under the separate relief limit, and a
            // current pitcher whose natural position is starting pitcher; no random roll is
            // involved.
            return atLeastOneReliefPitcherAvailable &&
                ManagerSingleton<BallGameModel>.Instance.Inning >= ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings - 1 &&
                ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(ManagerSingleton<BallGameModel>.Instance.GetDefenseSide()) > ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(ManagerSingleton<BallGameModel>.Instance.GetDefenseSide().OtherSide()) &&
                ManagerSingleton<BallGameModel>.Instance.GetFielder(eDefensePosition.ke_Pitcher).GamePlayerData.Stamina < ManagerSingleton<BallGameModel>.Instance.AiPitcherConstants.PitcherSubstitutionToReliefStaminaLimit &&
                ManagerSingleton<BallGameModel>.Instance.GetFielder(eDefensePosition.ke_Pitcher).PlayerData.NaturalPosition == eRBITeamPosition.StartingPitcher;
        }
    }
}
