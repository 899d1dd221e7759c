/*
 * Runs the game's screen state machine: Ready, Playing, EndScreen, and the car chooser and
 * settings overlays on the end screen. Each public transition sets the state and calls
 * switchState. switchState toggles the UI objects and drives the player, points counter, spawner
 * and camera for that state. The first Ready setup waits for the end of the first frame instead of
 * running inside Start.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
	public enum State
	{
		Ready   = 0,
		Playing = 1,
		EndScreen = 2,
		EndScreenCarChooser = 3,
		EndScreenSettings = 4
	} 

	[SerializeField]
	private Player player;
	[SerializeField]
	private ShowInterstitial showInterstitial;
	[SerializeField]
	private GameObject endScreenContainer;
	[SerializeField]
	private GameObject readyScreenContainer;
	[SerializeField]
	private PointsCounter pointsCounter;
	[SerializeField]
	private Spawner spawner;
	[SerializeField]
	private CameraFollow cameraFollow;
	[SerializeField]
	private CarsTouchSwipe carsTouchSwipe;
	[SerializeField]
	private GameObject carsChooserBackButton;
	[SerializeField]
	private CameraShake cameraShake;
	[SerializeField]
	private GameObject blurObj;
	[SerializeField]
	private PlayButton playButton;
	[SerializeField]
	private GameObject randomizeCar;
	[SerializeField]
	private GameObject pointsLabel;
	[SerializeField]
	private GameObject unlockLabel;
	[SerializeField]
	private GameObject settingsButton;
	[SerializeField]
	private GameObject creditsLabel;
	[SerializeField]
	private GameObject settingsContainer;

	private State state;

	public State getState()
	{
		return state;
	}

	private void Start()
	{
		state = State.Ready;

		StartCoroutine("switchStateAtEndOfFrame");
	}

	private IEnumerator switchStateAtEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		switchState(state);
	}

	public void prepare()
	{
		// Stops any leftover shake so the new run starts with a still camera.
		cameraShake.shake = 0;
		cameraShake.enabled = false;
		state = State.Ready;
		switchState(state);
	}

	public void start()
	{
		state = State.Playing;

		switchState(state);
	}
	
	public void openSettings()
	{
		state = State.EndScreenSettings;
		switchState(state);
	}
	
	public void end()
	{
		// Returning from an overlay goes back to the end screen without a second shake.
		if(state != State.EndScreenCarChooser && state != State.EndScreenSettings)
		{
			cameraShake.enabled = true;
			cameraShake.Shake();
		}

		state = State.EndScreen;
		switchState(state);
		// Forces a full collection while the game sits on the end screen.
		System.GC.Collect();

		// The interstitial helper is told after every end-screen entry, including returns from the
		// overlays.
		showInterstitial.gameRestarted();
	}

	public void openCarsChooser()
	{
		state = State.EndScreenCarChooser;
		switchState(state);
	}

	private void switchState(State newState)
	{
		switch(newState)
		{
			case State.Ready:
			{
				player.resetCar();
				endScreenContainer.SetActive(false);
				readyScreenContainer.SetActive(true);
				pointsCounter.gameObject.SetActive(true);
				carsTouchSwipe.gameObject.SetActive(false);
				carsChooserBackButton.SetActive(false);
				blurObj.SetActive(false);
				playButton.gameObject.SetActive(false);
				pointsLabel.SetActive(true);
				randomizeCar.SetActive(false);
				unlockLabel.SetActive(false);
				settingsButton.SetActive(false);
				creditsLabel.SetActive(true);
				settingsContainer.SetActive(false);

				pointsCounter.resetPoints();
				// The car is reset and then frozen, so it waits until start() unfreezes it.
				player.freezeCar();
				spawner.resetLanes();
				cameraFollow.resetCamera();
				break;
			}
			case State.Playing:
			{
				readyScreenContainer.SetActive(false);
				endScreenContainer.SetActive(false);
				carsChooserBackButton.SetActive(false);
				blurObj.SetActive(false);
				playButton.gameObject.SetActive(false);
				pointsLabel.SetActive(true);
				randomizeCar.SetActive(false);
				unlockLabel.SetActive(false);
				settingsButton.SetActive(false);
				creditsLabel.SetActive(true);
				settingsContainer.SetActive(false);
				
				pointsCounter.startPointsCounter();
				player.unfreezeCar();
				// The car picker is also turned off during play, so arrow keys and touches cannot
				// move it.
				carsTouchSwipe.gameObject.SetActive(false);
				break;
			}
			case State.EndScreen:
			{
				readyScreenContainer.SetActive(false);
				carsChooserBackButton.SetActive(false);
				blurObj.SetActive(false);
				playButton.gameObject.SetActive(false);
				pointsLabel.SetActive(true);
				randomizeCar.SetActive(false);
				unlockLabel.SetActive(false);
				settingsButton.SetActive(true);
				creditsLabel.SetActive(true);
				settingsContainer.SetActive(false);
				endScreenContainer.SetActive(true);
				pointsCounter.gameObject.SetActive(true);
				carsTouchSwipe.gameObject.SetActive(false);
				
				// Points stop counting and the car freezes, leaving the final score on screen.
				pointsCounter.stopPointsCounter();
				player.freezeCar();
				break;
			}
			case State.EndScreenCarChooser:
			{
				readyScreenContainer.SetActive(false);
				endScreenContainer.SetActive(false);
				pointsCounter.gameObject.SetActive(false);
				// Enabling the picker fires its OnEnable, which sets the play button and price
				// label for the current car.
				carsTouchSwipe.gameObject.SetActive(true);
				carsChooserBackButton.SetActive(true);
				blurObj.SetActive(true);
				settingsButton.SetActive(false);
				pointsLabel.SetActive(false);
				randomizeCar.SetActive(true);
				creditsLabel.SetActive(true);
				settingsContainer.SetActive(false);
				break;
			}
			case State.EndScreenSettings:
			{
				readyScreenContainer.SetActive(false);
				endScreenContainer.SetActive(false);
				pointsCounter.gameObject.SetActive(false);
				carsTouchSwipe.gameObject.SetActive(false);
				carsChooserBackButton.SetActive(true);
				blurObj.SetActive(true);
				settingsButton.SetActive(false);
				pointsLabel.SetActive(false);
				randomizeCar.SetActive(false);
				// This is the only state that hides the credits label.
				creditsLabel.SetActive(false);
				settingsContainer.SetActive(true);
				break;
			}
		}
	}
}
