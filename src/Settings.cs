/*
 * Applies the shadow, sound and music options. Start copies the scene's light and audio sources
 * into static fields and applies each option button's saved state; after that, the static setters
 * can be called from anywhere. The public static flags let other scripts, such as the collision
 * sound player, check an option without holding a reference.
 */
using UnityEngine;

public class Settings : MonoBehaviour 
{
	// Settings
	[SerializeField]
	private SettingsOptionButton shadowsButton;
	[SerializeField]
	private SettingsOptionButton soundButton;
	[SerializeField]
	private SettingsOptionButton musicButton;
	[SerializeField]
	private Light _directionalLight;
	[SerializeField]
	private AudioSource _uiAudioSource;
	[SerializeField]
	private AudioSource _musicSource;
	// ----------------------------------------
	private static AudioSource musicSource = null;
	private static Light directionalLight;
	private static AudioSource uiAudioSource;
	// ---------------------------------------
	public static bool shadowsDisabled;
	public static bool soundDisabled;
	public static bool musicDisabled;
	// ----------------------------------------

	/*
	 * Events
	 */
	private void Start() 
	{
		musicSource = _musicSource;
		uiAudioSource = _uiAudioSource;
		directionalLight = _directionalLight;

		setShadowsDisabled(shadowsButton.isTurnedOff());
		setSoundDisabled(soundButton.isTurnedOff());
		setMusicDisabled(musicButton.isTurnedOff());
	}
	
	public static bool isShadowDisabled() 
	{
		return shadowsDisabled;	
	}

	public static bool isSoundDisabled() 
	{
		return soundDisabled;	
	}

	public static bool isMusicDisabled() 
	{
		return musicDisabled;	
	}

	public static void setShadowsDisabled(bool disabled) 
	{
		shadowsDisabled = disabled;

		if (disabled) 
		{
			// Turning shadows off removes them; turning them on always sets hard shadows, whatever
			// the light had before.
			directionalLight.shadows = LightShadows.None;	
		} else 
		{
			directionalLight.shadows = LightShadows.Hard;	
		}
	}

	public static void setSoundDisabled(bool disabled) 
	{
		soundDisabled = disabled;
		
		if (disabled) 
		{
			// Turning sound off mutes the UI source rather than stopping it; turning it on
			// restores a fixed volume of 0.64.
			uiAudioSource.volume = 0.0f;	
		} else 
		{
			uiAudioSource.volume = 0.64f;
		}
	}

	public static void setMusicDisabled(bool disabled) 
	{
		musicDisabled = disabled;
		
		if (disabled) 
		{
			// Music is muted the same way, and 0.27 is restored when it is turned back on.
			musicSource.volume = 0.0f;	
		} else 
		{
			musicSource.volume = 0.27f;
		}
	}
}
