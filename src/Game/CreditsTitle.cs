/*
 * One credits title together with the names listed under it.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    [Serializable]
    public class CreditsTitle
    {
        public string TitleName;
        public List<string> Names;
    }
}
