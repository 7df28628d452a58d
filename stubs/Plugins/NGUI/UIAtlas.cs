// Stands in for NGUI's UIAtlas: the sprite sheet a UISprite draws from (no art here, only the object).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
