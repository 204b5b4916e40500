using UnityEngine;

/// <summary>
/// Base of the game's screens; GameNavigationController shows one at a time.
/// </summary>
public class BasePanel : MonoBehaviour
{
}
