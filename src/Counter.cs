using UnityEngine;

/// <summary>
/// Marks a map section's level number; its Text, beside it, holds the number.
/// </summary>
public class Counter : MonoBehaviour {
}
