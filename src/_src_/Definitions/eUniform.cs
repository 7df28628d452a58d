/*
 * Lists four uniforms per team in blocks following eTeam's order, each block in eUniformType's
 * order of home, away, alternate and retro, with None at -1. As a result each value equals team
 * times four plus uniform type; for example, BOS_alternate is 3 × 4 + 2 = 14, matching
 * eTeam.Boston (3) and eUniformType.Alternate (2). Inserting or removing any member shifts every
 * later value and breaks this arithmetic. There is no Count member.
 */
namespace Game
{
    public enum eUniform
    {
        None = -1,

        /// <summary>
        /// Because None takes -1, the first block starts at zero: ARI_home is 0 and ARI_retro is 3.
        /// </summary>
        ARI_home,
        ARI_away,
        ARI_alternate,
        ARI_retro,

        ATL_home,
        ATL_away,
        ATL_alternate,
        ATL_retro,

        BAL_home,
        BAL_away,
        BAL_alternate,
        BAL_retro,

        BOS_home,
        BOS_away,
        BOS_alternate,
        BOS_retro,

        CHC_home,
        CHC_away,
        CHC_alternate,
        CHC_retro,

        CIN_home,
        CIN_away,
        CIN_alternate,
        CIN_retro,

        CLE_home,
        CLE_away,
        CLE_alternate,
        CLE_retro,

        COL_home,
        COL_away,
        COL_alternate,
        COL_retro,

        CWS_home,
        CWS_away,
        CWS_alternate,
        CWS_retro,

        DET_home,
        DET_away,
        DET_alternate,
        DET_retro,

        HOU_home,
        HOU_away,
        HOU_alternate,
        HOU_retro,

        KC_home,
        KC_away,
        KC_alternate,
        KC_retro,

        LAA_home,
        LAA_away,
        LAA_alternate,
        LAA_retro,

        LAD_home,
        LAD_away,
        LAD_alternate,
        LAD_retro,

        MIA_home,
        MIA_away,
        MIA_alternate,
        MIA_retro,

        MIL_home,
        MIL_away,
        MIL_alternate,
        MIL_retro,

        MIN_home,
        MIN_away,
        MIN_alternate,
        MIN_retro,

        NYM_home,
        NYM_away,
        NYM_alternate,
        NYM_retro,

        NYY_home,
        NYY_away,
        NYY_alternate,
        NYY_retro,

        OAK_home,
        OAK_away,
        OAK_alternate,
        OAK_retro,

        PHI_home,
        PHI_away,
        PHI_alternate,
        PHI_retro,

        PIT_home,
        PIT_away,
        PIT_alternate,
        PIT_retro,

        SD_home,
        SD_away,
        SD_alternate,
        SD_retro,

        SEA_home,
        SEA_away,
        SEA_alternate,
        SEA_retro,

        SF_home,
        SF_away,
        SF_alternate,
        SF_retro,

        STL_home,
        STL_away,
        STL_alternate,
        STL_retro,

        TB_home,
        TB_away,
        TB_alternate,
        TB_retro,

        TEX_home,
        TEX_away,
        TEX_alternate,
        TEX_retro,

        TOR_home,
        TOR_away,
        TOR_alternate,
        TOR_retro,

        /// <summary>
        /// Last regular team block: WSH_home is 29 × 4 = 116.
        /// </summary>
        WSH_home,
        WSH_away,
        WSH_alternate,
        WSH_retro,

        /// <summary>
        /// The all-star blocks follow the thirty team blocks, with AL_home at 120 and NL_retro at
        /// 127, in step with eTeam.AL_AllStar (30) and NL_AllStar (31).
        /// </summary>
        AL_home,
        AL_away,
        AL_alternate,
        AL_retro,

        NL_home,
        NL_away,
        NL_alternate,
        NL_retro,
    }
}
