/*
 * Runs a horizontal car-picker carousel. Arrow keys and touch drags move this object's local x,
 * and the chosen index eases back to a multiple of spaceBetweenCars. Each car's unlock state is
 * kept in PlayerPrefs under "unlockedCar_" plus its index. That state sets the tint of each car's
 * first material and decides whether the play button or a price label shows. A random unlock hides
 * the listed UI objects and steps through the cars at a shrinking interval. It then lands on an
 * index picked up front, unlocks that car if needed and restores the saved UI states.
 */
using UnityEngine;
using System.Collections;

public class CarsTouchSwipe : MonoBehaviour
{
	[SerializeField]
	private float spaceBetweenCars = 10;
	[SerializeField]
	private ParticleSystem unlockedNewParticle;
	[SerializeField]
	private Color lockedColor;
	[SerializeField]
	private GameObject playButton;
	[SerializeField]
	private UILabel unlockText;
	[SerializeField]
	private GameObject[] cars;
	[SerializeField]
	public int[] carPrices;

	[SerializeField]
	private GameObject[] uiObjectsToLock;

	private float currentX;
	private int selectedCar;
	private int carsAmount;

	private bool randomizing = false;
	private float currentInterval;
	private float minSwitchInterval = 0.005f;
	private float maxSwitchInterval = 0.25f;
	private float lastSwitchTime;
	private int randomizedCarNumber = -1;
	private bool[] lastObjsStates;

	private Vector2 deltaMove;
	private Vector2 lastPos;
	private bool moving;

	private void Start()
	{
		lastObjsStates = new bool[uiObjectsToLock.Length];
		firstLaunch();

		// GetComponentsInChildren returns this transform plus every descendant transform, so
		// subtracting one gives the car count only when the cars have no child transforms of their
		// own.
		carsAmount = GetComponentsInChildren<Transform>().Length - 1;
		selectedCar = PlayerPrefs.GetInt("pickedCarNumber");

		// Starts one slot past the last index, for example 50 with 5 cars at spacing 10; the
		// easing in Update then slides the carousel to the stored selection.
		currentX = carsAmount * spaceBetweenCars;
		applyLockedColors();
		handlePlayButtonState();
	}

	void OnEnable()
	{
		handlePlayButtonState();
	}

	public int getSelectedCarNumber()
	{
		return selectedCar;
	}

	private void Update()
	{
		if(randomizing)
		{
			if(Time.time - lastSwitchTime >= currentInterval)
			{
				// Each switch cuts the interval by a tenth: 0.25, 0.225, 0.2025 and so on. It
				// drops below 0.005 on the 38th switch, when the selection jumps to the pre-picked
				// car.
				currentInterval -= currentInterval / 10f;

				selectedCar++;
				if(selectedCar > carsAmount - 1)
				{
					selectedCar = 0;
				}

				if(currentInterval < minSwitchInterval)
				{
					selectedCar = randomizedCarNumber;
					stopRandom();
				}
				
				currentX = spaceBetweenCars * selectedCar;
				
				Vector3 pos = transform.localPosition;
				pos.x = currentX;
				transform.localPosition = pos;
				
				lastSwitchTime = Time.time;
			}

			// Input and easing are skipped for as long as the spin runs.
			return;
		}

		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			selectedCar--;
			// The offset is applied even when the clamp below keeps the index at an end; the
			// easing further down then pulls the carousel back.
			currentX -= spaceBetweenCars;
			selectedCar = (int)Mathf.Clamp(selectedCar, 0, (carsAmount-1));
			handlePlayButtonState();
		}
		else if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			selectedCar++;
			currentX += spaceBetweenCars;
			selectedCar = (int)Mathf.Clamp(selectedCar, 0, (carsAmount-1));
			handlePlayButtonState();
		}
		
		Vector3 carouselPos = transform.localPosition;
		carouselPos.x = currentX;
		transform.localPosition = carouselPos;
		
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Began)
			{
				deltaMove = new Vector2(0, 0);
				lastPos = touch.position;
				moving = true;
			}
			if (touch.phase == TouchPhase.Moved) {
				deltaMove = touch.position - lastPos;
				lastPos = touch.position;
				moved();
			}
			if(touch.phase == TouchPhase.Ended)
			{
				ended();
			}
		}

		if(!moving && Mathf.Abs((selectedCar * spaceBetweenCars) - currentX) > 0.01)
		{
			// Each frame closes deltaTime times 20 of the remaining gap, about a third of it at 60
			// fps, so motion slows as it nears the target and stops within 0.01.
			currentX += ((selectedCar * spaceBetweenCars) - currentX) * Time.deltaTime * 20;
			carouselPos = transform.localPosition;
			carouselPos.x = currentX;
			transform.localPosition = carouselPos;

			if(Mathf.Abs((selectedCar * spaceBetweenCars) - currentX) < 0.01f)
			{
				moving = false;	
			}
		}
	}

	private void moved()
	{
		// Drags map at 0.005 units per pixel, so a 100-pixel drag moves half a unit, exactly the
		// threshold ended() compares against.
		currentX += (deltaMove.x * 0.005f);

		Vector3 pos = transform.localPosition;
		pos.x = currentX;
		transform.localPosition = pos;
	}

	private void ended()
	{
		// A drag of more than half a unit moves at most one car per release. A positive offset
		// selects the next car, as the right arrow does.
		if((currentX - ((selectedCar*spaceBetweenCars))) > 0.5f)
		{
			selectedCar++;
		}
		else if((currentX - ((selectedCar*spaceBetweenCars))) < -0.5f)
		{
			selectedCar--;
		}
		moving = false;

		selectedCar = (int)Mathf.Clamp(selectedCar, 0, (carsAmount-1));
		
		handlePlayButtonState();
	}

	private void handlePlayButtonState()
	{
		if(isCarUnlocked(selectedCar))
		{
			playButton.SetActive(true);
			unlockText.gameObject.SetActive(false);
		}
		else
		{
			playButton.SetActive(false);
			// Shows the price with a "c" suffix; carPrices needs an entry for every selectable
			// index.
			unlockText.text = "" + carPrices[selectedCar] + "c";
			unlockText.gameObject.SetActive(true);
		}
	}

	private bool isCarUnlocked(int number)
	{
		// A key that was never set reads as 0, so every car counts as locked until its key is
		// written.
		if(PlayerPrefs.GetInt("unlockedCar_" + number) == 0)
		{
			return false;
		}

		return true;
	}


	private void applyLockedColors()
	{
		for(int i = 0; i < carsAmount; i++)
		{
			if(isCarUnlocked(i))
			{
				cars[i].renderer.materials[0].SetColor("_Color", Color.white);
			}
			else
			{
				cars[i].renderer.materials[0].SetColor("_Color", lockedColor);
			}
		}
	}

	public void unlockSelectedCar()
	{
		PlayerPrefs.SetInt("unlockedCar_" + selectedCar, 1);
		applyLockedColors();
		handlePlayButtonState();
	}

	public void unlockSelectedCarWithAnim()
	{
		unlockSelectedCar();
		StartCoroutine("playAnim");
	}

	public void unlockRandomCar()
	{
		startRandom();
	}

	private void startRandom()
	{
		randomizing = true;
		// Backdating the last switch by the full interval makes the first step happen on the next
		// Update.
		lastSwitchTime = Time.time - maxSwitchInterval;
		currentInterval = maxSwitchInterval;

		// The integer overload excludes the maximum, so the target is 0 to carsAmount-1.
		randomizedCarNumber = Random.Range(0, carsAmount);

		for(int i = 0; i < uiObjectsToLock.Length; i++)
		{
			// The active states are saved so that stopRandom or unlockNewCar can put each object
			// back as it was.
			lastObjsStates[i] = uiObjectsToLock[i].activeSelf;
			uiObjectsToLock[i].SetActive(false);
		}
	}
	
	private void stopRandom()
	{
		randomizing = false;
		
		// A locked landing spot defers the UI restore to unlockNewCar, which runs it after its 0.4
		// second delay.
		if(!isCarUnlocked(selectedCar))
		{			
			StartCoroutine("unlockNewCar");
		}
		else
		{
			for(int i = 0; i < uiObjectsToLock.Length; i++)
			{
				uiObjectsToLock[i].SetActive(lastObjsStates[i]);
			}
			handlePlayButtonState();
		}
	}

	IEnumerator unlockNewCar()
	{
		yield return new WaitForSeconds(0.4f);
		// Turning the object off and back on restarts the effect even if it was still playing.
		unlockedNewParticle.gameObject.SetActive(false);
		unlockedNewParticle.gameObject.SetActive(true);
		unlockedNewParticle.Play();
		unlockSelectedCar();

		for(int i = 0; i < uiObjectsToLock.Length; i++)
		{
			uiObjectsToLock[i].SetActive(lastObjsStates[i]);
		}
		handlePlayButtonState();
		yield return new WaitForSeconds(2.0f);
		unlockedNewParticle.gameObject.SetActive(false);
	}

	IEnumerator playAnim()
	{
		unlockedNewParticle.gameObject.SetActive(false);
		unlockedNewParticle.gameObject.SetActive(true);
		unlockedNewParticle.Play();
		yield return new WaitForSeconds(2.0f);
		unlockedNewParticle.gameObject.SetActive(false);
	}

	private void firstLaunch()
	{
		// On first run only car 0 is marked unlocked; Start calls this before applying colours, so
		// car 0 shows as unlocked.
		if(PlayerPrefs.GetInt("firstLaunch") == 0)
		{
			PlayerPrefs.SetInt("firstLaunch", 1);
			PlayerPrefs.SetInt("unlockedCar_" + 0, 1);
		}
	}
}
