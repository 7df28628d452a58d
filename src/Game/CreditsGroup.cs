/*
 * One named credits section, holding its list of titles.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    [Serializable]
    public class CreditsGroup
    {
        public string GroupName;
        public List<CreditsTitle> Titles;
    }
}
