/*
 * Sends turn(value, value) while pressed and turn(0, value) on release, reacting only to changes
 * in press state.
 */
using UnityEngine;

public class TurnButton : MonoBehaviour {
	[SerializeField] private Player player;
	[SerializeField] private int value;

	private bool lastState = false;

	private void OnPress(bool state) {
		if (state != lastState) {
			if (!state) {
				player.turn (0, value);
			} else {
				player.turn (value, value);
			}
			lastState = state;
		}
	}
}
