/*
 * Drives the season standings screen, a UI screen view that writes localized text into the labels
 * held by SeasonStandingVariables. ResolveAssets finds that component and sets the fixed column
 * headers and the legend. SetStandings must run after it; it writes the league name, the division
 * titles and one row per team entry. Show and Hide add and remove the back and bumper input
 * listeners and turn the focus controller on and off. A bumper press only dispatches a
 * league-change event, and this view does not fetch new standings itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    // The standings of a league of the season: for each division its teams in order with their wins, losses,
    // winning percentage, games behind the division leader and the wild card, last ten games, streak and clinch mark.
    // The bumpers change the league, back returns to the calendar.
    public class SeasonStandingView : UIScreenView
    {
        protected SeasonStandingVariables _menuVariables;

        public SeasonStandingView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
            : base(uiScreenId, prefab, destObj)
        {
        }

        public SeasonStandingVariables MenuVariables
        {
            get
            {
                return _menuVariables;
            }
        }

        protected override void ResolveAssets()
        {
            // Every later member reads the labels through this reference, so ResolveAssets must
            // run before SetStandings.
            _menuVariables = uiObject.GetComponent<SeasonStandingVariables>();

            _menuVariables.ScreenTitle.text = UILocalization.kSeasonStandingTitle;
            _menuVariables.WinHeader.text = UILocalization.kSeasonStandingWinPrefix;
            _menuVariables.LoseHeader.text = UILocalization.kSeasonStandingLosePrefix;
            _menuVariables.PctHeader.text = UILocalization.kSeasonStandingPct;
            _menuVariables.GBHeader.text = UILocalization.kSeasonStandingGB;
            _menuVariables.WCGBHeader.text = UILocalization.kSeasonStandingWCGB;
            _menuVariables.L10Header.text = UILocalization.kSeasonStandingL10;
            _menuVariables.StreakHeader.text = UILocalization.kSeasonStandingSTRK;

            // Each legend entry pairs a clinch prefix with its meaning, using the same prefixes
            // GetClinchingPrefix writes into the Clinch column, so the legend matches the rows.
            _menuVariables.LegendDivisionClinch.text = UILocalization.kSeasonStandingLegendYPrefix + " - " + UILocalization.kSeasonStandingLegendDivisionClinch;
            _menuVariables.LegendPlayoffClinch.text = UILocalization.kSeasonStandingLegendXPrefix + " - " + UILocalization.kSeasonStandingLegendPlayoffClinch;
            _menuVariables.LegendWildCard.text = UILocalization.kSeasonStandingLegendWPrefix + " - " + UILocalization.kSeasonStandingLegendWildCard;
        }

        public override void Show()
        {
            base.Show();

            SetCommonBackgroundVisibility(true, "UIBackgroundLayer");

            // Both listeners ignore everything but presses from the primary device.
            AddInputBackListener(OnBackInput);
            AddInputGenericListener(OnGenericInput);
            UIScreenViewMgr.Instance.FocusController.Activate();

            OnEntered();
        }

        public override void Hide()
        {
            RemoveInputBackListener();
            RemoveInputGenericListener();
            UIScreenViewMgr.Instance.FocusController.Deactivate();

            base.Hide();
            OnLeft();
        }

        public override void Destroy()
        {
            // After this, SetStandings can no longer reach the labels.
            _menuVariables = null;

            base.Destroy();
        }

        /// <summary>
        /// Shows the standings of the league, one list of entries by division in the order of the divisions.
        /// </summary>
        public void SetStandings(eLeague league, List<List<StandingsEntry>> standings)
        {
            // Any league other than American gets the National labels.
            _menuVariables.LeagueLabel.text = league == eLeague.American ? UILocalization.kSeasonStandingAmerican : UILocalization.kSeasonStandingNational;
            string leaguePrefix = league == eLeague.American ? UILocalization.kSeasonStandingAmericanDivisionPrefix : UILocalization.kSeasonStandingNationalDivisionPrefix;

            // The row counter is not reset per division: with five teams each, East fills rows 0
            // to 4, Central 5 to 9 and West 10 to 14.
            int row = 0;
            // Covers East up to, but not including, NormalDivisionCount; the division labels and
            // the outer standings list are both indexed by the enum's integer value.
            for (eDivision division = eDivision.East; division < eDivision.NormalDivisionCount; ++division)
            {
                _menuVariables.DivisionLabels[(int)division].text = leaguePrefix + " " + GetDivisionName(division);

                // A division with more entries spills into the next division's rows, so the total
                // number of entries must not exceed the length of TeamRows.
                foreach (StandingsEntry entry in standings[(int)division])
                {
                    FillRow(_menuVariables.TeamRows[row], entry);
                    row++;
                }
            }
        }

        private void FillRow(GameObject rowGO, StandingsEntry entry)
        {
            // Only the team's abbreviation is taken from this info.
            CYVERATeamInfo teamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(entry.Team);

            SetRowLabel(rowGO, "Clinch", GetClinchingPrefix(entry.ClingchingStatus));
            SetRowLabel(rowGO, "TeamName", teamInfo.Abbreviation);
            SetRowLabel(rowGO, "Wins", entry.Record.Wins.ToString());
            SetRowLabel(rowGO, "Losses", entry.Record.Losses.ToString());
            // The format ".000" drops the leading zero: 0.6 shows as .600 and 1 as 1.000.
            SetRowLabel(rowGO, "Pct", entry.Record.WinPercentage.ToString(".000"));
            SetRowLabel(rowGO, "GB", FormatGamesBehind(entry.GamesBehindDivision));
            SetRowLabel(rowGO, "WCGB", FormatGamesBehind(entry.GamesBehindWildCard));
            // Shown as wins and losses joined by a dash, for example 6-4.
            SetRowLabel(rowGO, "L10", entry.LastGamesWins + "-" + entry.LastGamesLosses);
            // A streak of zero shows "-". Otherwise the text is the win or loss prefix, chosen by
            // the last game's result, followed by the length, for example the win prefix then 3.
            SetRowLabel(rowGO, "Streak", entry.StreakLength == 0 ? "-" : (entry.LastGameResult ? UILocalization.kSeasonStandingWinPrefix : UILocalization.kSeasonStandingLosePrefix) + entry.StreakLength);
        }

        private static void SetRowLabel(GameObject rowGO, string labelName, string text)
        {
            // FindChild gives null when no child has that name, so the row's children must carry
            // exactly the names passed in.
            rowGO.transform.FindChild(labelName).GetComponent<UILabel>().text = text;
        }

        // Games behind as standings show them: "-" for none, a half game as .5, a team ahead with a +.
        private static string FormatGamesBehind(float gamesBehind)
        {
            // The comparison is exact: only a value of exactly zero shows as "-".
            if (gamesBehind == 0)
            {
                return "-";
            }
            // For example, 2.5 gives "2.5", 3 gives "3" and -1.5 gives "+1.5"; the format "0.#"
            // keeps at most one decimal.
            return (gamesBehind < 0 ? "+" : string.Empty) + Mathf.Abs(gamesBehind).ToString("0.#");
        }

        private static string GetClinchingPrefix(eClinchingStatus status)
        {
            switch (status)
            {
                case eClinchingStatus.Division:
                    return UILocalization.kSeasonStandingLegendYPrefix;
                case eClinchingStatus.DivisionOrWildCard:
                    return UILocalization.kSeasonStandingLegendXPrefix;
                case eClinchingStatus.WildCard:
                    return UILocalization.kSeasonStandingLegendWPrefix;
                // Any other status leaves the Clinch column empty.
                default:
                    return string.Empty;
            }
        }

        private static string GetDivisionName(eDivision division)
        {
            switch (division)
            {
                case eDivision.East:
                    return UILocalization.kSeasonStandingDivisionNameEast;
                case eDivision.Central:
                    return UILocalization.kSeasonStandingDivisionNameCentral;
                // Every value other than East and Central maps to West.
                default:
                    return UILocalization.kSeasonStandingDivisionNameWest;
            }
        }

        private void OnBackInput(bool isDown, GameFramework.Device device)
        {
            // Only the press, not the release, and only from the primary device leads back.
            if (isDown && device == PrimaryDevice)
            {
                OnBackSelected();
            }
        }

        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            if (isDown && device == PrimaryDevice)
            {
                switch (input)
                {
                    case UIFocusController.GenericInputs.LeftBumper:
                    case UIFocusController.GenericInputs.RightBumper:
                        // Both bumpers send the same event, and no direction is passed with it.
                        DispatchEvent(UIEventID.eChangeLeague, device);
                        break;
                }
            }
        }
    }
}
