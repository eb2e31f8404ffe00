using UnityEngine;

/// <summary>
/// Marks a shark model's lower jaw (SharkMovementScript.lowerJaw); it has no behaviour of its own.
/// </summary>
public class OpenMouthLowerJaw : MonoBehaviour
{
}
