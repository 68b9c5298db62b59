// Stand-in for the Cardboard VR SDK: the head's object, which the host places and sets as SDK.
using UnityEngine;

public class Cardboard : MonoBehaviour {

	public static Cardboard SDK;
}
