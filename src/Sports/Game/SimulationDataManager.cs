/*
 * Gives the game roster, team, uniform and schedule data held in StreamedObject assets set in the
 * inspector. Each private property casts a StreamedObject's Object to its data type with as, so a
 * field holding another type yields null. Roster queries choose between an original list and an
 * updated one by eRosterType. Init links each player list to its own stats list, original with
 * original and updated with updated.
 */
namespace Game
{
  using UnityEngine;
  using GameFramework.debug;

  public class SimulationDataManager : ManagerSingleton<SimulationDataManager>
  {
    #region CONSTANTS
    /// <summary>
    /// Prefix for every public path below; for example kSeasonSchedulePath becomes
    /// "SimulationData/SeasonSchedule".
    /// </summary>
    private const string _kAssetFilesPath = "SimulationData/";
    
    public const string kCYVERATeamsInfoPath = _kAssetFilesPath + "CYVERATeamsInfo";
    public const string kCYVERAUniformTextsInfoPath = _kAssetFilesPath + "CYVERAUniformTextsInfo";
    public const string kCYVERAUniformLabelsInfoPath = _kAssetFilesPath + "CYVERAUniformLabelsInfo";
    
    public const string kSeasonSchedulePath = _kAssetFilesPath + "SeasonSchedule";

    public const string kRBIPlayerListPath = _kAssetFilesPath + "RBIPlayerList";
    public const string kRBIPlayerListUpdatedPath = _kAssetFilesPath + "RBIPlayerListUpdated";
    public const string kRBIPlayerStatsListPath = _kAssetFilesPath + "RBIPlayerStatsList";
    public const string kRBIPlayerStatsListUpdatedPath = _kAssetFilesPath + "RBIPlayerStatsListUpdated";
    public const string kRBITeamListPath = _kAssetFilesPath + "RBITeamList";
    public const string kRBITeamListUpdatedPath = _kAssetFilesPath + "RBITeamListUpdated";         
    #endregion // CONSTANTS

    #region INSPECTOR
    /// <summary>
    /// Each field pairs with a property below that casts its Object; _playerList and
    /// _playerListUpdated both hold RBIPlayerList data.
    /// </summary>
    [SerializeField] StreamedObject _playerList;
    [SerializeField] StreamedObject _cyveraTeamsInfo;
    [SerializeField] StreamedObject _cyveraUniformTextsInfo;
    [SerializeField] StreamedObject _cyveraUniformLabelsInfo;
    [SerializeField] StreamedObject _RBITeamList;
    [SerializeField] StreamedObject _cyveraSchedule;
    [SerializeField] StreamedObject _playerListUpdated;
    [SerializeField] StreamedObject _RBITeamListUpdated;
    [SerializeField] StreamedObject _RBIPlayerStatsList;
    [SerializeField] StreamedObject _RBIPlayerStatsListUpdated;
    #endregion // INSPECTOR

    #region PROPERTIES
    private RBIPlayerList PlayerList { get { return _playerList.Object as RBIPlayerList; } }
    private CYVERATeamsInfo CyveraTeamsInfo { get { return _cyveraTeamsInfo.Object as CYVERATeamsInfo; } }
    private CYVERAUniformTextsInfo CyveraUniformTextsInfo { get { return _cyveraUniformTextsInfo.Object as CYVERAUniformTextsInfo; } }
    private CYVERAUniformLabelsInfo CyveraUniformLabelsInfo { get { return _cyveraUniformLabelsInfo.Object as CYVERAUniformLabelsInfo; } }
    private RBITeamList RBITeamList { get { return _RBITeamList.Object as RBITeamList; } }
    private CYVERASchedule CyveraSchedule { get { return _cyveraSchedule.Object as CYVERASchedule; } }
    private RBIPlayerList PlayerListUpdated { get { return _playerListUpdated.Object as RBIPlayerList; } }
    private RBITeamList RBITeamListUpdated { get { return _RBITeamListUpdated.Object as RBITeamList; } }
    private RBIPlayerStatsList RBIPlayerStatsList { get { return _RBIPlayerStatsList.Object as RBIPlayerStatsList; } }
    private RBIPlayerStatsList RBIPlayerStatsListUpdated { get { return _RBIPlayerStatsListUpdated.Object as RBIPlayerStatsList; } }
    #endregion // PROPERTIES

    #region PUBLIC METHODS
    /// <summary>
    /// Original and any unlisted roster type give the original list; only Current gives the updated
    /// one.
    /// </summary>
    public RBIPlayerList GetPlayerList(eRosterType rosterType)
    {
      switch(rosterType)
      {
        case eRosterType.Original:
          return PlayerList;
        case eRosterType.Current:
          return PlayerListUpdated;
        default:
          return PlayerList;
      }
    }

    /// <summary>
    /// The team list is picked the same way as in GetPlayerList, then searched with GetTeam.
    /// </summary>
    public RBITeam GetRBITeam(eTeam team, eRosterType rosterType)
    {
      switch(rosterType)
      {
        case eRosterType.Original:
          return RBITeamList.GetTeam(team);
        case eRosterType.Current:
          return RBITeamListUpdated.GetTeam(team);
        default:
          return RBITeamList.GetTeam(team);
      }
    }

    public CYVERATeamInfo GetCYVERATeamInfo(eTeam team)
    {
      return CyveraTeamsInfo.GetCYVERATeamInfo(team);
    }
    
    /// <summary>
    /// The lookup is handed to the uniform texts info, keyed by eUniform.
    /// </summary>
    public CYVERAUniformTextInfo GetCYVERAUniformTextInfo(eUniform uniform)
    {
      return CyveraUniformTextsInfo.Get(uniform);
    }

    public CYVERAUniformLabelInfo GetCYVERAUniformLabelInfo(string key)
    {
      return CyveraUniformLabelsInfo.Get(key);
    }
    #endregion // PUBLIC METHODS

    #region PROPERTIES
    /// <summary>
    /// Public read-only access to the schedule, which has no original or updated split.
    /// </summary>
    public CYVERASchedule CYVERASchedule { get { return CyveraSchedule; } }
    #endregion // PROPERTIES

    #region MANAGERSINGLETON IMPLEMENTATION
    /// <summary>
    /// Each stats list is initialised before the player list that takes it, and original and
    /// updated data are kept in separate pairs.
    /// </summary>
    protected override void Init()
    {
      RBIPlayerStatsList.Init();
      PlayerList.Init(RBIPlayerStatsList);
      RBIPlayerStatsListUpdated.Init();
      PlayerListUpdated.Init(RBIPlayerStatsListUpdated);
    }
    #endregion // MANAGERSINGLETON IMPLEMENTATION
  }
}
