/*
 * An empty subclass of the generic Singleton base, parameterised with its own type.
 */
using UnityEngine;

public class GameControllerSingleton : Singleton<GameControllerSingleton> {

	public GameControllerSingleton () {}
}
