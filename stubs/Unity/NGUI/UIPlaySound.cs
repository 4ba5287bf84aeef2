// Stands in for NGUI's UIPlaySound: a button's click sound; no audio plays here, the game only switches it on and off (enabled).
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
}
