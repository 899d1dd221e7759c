/*
 * Keeps the credit balance, loaded from PlayerPrefs "credits" in Start. Every change writes the
 * balance back, refreshes the label and plays the label's tween, so Start must run before any
 * change.
 */
using UnityEngine;

public class CreditsManager : MonoBehaviour
{
	private int credits;

	[SerializeField]
	private UILabel creditsLabel;

	[SerializeField]
	private GameObject afterVideoWatched;

	private UIPlayTween tweenScale;

	private void Start()
	{
		credits = PlayerPrefs.GetInt("credits");
		creditsLabel.text = credits.ToString();
		tweenScale = creditsLabel.gameObject.GetComponent<UIPlayTween>();
	}

	public int getCredits()
	{
		return credits;
	}

	public void addCredits(int amount)
	{
		credits += amount;

		updateCreditsPlayerPrefs();
	}

	public void addCreditsForVideoAd(int amount)
	{
		addCredits(amount);

		afterVideoWatched.SetActive(false);
	}

	public bool removeCredits(int amount)
	{
		// A spend that would go negative changes nothing and returns false; with 30 credits,
		// spending 50 fails.
		if(credits - amount >= 0)
		{
			credits -= amount;
			updateCreditsPlayerPrefs();
			return true;
		}
		return false;
	}

	private void updateCreditsPlayerPrefs()
	{
		PlayerPrefs.SetInt("credits", credits);
		creditsLabel.text = credits.ToString();
		tweenScale.Play(true);
	}
}
