/*
 * Describes a team for serialization. It can be filled through the constructor or by Unity's
 * serializer, and exposes identity, league, division, stadium, uniforms, colors and a skill rating
 * through read-only properties. UsesDH derives the designated-hitter rule from the league and
 * division. LoadFullBody fetches a uniform's full-body texture from the shared team assets,
 * falling back to one fixed uniform when the requested one is missing. A second serializable class
 * describes how a uniform label is styled: color, font, offset, two outlines and a shadow. Its
 * HSpacing property totals the horizontal room those effects take.
 */
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class CYVERATeamInfo
    {
        const string _playerTexturesPath = "FullBodyTextures";

        /// <summary>
        /// SerializeField lets Unity save and edit these private fields while the public properties
        /// stay read-only.
        /// </summary>
        [SerializeField] private eTeam _id;
        [SerializeField] private string _name;
        [SerializeField] private string _newsPaperName;
        [SerializeField] private string _city;
        [SerializeField] private string _abbreviation;
        [SerializeField] private eLeague _league;
        [SerializeField] private eDivision _division;
        [SerializeField] private eStadium _stadium;
        [SerializeField] private eUniform _homeUniform;
        [SerializeField] private eUniform _awayUniform;
        /// <summary>
        /// The array is stored by reference, so the array passed in and the one returned by
        /// AlternateUniforms are the same instance.
        /// </summary>
        [SerializeField] private eUniform[] _alternateUniforms;
        [SerializeField] private Color _color;
        [SerializeField] private Color _battingGloveColor;
        [SerializeField] private Color _battingHelmetColor;
        [SerializeField] private int _skillRating;
            
        public CYVERATeamInfo(eTeam id, string name,string newsPaperName ,string city, string abbreviation, eLeague league, 
          eDivision division, eStadium stadium, eUniform homeUniform, eUniform awayUniform, eUniform[] alternateUniforms,
          Color color, Color battingGloveColor, Color battingHelmetColor, int skillRating)
        {
            _id = id;
            _name = name;
            _newsPaperName = newsPaperName;
            _city = city;
            _abbreviation = abbreviation;
            _league = league;
            _division = division;
            _stadium = stadium;
            _homeUniform = homeUniform;
            _awayUniform = awayUniform;
            _alternateUniforms = alternateUniforms;
            _color = color;
            _battingGloveColor = battingGloveColor;
            _battingHelmetColor = battingHelmetColor;
            _skillRating = skillRating;
        }

        public eTeam Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string NewsPaperName
        {
            get { return _newsPaperName; }
        }
        
        public string City
        {
            get { return _city; }
        }
        
        public string Abbreviation
        {
            get { return _abbreviation; }
        }

        public eLeague League
        {
            get { return _league; }
        }

        public eDivision Division
        {
            get { return _division; }
        }

        public eStadium Stadium
        {
            get { return _stadium; }
        }

        public eUniform HomeUniform
        {
            get { return _homeUniform; }
        }

        public eUniform AwayUniform
        {
            get { return _awayUniform; }
        }

        public eUniform[] AlternateUniforms
        {
            get { return _alternateUniforms; }
        }

        public Color Color
        {
            get { return _color; }
        }

        public Color BattingGloveColor
        {
            get { return _battingGloveColor; }
        }

        public Color BattingHelmetColor
        {
            get { return _battingHelmetColor; }
        }

        public int SkillRating
        {
            get { return _skillRating; }
        }

        public bool UsesDH
        {
            // True for any American league team, and also when the division equals
            // NormalDivisionCount, whatever the league.
            get { return _league == eLeague.American || _division == eDivision.NormalDivisionCount; }
        }

        public Texture2D LoadFullBody(eUniform uniform)
        {
            var uniformBank = ManagerSingleton<TeamAssets>.Instance.Uniforms;
            UniformAsset asset;
            // When the requested uniform is missing, an error is logged and the ARI_away asset is
            // used instead.
            if (!uniformBank.TryGetValue(uniform, out asset))
            {
                GameFramework.debug.Log.Error("Uniform not found : " + uniform + " ..using fallback");
                asset = uniformBank[eUniform.ARI_away];
            }

            return asset.FullBody;
        }

        
    }

    [System.Serializable]
    public class CYVERAUniformLabelInfo 
    {
        /// <summary>
        /// Public serialized fields. The outline and shadow colors default to black, while the
        /// flags stay false and the thicknesses stay zero unless set.
        /// </summary>
        [SerializeField] public string key;
        [SerializeField] public Color color;
        [SerializeField] public int fontSize;
        [SerializeField] public FontStyle fontStyle;
        [SerializeField] public Vector2 offset;
        [SerializeField] public bool outline1;
        [SerializeField] public float outlineTickness1;
        [SerializeField] public Color outlineColor1 = Color.black;
        [SerializeField] public bool outline2;
        [SerializeField] public float outlineTickness2;
        [SerializeField] public Color outlineColor2 = Color.black;
        [SerializeField] public bool shadow;
        [SerializeField] public Vector2 shadowDistance;
        [SerializeField] public Color shadowColor = Color.black;

        public CYVERAUniformLabelInfo() 
        {
        }

		/// <summary>
		/// Sets only the color and font size; outlines and shadow stay off.
		/// </summary>
		public CYVERAUniformLabelInfo(Color color, int fontSize)
        {
            this.color = color;
            this.fontSize = fontSize;
        }

        public int HSpacing
        {
            // Each outline adds its thickness on both sides and the shadow adds its x offset, then
            // the float total is truncated. For example, thicknesses 1.5 and 0.5 with a shadow x
            // of 2 give 3 + 1 + 2 = 6.
            get { return (int) (outlineTickness1*2 + outlineTickness2*2 + shadowDistance.x); }
        }
        
    }

    
}
