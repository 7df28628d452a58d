/*
 * Serializable pair mapping a source font to its replacement; LocalizedFontList matches entries by
 * the source font's name.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class LocalizedFont
    {
        public Font sourceFont;
        public Font destinationFont;
    }
}
