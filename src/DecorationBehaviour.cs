/*
 * Component that only holds a private ObstacleTrigger field and defines no behaviour.
 */
using UnityEngine;

public class DecorationBehaviour : MonoBehaviour {
    private ObstacleTrigger obstacleTrigger;
}
