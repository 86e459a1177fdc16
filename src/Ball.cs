using UnityEngine;

/// <summary>
/// The ball that BallLevelSetter sits beside.
/// </summary>
public class Ball : MonoBehaviour {
}
