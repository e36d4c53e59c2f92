/*
 * The floor the player starts every run on. On Start it tells GameLogic where the floor starts
 * (its own position, where the player is put back on every reset) and how long it is, so that
 * MapManager lays the first segment right after it. It also holds the eagle that carries the
 * player in during the eagle drop-in.
 */
using UnityEngine;

public class InitialFloor : MonoBehaviour {

	// Length of the floor along z, in units.
	public float length = 50.0f;

	// The eagle of the eagle drop-in; CharacterAnimation shows and moves it.
	public GameObject eagle;

	void Start() {
		GameLogic gameLogic = GameLogic.GetInstance();
		gameLogic.initialFloorStartPosition = transform.position;
		gameLogic.initialFloorLength = length;
	}
}
