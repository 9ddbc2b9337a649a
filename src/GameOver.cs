/*
 * A component holding only an inspector-assigned GameController reference, with no behaviour.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

	public GameController GameC;
}
