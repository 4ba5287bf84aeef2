// Stands in for NGUI's UIAtlas: the sprite sheet a UISprite names its sprite in (no art here, so it holds nothing).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
