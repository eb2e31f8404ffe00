using UnityEngine;

/// <summary>
/// Marks the player's gun mount (MouseLook.Gun); it has no behaviour of its own.
/// </summary>
public class Canon : MonoBehaviour
{
}
