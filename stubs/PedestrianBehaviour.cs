// Replaces the pedestrian walker (outside code, not in this repository): the game only switches it
// off when an enemy is alerted.
using UnityEngine;

public class PedestrianBehaviour : MonoBehaviour { }
