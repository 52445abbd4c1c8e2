/*
 * Holds inspector-tunable stiffness and time-scale values for grinding and jumping.
 */
using UnityEngine;

public class BulletTimeBehaviour : MonoBehaviour
{
    public float scaleStiffness = 25.0f;
    public float grindTimeScale = 0.5f;
    public float jumpTimeScale = 0.7f;
}
