/*
 * Obstacle marker component holding a private ObstacleTrigger reference.
 */
using UnityEngine;

public class ObstacleBehaviour : MonoBehaviour {
	ObstacleTrigger obstacleTrigger;
}
