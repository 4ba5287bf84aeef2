using UnityEngine;

/// <summary>
/// Sits on the scene's "UI Root". I is set in Awake so every script can reach the prefab registry
/// through GameManager.I._ResManager.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager I = null;

	public ResManager _ResManager = new ResManager();

	void Awake()
	{
		I = this;
	}
}
