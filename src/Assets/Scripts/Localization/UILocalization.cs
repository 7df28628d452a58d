/*
 * Exposes the game's on-screen text as read-only static strings, one property per entry, each
 * fetched by key from the shared Localization.instance through its Get method. Nothing is stored
 * here, so each property read performs a fresh lookup, and the text reflects whatever state that
 * instance is in at the moment of the read. Callers read the properties directly on the type
 * without creating an object. The key passed to Get, not the property name, decides which entry is
 * returned, and several properties use a key that differs from their own name.
 */
namespace Game
{
    /// <summary>
    /// The class holds only static getters and no fields, so there is no per-object state. Creating
    /// an instance compiles, but the object gives access to nothing, since every member is static.
    /// </summary>
    public class UILocalization
    {
        /// <summary>
        /// Every property below follows this pattern. The getter passes a fixed key string to
        /// Localization.instance.Get and returns the result untouched, with no caching, trimming or
        /// fallback of its own. Because the lookup runs on every read, a caller that keeps the
        /// returned string keeps the old text after a language switch, and must read the property
        /// again to get the new one. Localization.instance has to be ready before the first read.
        /// </summary>
        public static string kStartButton { get { return Localization.instance.Get("StartButton"); } }
        /// <summary>
        /// Short prompt labels shown beside buttons. Each key here is the property name without its
        /// leading k. A new prompt needs a matching entry in the localization data for Get to find.
        /// </summary>
        public static string kPromptSelect { get { return Localization.instance.Get("PromptSelect"); } }
        public static string kPromptStartGame { get { return Localization.instance.Get("PromptStartGame"); } }
        public static string kPromptOK { get { return Localization.instance.Get("PromptOK"); } }
        public static string kPromptBack { get { return Localization.instance.Get("PromptBack"); } }
        public static string kPromptCancel { get { return Localization.instance.Get("PromptCancel"); } }
        public static string kPromptSwap { get { return Localization.instance.Get("PromptSwap"); } }
        public static string kPromptUniform { get { return Localization.instance.Get("PromptUniform"); } }
        public static string kPromptQuit { get { return Localization.instance.Get("PromptQuit"); } }

        public static string kLoadingLabel { get { return Localization.instance.Get("LoadingLabel"); } }

        /// <summary>
        /// Mode names come in Label/Description pairs under matching keys. A screen that shows both
        /// reads two properties and so makes two separate lookups.
        /// </summary>
        public static string kExhibitionLabel { get { return Localization.instance.Get("ExhibitionLabel"); } }
        public static string kSeasonLabel { get { return Localization.instance.Get("SeasonLabel"); } }
        public static string kOnlineLabel { get { return Localization.instance.Get("OnlineLabel"); } }
        public static string kOptionsLabel { get { return Localization.instance.Get("OptionsLabel"); } }
        public static string kExhibitionDescription { get { return Localization.instance.Get("ExhibitionDescription"); } }
        public static string kSeasonDescription { get { return Localization.instance.Get("SeasonDescription"); } }
        public static string kOnlineDescription { get { return Localization.instance.Get("OnlineDescription"); } }
        public static string kOptionsDescription { get { return Localization.instance.Get("OptionsDescription"); } }
        public static string kFullSeasonLabel { get { return Localization.instance.Get("FullSeasonLabel"); } }
        public static string kFullSeasonNoDataDescription { get { return Localization.instance.Get("FullSeasonNoDataDescription"); } }
        /// <summary>
        /// Format keys return the raw template text, and the getter applies no arguments. Any
        /// values to insert must be supplied by the caller after reading it, and their number and
        /// order must agree with what the localized entry expects.
        /// </summary>
        public static string kFullSeasonExistingDataDescriptionFormat { get { return Localization.instance.Get("FullSeasonExistingDataDescriptionFormat"); } }
        public static string kFullPostSeasonLabel { get { return Localization.instance.Get("FullPostSeasonLabel"); } }
        public static string kFullPostSeasonDescription { get { return Localization.instance.Get("FullPostSeasonDescription"); } }
        public static string kFriendlyMatchLabel { get { return Localization.instance.Get("FriendlyMatchLabel"); } }
        public static string kFriendlyMatchDescription { get { return Localization.instance.Get("FriendlyMatchDescription"); } }
        public static string kRankedMatchLabel { get { return Localization.instance.Get("RankedMatchLabel"); } }
        public static string kRankedMatchDescription { get { return Localization.instance.Get("RankedMatchDescription"); } }
        public static string kSettingsLabel { get { return Localization.instance.Get("SettingsLabel"); } }
        public static string kPlayLabel { get { return Localization.instance.Get("PlayLabel"); } }
        public static string kAchievementsLabel { get { return Localization.instance.Get("AchievementsLabel");} }
        public static string kTrophies { get { return Localization.instance.Get("Trophies"); } }
        public static string kLeaderboardsLabel { get { return Localization.instance.Get("LeaderboardsLabel");} }
        public static string kDownloadContentLabel { get { return Localization.instance.Get("DownloadContentLabel");} }
        public static string kExitLabel { get { return Localization.instance.Get("ExitLabel");} }
        /// <summary>
        /// Here the property names and keys part ways: kMainHelpLabel looks up MainMenuHelp and
        /// kPauseHelpLabel looks up PauseMenuHelp. Searching the localization data for the property
        /// name therefore finds nothing, so search by the quoted key instead.
        /// </summary>
        public static string kMainHelpLabel { get { return Localization.instance.Get("MainMenuHelp");} }
        public static string kPauseHelpLabel { get { return Localization.instance.Get("PauseMenuHelp"); } }
        /// <summary>
        /// Another mismatch: the key is ProfileSwitch, with the word order reversed from the
        /// property name.
        /// </summary>
        public static string kSwitchProfileLabel { get { return Localization.instance.Get("ProfileSwitch"); } }
        public static string kUnlockFullVersionLabel { get { return Localization.instance.Get("UnlockFullVersionLabel"); } }
        public static string kFullSeasonFinished { get { return Localization.instance.Get("FullSeasonFinished"); } }
        public static string kFullPostSeasonFinished { get { return Localization.instance.Get("FullPostSeasonFinished"); } }

        /// <summary>
        /// This is the away counterpart of the existing-data description format above. The two are
        /// separate keys, so the caller decides which one applies. Each localized entry can place
        /// its inserted values differently.
        /// </summary>
        public static string kFullSeasonExistingDataAwayDescriptionFormat { get { return Localization.instance.Get("FullSeasonExistingDataAwayDescriptionFormat"); } }

        /// <summary>
        /// Player slot and team side labels. These are plain strings with no number inserted, so a
        /// screen showing several slots reads one property per slot.
        /// </summary>
        public static string kP1 { get { return Localization.instance.Get("P1"); } }
        public static string kP2 { get { return Localization.instance.Get("P2"); } }
        public static string kPromptReady { get { return Localization.instance.Get("PromptReady"); } }
        public static string kTeamHome { get { return Localization.instance.Get("TeamHome"); } }
        public static string kTeamAway { get { return Localization.instance.Get("TeamAway"); } }
        public static string kPlayerName { get { return Localization.instance.Get("PlayerName"); } }
        public static string kCPUName { get { return Localization.instance.Get("CPUName"); } }
        public static string kGameLength { get { return Localization.instance.Get("GameLength"); } }
        public static string kSeasonLength { get { return Localization.instance.Get("SeasonLength"); } }
        public static string kTeamSelection { get { return Localization.instance.Get("TeamSelection"); } }
        public static string kUniformSelection { get { return Localization.instance.Get("UniformSelection"); } }
        public static string kJoin { get { return Localization.instance.Get("Join"); } }

        /// <summary>
        /// Unit words for the game length and season length rows. They are returned alone, so
        /// joining them with a number is up to the caller, and any plural handling must happen
        /// there or in the data.
        /// </summary>
        public static string kInnings { get { return Localization.instance.Get("Innings"); } }
        public static string kGames { get { return Localization.instance.Get("Games"); } }
        public static string kRandomizeTeam { get { return Localization.instance.Get("RandomizeTeam"); } }
        /// <summary>
        /// Four uniform labels, one per uniform kind. Nothing here maps a uniform value to one of
        /// them, so code that cycles through uniforms must choose the property itself.
        /// </summary>
        public static string kHomeUniformLabel { get { return Localization.instance.Get("HomeUniformLabel");} }
        public static string kAwayUniformLabel { get { return Localization.instance.Get("AwayUniformLabel");} }
        public static string kAlternateUniformLabel { get { return Localization.instance.Get("AlternateUniformLabel");} }
        public static string kRetroUniformLabel { get { return Localization.instance.Get("RetroUniformLabel");} }

        /// <summary>
        /// Call texts for pitch and play results. Each is a separate key even where one event is a
        /// special case of another, such as GrandSlam beside HomeRun or GroundRuleDouble beside
        /// Double, so choosing the more specific text is the caller's job.
        /// </summary>
        public static string kStrike { get { return Localization.instance.Get("Strike"); } }
        public static string kStrikeOut { get { return Localization.instance.Get("StrikeOut"); } }
        public static string kBall { get { return Localization.instance.Get("Ball"); } }
        public static string kWalk { get { return Localization.instance.Get("Walk"); } }
        public static string kHitByPitch { get { return Localization.instance.Get("HitByPitch"); } }
        public static string kInFieldFly { get { return Localization.instance.Get("InFieldFly"); } }
        public static string kFoul { get { return Localization.instance.Get("Foul"); } }
        public static string kDouble { get { return Localization.instance.Get("Double"); } }
        public static string kGroundRuleDouble { get { return Localization.instance.Get("GroundRuleDouble"); } }
        public static string kTriple { get { return Localization.instance.Get("Triple"); } }
        public static string kDoublePlay { get { return Localization.instance.Get("DoublePlay"); } }
        public static string kTriplePlay { get { return Localization.instance.Get("TriplePlay"); } }
        public static string kHomeRun { get { return Localization.instance.Get("HomeRun"); } }
        public static string kGrandSlam { get { return Localization.instance.Get("GrandSlam"); } }
        public static string kOut { get { return Localization.instance.Get("Out"); } }
        public static string kSafe { get { return Localization.instance.Get("Safe"); } }
        /// <summary>
        /// Speed unit text. It is returned without a number, so the caller places the speed value
        /// next to it.
        /// </summary>
        public static string kMilesPerHour { get { return Localization.instance.Get("MilesPerHour"); } }

        /// <summary>
        /// Two unfilled templates for batter and pitcher stat lines, followed by the short stat
        /// labels that sit beside them.
        /// </summary>
        public static string kBatterStatsFormat { get { return Localization.instance.Get("BatterStatsFormat"); } }
        public static string kPitcherStatsFormat { get { return Localization.instance.Get("PitcherStatsFormat"); } }
        public static string kBatterStatsAvg { get { return Localization.instance.Get("BatterStatsAvg"); } }
        public static string kBatterStatsHr { get { return Localization.instance.Get("BatterStatsHr"); } }
        public static string kBatterStatsSb { get { return Localization.instance.Get("BatterStatsSb"); } }
        public static string kPitcherStatsEra { get { return Localization.instance.Get("PitcherStatsEra"); } }
        public static string kPitcherStatsSo { get { return Localization.instance.Get("PitcherStatsSo"); } }
        public static string kPitcherStatsSv { get { return Localization.instance.Get("PitcherStatsSv"); } }
        /// <summary>
        /// Pitcher role tags, the pitcher initial and the handedness labels are each a separate
        /// lookup. A roster row built from several of them reads each property once per row.
        /// </summary>
        public static string kPitcherSp { get { return Localization.instance.Get("PitcherSp"); } }
        public static string kPitcherRp { get { return Localization.instance.Get("PitcherRp"); } }
        public static string kPitcherInitial { get { return Localization.instance.Get("PitcherInitial"); } }
        public static string kPlayerLeftHand { get { return Localization.instance.Get("PlayerLeftHand"); } }
        public static string kPlayerRightHand { get { return Localization.instance.Get("PlayerRightHand"); } }
        public static string kPlayerSwitchHand { get { return Localization.instance.Get("PlayerSwitchHand"); } }
        /// <summary>
        /// Settings rows follow a title-then-choices shape: FieldingControlType is the row title
        /// and the three keys after it are its choices. The order of declaration does not bind any
        /// setting value to a label, because nothing here ties a value to one of these properties.
        /// </summary>
        public static string kFieldingControlType { get { return Localization.instance.Get("FieldingControlType"); } }
        public static string kFieldingControlTypeManual { get { return Localization.instance.Get("FieldingControlTypeManual"); } }
        public static string kFieldingControlTypeAssisted { get { return Localization.instance.Get("FieldingControlTypeAssisted"); } }
        public static string kFieldingControlTypeAutomatic { get { return Localization.instance.Get("FieldingControlTypeAutomatic"); } }
        /// <summary>
        /// The base running, fly ball indicator, difficulty, roster and control type rows use the
        /// same shape. Each has a title key, with its choice keys declared right after it.
        /// </summary>
        public static string kBaseRunning { get { return Localization.instance.Get("BaseRunning"); } }
        public static string kBaseRunningSmart { get { return Localization.instance.Get("BaseRunningSmart"); } }
        public static string kBaseRunningClassic { get { return Localization.instance.Get("BaseRunningClassic"); } }
        public static string kFlyBallIndicator { get { return Localization.instance.Get("FlyBallIndicator"); } }
        public static string kIndicatorOn { get { return Localization.instance.Get("IndicatorOn"); } }
        public static string kIndicatorOff { get { return Localization.instance.Get("IndicatorOff"); } }
        public static string kCpuDifficulty { get { return Localization.instance.Get("CpuDifficulty"); } }
        public static string kDifficultyEasy { get { return Localization.instance.Get("DifficultyEasy"); } }
        public static string kDifficultyMedium { get { return Localization.instance.Get("DifficultyMedium"); } }
        public static string kDifficultyHard { get { return Localization.instance.Get("DifficultyHard"); } }
        public static string kRoster { get { return Localization.instance.Get("Roster"); } }
        public static string kRosterOriginal { get { return Localization.instance.Get("RosterOriginal"); } }
        public static string kRosterCurrent { get { return Localization.instance.Get("RosterCurrent"); } }
        public static string kControls { get { return Localization.instance.Get("Controls"); } }
        public static string kCredits { get { return Localization.instance.Get("Credits"); } }
        public static string kControlType { get { return Localization.instance.Get("ControlType"); } }
        public static string kControlHardcore { get { return Localization.instance.Get("ControlHardcore"); } }
        public static string kControlNatural { get { return Localization.instance.Get("ControlNatural"); } }
        /// <summary>
        /// Volume row titles only. The volume level itself is not part of these strings.
        /// </summary>
        public static string kMusicVolume { get { return Localization.instance.Get("MusicVolume"); } }
        public static string kSfxVolume { get { return Localization.instance.Get("SfxVolume"); } }
        public static string kVoiceVolume { get { return Localization.instance.Get("VoiceVolume"); } }

        /// <summary>
        /// Menu entries for resetting saved progress. The matching confirmation dialog texts are
        /// separate keys further down, starting with ResetSeasonTitle.
        /// </summary>
        public static string kResetSeason { get { return Localization.instance.Get("ResetSeason"); } }
        public static string kResetPostSeason { get { return Localization.instance.Get("ResetPostSeason"); } }

        /// <summary>
        /// Title and home/road markers for the calendar screen.
        /// </summary>
        public static string kCalendarTitle { get { return Localization.instance.Get("CalendarTitle"); } }
        public static string kCalendarHome { get { return Localization.instance.Get("CalendarHome"); } }
        public static string kCalendarRoad { get { return Localization.instance.Get("CalendarRoad"); } }
        /// <summary>
        /// Day names are declared Sunday first through Saturday. They are independent properties
        /// rather than an array, so code that turns a day index into a name must pick the property
        /// itself and cannot index into this class.
        /// </summary>
        public static string kCalendarDaySunday { get { return Localization.instance.Get("CalendarDaySunday"); } }
        public static string kCalendarDayMonday { get { return Localization.instance.Get("CalendarDayMonday"); } }
        public static string kCalendarDayTuesday { get { return Localization.instance.Get("CalendarDayTuesday"); } }
        public static string kCalendarDayWednesday { get { return Localization.instance.Get("CalendarDayWednesday"); } }
        public static string kCalendarDayThursday { get { return Localization.instance.Get("CalendarDayThursday"); } }
        public static string kCalendarDayFriday { get { return Localization.instance.Get("CalendarDayFriday"); } }
        public static string kCalendarDaySaturday { get { return Localization.instance.Get("CalendarDaySaturday"); } }
        /// <summary>
        /// Twelve month names for the calendar. The newspaper has its own twelve month keys further
        /// down, so changing one set in the localization data leaves the other as it was, and the
        /// two screens may show different forms of the same month.
        /// </summary>
        public static string kCalendarMonthJanuary { get { return Localization.instance.Get("CalendarMonthJanuary"); } }
        public static string kCalendarMonthFebruary { get { return Localization.instance.Get("CalendarMonthFebruary"); } }
        public static string kCalendarMonthMarch { get { return Localization.instance.Get("CalendarMonthMarch"); } }
        public static string kCalendarMonthApril { get { return Localization.instance.Get("CalendarMonthApril"); } }
        public static string kCalendarMonthMay { get { return Localization.instance.Get("CalendarMonthMay"); } }
        public static string kCalendarMonthJune { get { return Localization.instance.Get("CalendarMonthJune"); } }
        public static string kCalendarMonthJuly { get { return Localization.instance.Get("CalendarMonthJuly"); } }
        public static string kCalendarMonthAugust { get { return Localization.instance.Get("CalendarMonthAugust"); } }
        public static string kCalendarMonthSeptember { get { return Localization.instance.Get("CalendarMonthSeptember"); } }
        public static string kCalendarMonthOctober { get { return Localization.instance.Get("CalendarMonthOctober"); } }
        public static string kCalendarMonthNovember { get { return Localization.instance.Get("CalendarMonthNovember"); } }
        public static string kCalendarMonthDecember { get { return Localization.instance.Get("CalendarMonthDecember"); } }
        /// <summary>
        /// Single-result abbreviations. They are returned alone, so spacing and punctuation around
        /// them come from the caller or from the templates that follow.
        /// </summary>
        public static string kCalendarWinAbbreviation { get { return Localization.instance.Get("CalendarWinAbbreviation"); } }
        public static string kCalendarLoseAbbreviation { get { return Localization.instance.Get("CalendarLoseAbbreviation"); } }
        /// <summary>
        /// Four game-info templates, split by played or unplayed and home or away, plus a score
        /// template. The declaration order differs between the pairs: away comes first for played
        /// games and home first for unplayed ones. Since each is looked up by its own key, this
        /// order has no effect.
        /// </summary>
        public static string kCalendarPlayedAwayGameInfoFormat { get { return Localization.instance.Get("CalendarPlayedAwayGameInfoFormat"); } }
        public static string kCalendarPlayedHomeGameInfoFormat { get { return Localization.instance.Get("CalendarPlayedHomeGameInfoFormat"); } }
        public static string kCalendarScoreFormat { get { return Localization.instance.Get("CalendarScoreFormat"); } }
        public static string kCalendarUnplayedHomeGameInfoFormat { get { return Localization.instance.Get("CalendarUnplayedHomeGameInfoFormat"); } }
        public static string kCalendarUnplayedAwayGameInfoFormat { get { return Localization.instance.Get("CalendarUnplayedAwayGameInfoFormat"); } }
        /// <summary>
        /// Calendar button prompts. They parallel the post-season prompts below but use their own
        /// keys, so each set is translated independently.
        /// </summary>
        public static string kCalendarPromptsPlayNext { get { return Localization.instance.Get("CalendarPromptsPlayNext"); } }
        public static string kCalendarPromptsStandings { get { return Localization.instance.Get("CalendarPromptsStandings"); } }
        public static string kCalendarPromptsUniform { get { return Localization.instance.Get("CalendarPromptsUniform"); } }

        /// <summary>
        /// League and division parts are stored separately, as two league prefixes and three
        /// division names. Nothing here joins them, so a caller wanting a full division title must
        /// combine one of each itself.
        /// </summary>
        public static string kSeasonStandingTitle { get { return Localization.instance.Get("SeasonStandingTitle"); } }
        public static string kSeasonStandingAmerican { get { return Localization.instance.Get("SeasonStandingAmerican"); } }
        public static string kSeasonStandingNational { get { return Localization.instance.Get("SeasonStandingNational"); } }
        public static string kSeasonStandingAmericanDivisionPrefix { get { return Localization.instance.Get("SeasonStandingAmericanDivisionPrefix"); } }
        public static string kSeasonStandingNationalDivisionPrefix { get { return Localization.instance.Get("SeasonStandingNationalDivisionPrefix"); } }
        public static string kSeasonStandingDivisionNameEast { get { return Localization.instance.Get("SeasonStandingDivisionNameEast"); } }
        public static string kSeasonStandingDivisionNameWest { get { return Localization.instance.Get("SeasonStandingDivisionNameWest"); } }
        public static string kSeasonStandingDivisionNameCentral { get { return Localization.instance.Get("SeasonStandingDivisionNameCentral"); } }
        /// <summary>
        /// Three legend prefixes keyed by letter, with three legend descriptions declared further
        /// down. Which letter belongs to which description is not fixed by this class.
        /// </summary>
        public static string kSeasonStandingLegendWPrefix { get { return Localization.instance.Get("SeasonStandingLegendWPrefix"); } }
        public static string kSeasonStandingLegendXPrefix { get { return Localization.instance.Get("SeasonStandingLegendXPrefix"); } }
        public static string kSeasonStandingLegendYPrefix { get { return Localization.instance.Get("SeasonStandingLegendYPrefix"); } }
        /// <summary>
        /// Column header texts for the standings table. Each column has its own key, so reordering
        /// columns on screen needs no change here.
        /// </summary>
        public static string kSeasonStandingWinPrefix { get { return Localization.instance.Get("SeasonStandingWinPrefix"); } }
        public static string kSeasonStandingPct { get { return Localization.instance.Get("SeasonStandingPct"); } }
        public static string kSeasonStandingLosePrefix { get { return Localization.instance.Get("SeasonStandingLosePrefix"); } }
        public static string kSeasonStandingGB { get { return Localization.instance.Get("SeasonStandingGB"); } }
        public static string kSeasonStandingWCGB { get { return Localization.instance.Get("SeasonStandingWCGB"); } }
        public static string kSeasonStandingL10 { get { return Localization.instance.Get("SeasonStandingL10"); } }
        public static string kSeasonStandingLegendWildCard { get { return Localization.instance.Get("SeasonStandingLegendWildCard"); } }
        public static string kSeasonStandingLegendPlayoffClinch { get { return Localization.instance.Get("SeasonStandingLegendPlayoffClinch"); } }
        public static string kSeasonStandingLegendDivisionClinch { get { return Localization.instance.Get("SeasonStandingLegendDivisionClinch"); } }
        public static string kSeasonStandingSTRK { get { return Localization.instance.Get("SeasonStandingSTRK"); } }

        public static string kLeaderboardTitle { get { return Localization.instance.Get("LeaderboardTitle"); } }

        /// <summary>
        /// The controls help screen is made of a title, four section subtitles, the button prefix
        /// keys and the per-action descriptions.
        /// </summary>
        public static string kControlsTitle { get { return Localization.instance.Get("ControlsTitle"); } }
        public static string kControlsSubTitleBattings { get { return Localization.instance.Get("ControlsSubTitleBattings"); } }
        public static string kControlsSubTitleFielding { get { return Localization.instance.Get("ControlsSubTitleFielding"); } }
        public static string kControlsSubTitleRunning { get { return Localization.instance.Get("ControlsSubTitleRunning"); } }
        public static string kControlsSubTitlePitching { get { return Localization.instance.Get("ControlsSubTitlePitching"); } }
        /// <summary>
        /// One prefix key per controller button. The action description keys that follow carry the
        /// button letter in their names, and pairing a prefix with its description is left to the
        /// code that reads both.
        /// </summary>
        public static string kControlXboxAction { get { return Localization.instance.Get("ControlXboxAction"); } }
        public static string kControlXboxAPrefix { get { return Localization.instance.Get("ControlXboxAPrefix"); } }
        public static string kControlXboxBPrefix { get { return Localization.instance.Get("ControlXboxBPrefix"); } }
        public static string kControlXboxXPrefix { get { return Localization.instance.Get("ControlXboxXPrefix"); } }
        public static string kControlXboxYPrefix { get { return Localization.instance.Get("ControlXboxYPrefix"); } }
        public static string kControlXboxRBPrefix { get { return Localization.instance.Get("ControlXboxRBPrefix"); } }
        public static string kControlXboxLBPrefix { get { return Localization.instance.Get("ControlXboxLBPrefix"); } }
        public static string kControlDirectionalControl { get { return Localization.instance.Get("ControlDirectionalControl"); } }
        public static string kControlPause { get { return Localization.instance.Get("ControlPause"); } }
        /// <summary>
        /// Action descriptions grouped by section and button. The last one is shared by batting and
        /// pitching under a single key, so changing its text changes both sections.
        /// </summary>
        public static string kControlFieldingA { get { return Localization.instance.Get("ControlFieldingA"); } }
        public static string kControlRunningA { get { return Localization.instance.Get("ControlRunningA"); } }
        public static string kControlRunningX { get { return Localization.instance.Get("ControlRunningX"); } }
        public static string kControlPitchingA { get { return Localization.instance.Get("ControlPitchingA"); } }
        public static string kControlPitchingX { get { return Localization.instance.Get("ControlPitchingX"); } }
        public static string kControlPitchingRB { get { return Localization.instance.Get("ControlPitchingRB"); } }
        public static string kControlBattingA { get { return Localization.instance.Get("ControlBattingA"); } }
        public static string kControlBattingX { get { return Localization.instance.Get("ControlBattingX"); } }
        public static string kControlBattingB { get { return Localization.instance.Get("ControlBattingB"); } }
        public static string kControlBattingRB { get { return Localization.instance.Get("ControlBattingRB"); } }
        public static string kControlBattingOrPitchingY { get { return Localization.instance.Get("ControlBattingOrPitchingY"); } }

        public static string kCreditsTitle { get { return Localization.instance.Get("CreditsTitle"); } }

        /// <summary>
        /// Newspaper result screen text: a title, a continue prompt and a date template, followed
        /// by headline templates.
        /// </summary>
        public static string kNewsPaperTitle { get { return Localization.instance.Get("NewsPaperTitle"); } }
        public static string kNewsPaperContinue { get { return Localization.instance.Get("NewsPaperContinue"); } }
        public static string kNewsPaperDateFormat { get { return Localization.instance.Get("NewsPaperDateFormat"); } }
        /// <summary>
        /// Headline templates are split four ways, by whether the player side or the AI side won or
        /// lost. Each comes back unfilled, so picking the right one and inserting names or scores
        /// happens in the caller.
        /// </summary>
        public static string kNewsPaperPlayerWinnerFormat { get { return Localization.instance.Get("NewsPaperPlayerWinnerFormat"); } }
        public static string kNewsPaperPlayerLoserFormat { get { return Localization.instance.Get("NewsPaperPlayerLoserFormat"); } }
        public static string kNewsPaperAIWinnerFormat { get { return Localization.instance.Get("NewsPaperAIWinnerFormat"); } }
        public static string kNewsPaperAILoserFormat { get { return Localization.instance.Get("NewsPaperAILoserFormat"); } }
        public static string kNewsPaperPlayerWorldSeriesWin { get { return Localization.instance.Get("NewsPaperPlayerWorldSeriesWin"); } }
        public static string kNewsPaperPlayerSeriesWinFormat { get { return Localization.instance.Get("NewsPaperPlayerSeriesWinFormat"); } }
        public static string kNewsPaperPlayerSeriesEliminationFormat { get { return Localization.instance.Get("NewsPaperPlayerSeriesEliminationFormat"); } }
        /// <summary>
        /// Templates for leading, tied and trailing series states. The caller decides which state
        /// applies and reads the matching property.
        /// </summary>
        public static string kNewsPaperSeriesLeadFormat { get { return Localization.instance.Get("NewsPaperSeriesLeadFormat"); } }
        public static string kNewsPaperSeriesTiedFormat { get { return Localization.instance.Get("NewsPaperSeriesTiedFormat"); } }
        public static string kNewsPaperSeriesTrailFormat { get { return Localization.instance.Get("NewsPaperSeriesTrailFormat"); } }
        /// <summary>
        /// The key differs from the property name only in letter case (SubTitle versus Subtitle),
        /// and the next property uses SubTitle in both. Match the key's exact spelling when adding
        /// the entry to the localization data.
        /// </summary>
        public static string kNewsPaperAllStarGameSubtitle { get { return Localization.instance.Get("NewsPaperAllStarGameSubTitle"); } }
        public static string kNewsPaperAllStarGameLossSubTitle { get { return Localization.instance.Get("NewsPaperAllStarGameLossSubTitle"); } }
        public static string kNewsPaperGameTimeFormat { get { return Localization.instance.Get("NewsPaperGameTimeFormat"); } }
        /// <summary>
        /// Newspaper month names, a separate set of twelve keys from the calendar months. Both sets
        /// must be translated.
        /// </summary>
        public static string kNewsPaperMonthJanuary { get { return Localization.instance.Get("NewsPaperMonthJanuary"); } }
        public static string kNewsPaperMonthFebruary { get { return Localization.instance.Get("NewsPaperMonthFebruary"); } }
        public static string kNewsPaperMonthMarch { get { return Localization.instance.Get("NewsPaperMonthMarch"); } }
        public static string kNewsPaperMonthApril { get { return Localization.instance.Get("NewsPaperMonthApril"); } }
        public static string kNewsPaperMonthMay { get { return Localization.instance.Get("NewsPaperMonthMay"); } }
        public static string kNewsPaperMonthJune { get { return Localization.instance.Get("NewsPaperMonthJune"); } }
        public static string kNewsPaperMonthJuly { get { return Localization.instance.Get("NewsPaperMonthJuly"); } }
        public static string kNewsPaperMonthAugust { get { return Localization.instance.Get("NewsPaperMonthAugust"); } }
        public static string kNewsPaperMonthSeptember { get { return Localization.instance.Get("NewsPaperMonthSeptember"); } }
        public static string kNewsPaperMonthOctober { get { return Localization.instance.Get("NewsPaperMonthOctober"); } }
        public static string kNewsPaperMonthNovember { get { return Localization.instance.Get("NewsPaperMonthNovember"); } }
        public static string kNewsPaperMonthDecember { get { return Localization.instance.Get("NewsPaperMonthDecember"); } }
        /// <summary>
        /// Series names for headlines. Each is its own key, so no series name is derived from
        /// another.
        /// </summary>
        public static string kNewsPaperALCS { get { return Localization.instance.Get("NewsPaperALCS"); } }
        public static string kNewsPaperALDS { get { return Localization.instance.Get("NewsPaperALDS"); } }
        public static string kNewsPaperNLCS { get { return Localization.instance.Get("NewsPaperNLCS"); } }
        public static string kNewsPaperNLDS { get { return Localization.instance.Get("NewsPaperNLDS"); } }
        public static string kNewsPaperWorldSeries { get { return Localization.instance.Get("NewsPaperWorldSeries"); } }
        /// <summary>
        /// Box score column headers, each a separate lookup. Names such as kNewsPaper2B and
        /// kNewsPaper3B contain a digit after the prefix, which is legal because the identifier
        /// starts with a letter.
        /// </summary>
        public static string kNewsPaperAB { get { return Localization.instance.Get("NewsPaperAB"); } }
        public static string kNewsPaperH { get { return Localization.instance.Get("NewsPaperH"); } }
        public static string kNewsPaper2B { get { return Localization.instance.Get("NewsPaper2B"); } }
        public static string kNewsPaper3B { get { return Localization.instance.Get("NewsPaper3B"); } }
        public static string kNewsPaperBB { get { return Localization.instance.Get("NewsPaperBB"); } }
        public static string kNewsPaperR { get { return Localization.instance.Get("NewsPaperR"); } }
        public static string kNewsPaperE { get { return Localization.instance.Get("NewsPaperE"); } }
        public static string kNewsPaperSb { get { return Localization.instance.Get("NewsPaperSb"); } }
        public static string kNewsPaperHr { get { return Localization.instance.Get("NewsPaperHr"); } }
        public static string kNewsPaperSo { get { return Localization.instance.Get("NewsPaperSo"); } }
        /// <summary>
        /// PromptGoToNextGame, declared further down, is a separate entry under a different key, so
        /// the two prompts can hold different text.
        /// </summary>
        public static string kPromptNextGame { get { return Localization.instance.Get("PromptNextGame"); } }

        /// <summary>
        /// Post-season screen title, button prompts and a game-number template that comes back
        /// unfilled.
        /// </summary>
        public static string kPostSeasonTitle { get { return Localization.instance.Get("PostSeasonTitle"); } }
        public static string kPostSeasonPromptsPlayNext { get { return Localization.instance.Get("PostSeasonPromptsPlayNext"); } }
        public static string kPostSeasonPromptsPlayFirst { get { return Localization.instance.Get("PostSeasonPromptsPlayFirst"); } }
        public static string kPostSeasonPromptsRandomize { get { return Localization.instance.Get("PostSeasonPromptsRandomize"); } }
        public static string kPostSeasonPromptsUniform { get { return Localization.instance.Get("PostSeasonPromptsUniform"); } }
        public static string kPostSeasonGameNumberFormat { get { return Localization.instance.Get("PostSeasonGameNumberFormat"); } }
        /// <summary>
        /// Two distinct end prompts under separate keys. The caller chooses which one to read.
        /// </summary>
        public static string kPostSeasonPromptsEndStandalone { get { return Localization.instance.Get("PostSeasonPromptsEndStandalone"); } }
        public static string kPostSeasonPromptsEndFull { get { return Localization.instance.Get("PostSeasonPromptsEndFull"); } }

        /// <summary>
        /// Substitution screen headers and player-state tags.
        /// </summary>
        public static string kPitcherSubstitution { get { return Localization.instance.Get("PitcherSubstitution"); } }
        public static string kBatterSubstitution { get { return Localization.instance.Get("BatterSubstitution"); } }
        public static string kTodaysPitchers { get { return Localization.instance.Get("TodaysPitchers"); } }
        public static string kPitcherSelection { get { return Localization.instance.Get("PitcherSelection"); } }
        public static string kPlayerCurrent { get { return Localization.instance.Get("PlayerCurrent"); } }
        public static string kPlayerUsed { get { return Localization.instance.Get("PlayerUsed"); } }

        /// <summary>
        /// Popup answer buttons. Every dialog that reads these same properties gets the same entry,
        /// so changing one entry in the data changes all of them.
        /// </summary>
        public static string kPopupAnswerYes { get { return Localization.instance.Get("PopupAnswerYes"); } }
        public static string kPopupAnswerNo { get { return Localization.instance.Get("PopupAnswerNo"); } }
        public static string kPopupAnswerOk { get { return Localization.instance.Get("PopupAnswerOk"); } }
        public static string kPopupAnswerContinueWithoutSaving { get { return Localization.instance.Get("PopupAnswerContinueWithoutSaving"); } }
        public static string kPopupAnswerSignIn { get { return Localization.instance.Get("PopupAnswerSignIn"); } }

        /// <summary>
        /// Title/description pairs for the reset confirmations. The post-season description key is
        /// ResetPostDescription, which does not follow its title key's naming, so check the exact
        /// key when editing the data.
        /// </summary>
        public static string kResetSeasonTitle { get { return Localization.instance.Get("ResetSeasonTitle"); } }
        public static string kResetSeasonDescription { get { return Localization.instance.Get("ResetSeasonDescription"); } }
        public static string kResetPostSeasonTitle { get { return Localization.instance.Get("ResetPostSeasonTitle"); } }
        public static string kResetPostDescription { get { return Localization.instance.Get("ResetPostDescription"); } }

        /// <summary>
        /// Final-state, quit, not-qualified and elimination dialogs, again as title/description
        /// pairs read separately.
        /// </summary>
        public static string kFullSeasonFinalStateTitle { get { return Localization.instance.Get("FullSeasonFinalStateTitle"); } }
        public static string kFullSeasonFinalStateDescription { get { return Localization.instance.Get("FullSeasonFinalStateDescription"); } }
        public static string kPostSeasonFinalStateTitle { get { return Localization.instance.Get("PostSeasonFinalStateTitle"); } }
        public static string kPostSeasonFinalStateDescription { get { return Localization.instance.Get("PostSeasonFinalStateDescription"); } }
        public static string kQuitGameTitle { get { return Localization.instance.Get("QuitGameTitle"); } }
        public static string kQuitGameDescription { get { return Localization.instance.Get("QuitGameDescription"); } }
        public static string kNotQualifiedTitle { get { return Localization.instance.Get("NotQualifiedTitle"); } }
        public static string kNotQualifiedDescription { get { return Localization.instance.Get("NotQualifiedDescription"); } }
        public static string kLostInPostSeasonTitle { get { return Localization.instance.Get("LostInPostSeasonTitle"); } }
        public static string kLostInPostSeasonDescription { get { return Localization.instance.Get("LostInPostSeasonDescription"); } }

        /// <summary>
        /// Leaderboard filter names are numbered 1 to 3 rather than named. The number in the key is
        /// the only thing that ties each label to a filter.
        /// </summary>
        public static string kLeaderboardFilterType1 { get { return Localization.instance.Get("LeaderboardFilterType1"); } }
        public static string kLeaderboardFilterType2 { get { return Localization.instance.Get("LeaderboardFilterType2"); } }
        public static string kLeaderboardFilterType3 { get { return Localization.instance.Get("LeaderboardFilterType3"); } }
        public static string kLeaderboardPromptSort { get { return Localization.instance.Get("LeaderboardPromptSort"); } }
        public static string kLeaderboardPromptNavigation { get { return Localization.instance.Get("LeaderboardPromptNavigation"); } }
        public static string kLeaderboardViewProfile { get { return Localization.instance.Get("LeaderboardViewProfile"); } }
        public static string kLeaderboardViewGamerCard { get { return Localization.instance.Get("LeaderboardViewGamerCard"); } }
        /// <summary>
        /// Column headers. The gamertag and online ID keys are two alternatives for the player name
        /// column, and the caller decides which one is shown.
        /// </summary>
        public static string kLeaderboardRank { get { return Localization.instance.Get("LeaderboardRank"); } }
        public static string kLeaderboardGamertag { get { return Localization.instance.Get("LeaderboardGamertag"); } }
        public static string kOnlineID { get { return Localization.instance.Get("OnlineID"); } }
        public static string kLeaderboardYouTag { get { return Localization.instance.Get("LeaderboardYouTag"); } }
        /// <summary>
        /// Stat headers come in short/Full pairs under matching keys, such as LeaderboardStatW and
        /// LeaderboardStatWFull. A new stat needs both keys added to the data.
        /// </summary>
        public static string kLeaderboardStatW { get { return Localization.instance.Get("LeaderboardStatW"); } }
        public static string kLeaderboardStatWFull { get { return Localization.instance.Get("LeaderboardStatWFull"); } }
        public static string kLeaderboardStatPct { get { return Localization.instance.Get("LeaderboardStatPct"); } }
        public static string kLeaderboardStatPctFull { get { return Localization.instance.Get("LeaderboardStatPctFull"); } }
        public static string kLeaderboardStatHr { get { return Localization.instance.Get("LeaderboardStatHr"); } }
        public static string kLeaderboardStatHrFull { get { return Localization.instance.Get("LeaderboardStatHrFull"); } }
        public static string kLeaderboardStatR { get { return Localization.instance.Get("LeaderboardStatR"); } }
        public static string kLeaderboardStatRFull { get { return Localization.instance.Get("LeaderboardStatRFull"); } }
        public static string kLeaderboardStatSb { get { return Localization.instance.Get("LeaderboardStatSb"); } }
        public static string kLeaderboardStatSbFull { get { return Localization.instance.Get("LeaderboardStatSbFull"); } }
        public static string kLeaderboardStatAvg { get { return Localization.instance.Get("LeaderboardStatAvg"); } }
        public static string kLeaderboardStatAvgFull { get { return Localization.instance.Get("LeaderboardStatAvgFull"); } }
        public static string kLeaderboardStatEra { get { return Localization.instance.Get("LeaderboardStatEra"); } }
        public static string kLeaderboardStatEraFull { get { return Localization.instance.Get("LeaderboardStatEraFull"); } }
        public static string kLeaderboardStatSo { get { return Localization.instance.Get("LeaderboardStatSo"); } }
        public static string kLeaderboardStatSoFull { get { return Localization.instance.Get("LeaderboardStatSoFull"); } }
        
        /// <summary>
        /// Pause menu entries. The resume label is declared separately further down, under its own
        /// key.
        /// </summary>
        public static string kPauseMenuSubstitutionLabel { get { return Localization.instance.Get("PauseMenuSubstitutionLabel"); } }
        public static string kPauseMenuOptionsLabel { get { return Localization.instance.Get("PauseMenuOptionsLabel"); } }
        public static string kPauseMenuQuitGameLabel { get { return Localization.instance.Get("PauseMenuQuitGameLabel"); } }

        public static string kMobileInputClassicLabel { get { return Localization.instance.Get("MobileInputClassicLabel"); } }
        public static string kMobileInputTouchLabel { get { return Localization.instance.Get("MobileInputTouchLabel"); } }

        /// <summary>
        /// Inning abbreviations: three for specific innings and one default. Nothing here maps an
        /// inning number to one of these four keys, so that choice is made by the caller.
        /// </summary>
        public static string kFirstInningAbbrv { get { return Localization.instance.Get("FirstInningAbbrv"); } }
        public static string kSecondInningAbbrv { get { return Localization.instance.Get("SecondInningAbbrv"); } }
        public static string kThirdInningAbbrv { get { return Localization.instance.Get("ThirdInningAbbrv"); } }
        public static string kDefaultInningAbbrv { get { return Localization.instance.Get("DefaultInningAbbrv"); } }

        /// <summary>
        /// Season length popup title and choice text.
        /// </summary>
        public static string kPopupSeasonLengthTitle { get { return Localization.instance.Get("PopupSeasonLengthTitle"); } }
        public static string kPopupSeasonLengthChoice { get { return Localization.instance.Get("PopupSeasonLengthChoice"); } }

        public static string kPauseMenuResumeLabel { get { return Localization.instance.Get("PauseMenuResumeLabel"); } }

        public static string kNeedFullGame { get { return Localization.instance.Get("NeedFullGame"); } }

        public static string kPauseLabel { get { return Localization.instance.Get("PauseLabel"); } }
        public static string kAboutRBI { get { return Localization.instance.Get("AboutRBI"); } }

        /// <summary>
        /// The property says Leaderboards, but the key is FetchingLeaderBoards with a capital B.
        /// Use the key's spelling in the localization data.
        /// </summary>
        public static string kFetchingLeaderboards { get { return Localization.instance.Get("FetchingLeaderBoards"); } }
        public static string kRBIChallenge { get { return Localization.instance.Get("RBIChallenge"); } }
    
        /// <summary>
        /// Texts for sign-in requirements and connection loss. Titles and bodies are separate keys,
        /// so a dialog reads one of each.
        /// </summary>
        public static string kOnlineSignedInRequired { get { return Localization.instance.Get("OnlineSignedInRequired"); } }
        public static string kOnlineSignedInRequiredForStatsRecording { get { return Localization.instance.Get("OnlineSignedInRequiredForStatsRecording"); } }

        public static string kSignedOut_NoLeaderboards { get { return Localization.instance.Get("SignedOut_NoLeaderboards"); } }
        public static string kDisconnected_XboxLive_NoLeaderboards { get { return Localization.instance.Get("Disconnected_XboxLive_NoLeaderboards"); } }
        public static string kSignedOut_Title { get { return Localization.instance.Get("SignedOut_Title"); } }
        public static string kDisconnected_Title { get { return Localization.instance.Get("Disconnected_Title"); } }
        public static string kErrorTitle { get { return Localization.instance.Get("ErrorTitle"); } }
        public static string kRBIChallengeCompleted { get { return Localization.instance.Get("RBIChallengeCompleted"); } }
        public static string kUnlocked { get { return Localization.instance.Get("Unlocked"); } }

        public static string kRBIDaily { get { return Localization.instance.Get("RBIDaily"); } }
        public static string kNewsPaperFinal { get { return Localization.instance.Get("NewsPaperFinal"); } }
        public static string kStatsPoweredBy { get { return Localization.instance.Get("StatsPoweredBy"); } }
        public static string kPromptGoToNextGame { get { return Localization.instance.Get("PromptGoToNextGame"); } }
        public static string kHowToUnlock { get { return Localization.instance.Get("HowToUnlock"); } }

        /// <summary>
        /// From here on many keys use underscores, such as SaveData_Title, while the property names
        /// drop them. The property name is never used for the lookup, so only the quoted key has to
        /// match the data.
        /// </summary>
        public static string kSaveDataTitle { get { return Localization.instance.Get("SaveData_Title"); } }
        public static string kSaveDataSettingsSubTitle { get { return Localization.instance.Get("SaveData_Settings_SubTitle"); } }
        public static string kSaveDataProgressSubTitle { get { return Localization.instance.Get("SaveData_Progress_SubTitle"); } }

        public static string kNotEnoughSpaceCantSave{ get { return Localization.instance.Get("NotEnoughSpace_CantSave"); } }
        public static string kWarningNotSaveDataOwner{ get { return Localization.instance.Get("Warning_NotSaveDataOwner"); } }
        public static string kScoreboardErrorHasOccurred{ get { return Localization.instance.Get("ScoreboardErrorHasOccurred"); } }
        public static string kWarningServiceUnavailable{ get { return Localization.instance.Get("Warning_ServiceUnavailable"); } }

        public static string kAutosaveTitle { get { return Localization.instance.Get("Autosave_Title"); } }
        public static string kAutosaveIntroMessage { get { return Localization.instance.Get("Autosave_IntroMessage"); } }

        /// <summary>
        /// Property names and keys diverge further here: kWarningStorageDevice reads
        /// StorageDevice_Warning_Title, and kStorageDeviceNotSelected reads
        /// StorageDevice_NoneSelected.
        /// </summary>
        public static string kWarningStorageDevice{ get { return Localization.instance.Get("StorageDevice_Warning_Title"); } }
        public static string kStorageDeviceNotSelected{ get { return Localization.instance.Get("StorageDevice_NoneSelected"); } }

        /// <summary>
        /// kNotSignedIn reads the title entry NotSignedIn_Title. The other NotSignedIn_ keys below
        /// hold the achievements and save messages.
        /// </summary>
        public static string kNotSignedIn{ get { return Localization.instance.Get("NotSignedIn_Title"); } }

        /// <summary>
        /// Online service warning title plus its no-leaderboards and no-record messages, each a
        /// separate entry.
        /// </summary>
        public static string kXboxLiveWarningTitle{ get { return Localization.instance.Get("XboxLive_Warning_Title"); } }
        public static string kXboxLiveNoLeaderboards{ get { return Localization.instance.Get("XboxLive_NoLeaderboards"); } }
        public static string kXboxLive_NoRecordOnLeaderboards { get { return Localization.instance.Get("XboxLive_NoRecordOnLeaderboards"); } }

        public static string kNotSignedInAchievements{ get { return Localization.instance.Get("NotSignedIn_Achievements"); } }

        /// <summary>
        /// The data corruption dialog reads a title, a general message and a separate exit request
        /// as three lookups.
        /// </summary>
        public static string kDataCorrupted_Title { get { return Localization.instance.Get("DataCorrupted_Title"); } }
        public static string kDataCorrupted_PleaseExit { get { return Localization.instance.Get("DataCorrupted_PleaseExit"); } }
        public static string kDataCorrupted_Message { get { return Localization.instance.Get("DataCorrupted_Message"); } }

        /// <summary>
        /// Header and subheader for a tied newspaper result, kept apart from the winner/loser
        /// templates above.
        /// </summary>
        public static string kNewspaperTieHeader{ get { return Localization.instance.Get("NewspaperTieHeader"); } }
        public static string kNewspaperTieSubHeader{ get { return Localization.instance.Get("NewspaperTieSubHeader"); } }

        public static string kNotSignedInMustSignInToSave{ get { return Localization.instance.Get("NotSignedIn_MustSignInToSave"); } }

        /// <summary>
        /// Singular kInning and plural kInnings are different keys. Neither is derived from the
        /// other, so read the one the text needs.
        /// </summary>
        public static string kInning { get { return Localization.instance.Get("Inning"); } }

        /// <summary>
        /// Upsell screen buttons.
        /// </summary>
        public static string kUpsellQuit { get { return Localization.instance.Get("UpsellQuit"); } }
        public static string kUpsellBuy { get { return Localization.instance.Get("UpsellBuy"); } }
        public static string kUpsellBackToGame { get { return Localization.instance.Get("UpsellBackToGame"); } }
        /// <summary>
        /// Five body text entries numbered 1 to 5. There is no collection or loop here, so code
        /// showing all of them reads each property in turn, and adding a sixth needs a new property
        /// and a new key.
        /// </summary>
        public static string kUpsellText1 { get { return Localization.instance.Get("UpsellText1"); } }
        public static string kUpsellText2 { get { return Localization.instance.Get("UpsellText2"); } }
        public static string kUpsellText3 { get { return Localization.instance.Get("UpsellText3"); } }
        public static string kUpsellText4 { get { return Localization.instance.Get("UpsellText4"); } }
        public static string kUpsellText5 { get { return Localization.instance.Get("UpsellText5"); } }

        // this one doesn't match the others seemlessly
        public static string P2Join { get { return Localization.instance.Get("P2Join"); } }

        /// <summary>
        /// kNoStorageDevice reads the StorageDevice_ContinueWithoutSaving key, not a key named
        /// after the property, so edit that entry to change this text.
        /// </summary>
        public static string kNoStorageDevice { get { return Localization.instance.Get("StorageDevice_ContinueWithoutSaving"); } }

        /// <summary>
        /// Title and body shown when online play is turned off by parental controls.
        /// </summary>
        public static string kOnlineDisabledTitle { get { return Localization.instance.Get("OnlineDisabled_Title"); } }
        public static string kOnlineDisabledParentalControls { get { return Localization.instance.Get("OnlineDisabled_ParentalControls"); } }

        /// <summary>
        /// Trial leaderboard texts and the prompt to buy the full game, each under its own key.
        /// </summary>
        public static string kTrialLeaderboardTitle { get { return Localization.instance.Get("TrialLeaderboard_Title"); } }
        public static string kTrialLeaderboard { get { return Localization.instance.Get("TrialLeaderboard"); } }
        public static string kXboxLiveBuyFullGame { get { return Localization.instance.Get("XboxLive_BuyFullGame"); } }

        /// <summary>
        /// Title for the uniform-unlocked notice. Like every property here, it is a fresh lookup on
        /// each read.
        /// </summary>
        public static string kUniformUnlocked_Title { get { return Localization.instance.Get("UniformUnlocked_Title"); } }
    }
}
