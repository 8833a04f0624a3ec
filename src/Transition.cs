/*
 * Integer codes choosing a transition's animation; PopUpTransition switches on them in StartMe and
 * EndMe.
 */
using UnityEngine;

public class Transition : MonoBehaviour {
	public const int TRANSITION_NONE = 0;
	public const int TRANSITION_EASE_IN = 1;
	public const int TRANSITION_EASE_OUT = 2;
	public const int TRANSITION_MAINEASE_IN = 3;
	public const int TRANSITION_MAINEASE_OUT = 4;
}
