namespace Game
{
    /// <summary>
    /// Subscribes in the constructor, so Dispose must be called to stop the model from calling this
    /// instance.
    /// </summary>
    public class AIBatterSubstitionController
    {
        public AIBatterSubstitionController()
        {
            ManagerSingleton<BallGameModel>.Instance.OnAiBatterReadyToListen += this.OnAiBatterReadyToListen;
        }

        private void OnAiBatterReadyToListen()
        {
            // Substitution needs the offense to have both an available pitcher and an available
            // batter.
            if(ManagerSingleton<BallGameModel>.Instance.CurrentBatter != null && ShouldSubstituteBatter())
            {
                LineupCard lineup = ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup();
                if(lineup.GetAvailablePitchers().Count > 0
                   && lineup.GetAvailableBatters().Count > 0)
                {
                    ManagerSingleton<BallGameModel>.Instance.DispatchOnAiBatterSelect(ComputeBatterWhichWillSubstitute());
                }
            }
        }

        /// <summary>
        /// Only a pitcher batting below the stamina limit qualifies. The chance rises linearly with
        /// lost stamina: factor * (1 - stamina/limit). For example, limit 50, stamina 20 and factor
        /// 0.8 give 0.8 * 0.6 = 0.48.
        /// </summary>
        private bool ShouldSubstituteBatter()
        {
            return ManagerSingleton<BallGameModel>.Instance.CurrentBatter.GamePlayerData.Stamina < ManagerSingleton<BallGameModel>.Instance.AIBatterConstants.BatterSubstitutionStaminaLimit
                && ManagerSingleton<BallGameModel>.Instance.CurrentBatter.PlayerData.NaturalPosition.IsPitcher()
                && ManagerSingleton<BallGameModel>.Instance.AIBatterConstants.BatterSubstitutionFactor * (1f - ManagerSingleton<BallGameModel>.Instance.CurrentBatter.GamePlayerData.Stamina / ManagerSingleton<BallGameModel>.Instance.AIBatterConstants.BatterSubstitutionStaminaLimit)
                    > UnityEngine.Random.Range(0f, 1f);
        }

        /// <summary>
        /// Four passes. The alumni passes (1 and 3) roll for each candidate and keep the last one
        /// accepted; passes 2 and 4 take the first match. Every batter is either opposite
        /// side/switch or same side, so a non-empty available list always yields a substitute.
        /// </summary>
        private PlayerData ComputeBatterWhichWillSubstitute()
        {
            LineupCard lineup = ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup();
            PlayerData substitute = null;

            // first try to find a batter from the other alumni team
            foreach(PlayerData pd in lineup.GetAvailableBatters())
            {
                // A switch hitter counts as the opposite side.
                if(pd.IsAlumni && (pd.BatSide != ManagerSingleton<BallGameModel>.Instance.CurrentBatter.PlayerData.BatSide || pd.BatSide == eHandedness.Switch))
                {
                    if(UnityEngine.Random.Range(0f, 1f) < ManagerSingleton<BallGameModel>.Instance.AIBatterConstants.BatterSubstitutionAlumniChance)
                    {
                        substitute = pd;
                    }
                }
            }
            // if no one is found from the other alumni team, then try to find someone from the other "side" from the same alumni team
            if(substitute == null)
            {
                foreach(PlayerData pd in lineup.GetAvailableBatters())
                {
                    if(pd.BatSide != ManagerSingleton<BallGameModel>.Instance.CurrentBatter.PlayerData.BatSide || pd.BatSide == eHandedness.Switch)
                    {
                        substitute = pd;
                        break;
                    }
                }
            }
            // if no one is found from the other "side" from the same alumni team, then try to find someone from the same "side" from another alumni team
            if(substitute == null)
            {
                foreach(PlayerData pd in lineup.GetAvailableBatters())
                {
                    if(pd.IsAlumni && pd.BatSide == ManagerSingleton<BallGameModel>.Instance.CurrentBatter.PlayerData.BatSide)
                    {
                        if(UnityEngine.Random.Range(0f, 1f) < ManagerSingleton<BallGameModel>.Instance.AIBatterConstants.BatterSubstitutionAlumniChance)
                        {
                            substitute = pd;
                        }
                    }
                }
            }
            // if no one is found from the same "side" from another alumni team, then try to find someone from the same "side" from the same alumni team
            if(substitute == null)
            {
                foreach(PlayerData pd in lineup.GetAvailableBatters())
                {
                    if(pd.BatSide == ManagerSingleton<BallGameModel>.Instance.CurrentBatter.PlayerData.BatSide)
                    {
                        substitute = pd;
                        break;
                    }
                }
            }

            // otherwise give up (too bad...)
            return substitute;
        }

        public void Dispose()
        {
            ManagerSingleton<BallGameModel>.Instance.OnAiBatterReadyToListen -= this.OnAiBatterReadyToListen;
        }
    }
}
