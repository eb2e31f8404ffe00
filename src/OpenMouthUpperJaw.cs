using UnityEngine;

/// <summary>
/// Marks a shark model's upper jaw (SharkMovementScript.upperJaw); it has no behaviour of its own.
/// </summary>
public class OpenMouthUpperJaw : MonoBehaviour
{
}
