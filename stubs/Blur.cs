// Stand-in for the Blur camera image effect: the game only switches it on and off through
// enabled, and nothing is rendered here.
using UnityEngine;

public class Blur : MonoBehaviour {
}
