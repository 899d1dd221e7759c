/*
 * Toggles one option, chosen by option, and keeps it in PlayerPrefs as 1 for off and 0 for on.
 * Start reads the saved value and sets the label. Each click flips the state, updates the label,
 * saves the value and passes the result to the matching Settings setter. Settings.Start also calls
 * isTurnedOff to apply the saved values on load.
 */
using UnityEngine;

public class SettingsOptionButton : MonoBehaviour 
{
	// ---------------------------------------
	public enum Option 
	{
		Shadows, Sound, Music
	}
	// Settings
	[SerializeField]
	private Option option;
	[SerializeField]
	private string defaultText;
	[SerializeField]
	private string turnedOffText;
	// ----------------------------------------
	private bool turnedOff;
	private string SHADOWS_KEY = "shadowsTurnedOff";
	private string SOUND_KEY = "soundTurnedOff";
	private string MUSIC_KEY = "musicTurnedOff";
	// ----------------------------------------

	private void Start() 
	{
		turnedOff = isTurnedOff();

		handleButtonState();
	}
	
	private void OnClick() 
	{
		// The flip comes before saving, so turnOff receives the new state.
		turnedOff = !turnedOff; // reversed state according to changes

		handleButtonState();
		turnOff(turnedOff);
	}

	private void handleButtonState() 
	{
		if (turnedOff) 
		{
			GetComponent<UILabel>().text = turnedOffText;
		} else 
		{
			GetComponent<UILabel>().text = defaultText;
		}
	}

	private void turnOff(bool turnedOff) 
	{
		int value = 0;

		if (turnedOff) 
		{
			value = 1;	
		} else 
		{
			value = 0;	
		}

		switch (option) 
		{
			case Option.Shadows:
				PlayerPrefs.SetInt(SHADOWS_KEY, value);
				// isTurnedOff reads back the value just written, so the save has to come first.
				Settings.setShadowsDisabled(isTurnedOff());
				break;
				
			case Option.Sound:
				PlayerPrefs.SetInt(SOUND_KEY, value);
				Settings.setSoundDisabled(isTurnedOff());
				break;
				
			case Option.Music:
				PlayerPrefs.SetInt(MUSIC_KEY, value);
				Settings.setMusicDisabled(isTurnedOff());
				break;
		}
	}

	public bool isTurnedOff() 
	{
		int turnedOff = 0;

		switch (option) 
		{
			case Option.Shadows:
				turnedOff = PlayerPrefs.GetInt(SHADOWS_KEY);
				break;
				
			case Option.Sound:
				turnedOff = PlayerPrefs.GetInt(SOUND_KEY);
				break;
				
			case Option.Music:
				turnedOff = PlayerPrefs.GetInt(MUSIC_KEY);
				break;
		}

		// An absent key reads as 0, so every option starts on; only exactly 1 counts as off.
		if (turnedOff == 1) 
		{
			return true;	
		}

		return false;
	}
}
