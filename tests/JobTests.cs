/*
 * Each test seeds saved values through PlayerPrefs, calls Host.launch and then drives the game
 * with text commands passed to run: tap, hold, release, key, swipe, and wait followed by seconds
 * of game time. Outcomes are read back from the scene: labels through text, visibility through
 * shown, script fields by name through field, and material colour through colour. The helpers
 * crash, place, advance and printed come from Play; crash also returns the traffic car that was
 * hit. Saved values set before a launch reach the game because the PlayerPrefs stub rereads its
 * file on every call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test a job of shared/JOBS.md, driven through the scenes as the example builds them.
/// </summary>
public class JobTests : Play
{
	[Fact]
	public void Launch_opens_on_ready_with_the_saved_record_credits_and_car()
	{
		PlayerPrefs.SetInt("record", 7);
		PlayerPrefs.SetInt("credits", 3);
		PlayerPrefs.SetInt("pickedCarNumber", 2);
		Host.launch();

		// The saved record, credits and car must all appear on the Ready screen; the model name
		// shows that the prefab numbered 2 was the one cloned.
		Assert.Equal(GameManager.State.Ready, manager.getState());
		Assert.Equal("0", text("PointsLabel"));
		Assert.Equal("7", text("RecordLabel"));
		Assert.Equal("3", text("CreditsLabel"));
		Assert.Equal("CarModel2(Clone)", model.gameObject.name);
		Assert.Equal(new Vector3(0, 0, 0), car.position);
		// 270 is the starting heading, and the Retry test expects it back.
		Assert.Equal(270f, car.eulerAngles.y);
	}

	[Fact]
	public void Drive_pushes_the_car_up_to_max_speed_with_the_camera_and_points_following()
	{
		Host.launch();
		run("tap ReadyScreen");
		Assert.Equal(GameManager.State.Playing, manager.getState());
		run("wait 2");

		// With a heading of 270, turning the forward axis (0, 0, 1) gives (-1, 0, 0), so two
		// seconds of driving must carry the car past x = -10.
		Assert.True(car.position.x < -10);
		Assert.InRange(car.GetComponent<Rigidbody>().velocity.magnitude, 9f, 12f);
		// The camera rig trails 12 units on +x of the car, compared to three decimal places.
		Assert.Equal(12f, GameObject.Find("CameraRig").transform.position.x - car.position.x, 3);
		// Points are the distance along -x divided by 3.5 and truncated: at x = -20 the label
		// reads 5, since 20 / 3.5 = 5.71.
		Assert.Equal(((int)(-car.position.x / 3.5f)).ToString(), text("PointsLabel"));
	}

	[Fact]
	public void Steer_turns_while_held_and_a_release_keeps_the_other_side_held()
	{
		Host.launch();
		run("tap ReadyScreen");
		ParticleSystem smoke = GameObject.Find("TireSmoke").GetComponent<ParticleSystem>();
		run("hold LeftButton");
		run("wait 0.1");
		float left = car.eulerAngles.y;
		// Holding left for 0.1 s must bring the heading below 260, more than 10 degrees off 270,
		// while the tyre smoke emits at 10.
		Assert.True(left < 260);
		Assert.Equal(10f, smoke.emissionRate);

		run("hold RightButton");
		run("release LeftButton");
		run("wait 0.1");
		// Pressing right before left is released must keep the car turning, now the other way, by
		// more than 20 degrees in 0.1 s.
		Assert.True(car.eulerAngles.y > left + 20);
		Assert.Equal(10f, smoke.emissionRate);

		run("release RightButton");
		float straight = car.eulerAngles.y;
		run("wait 0.2");
		// With nothing held, the heading stays fixed and smoke emission drops to 0.
		Assert.Equal(straight, car.eulerAngles.y);
		Assert.Equal(0f, smoke.emissionRate);
	}

	[Fact]
	public async Task Endless_road_recycles_the_oldest_piece_ahead_with_traffic_parking_trees_and_props()
	{
		Host.launch();
		run("tap ReadyScreen");
		// The car drives toward -x, so the piece with the largest x is behind it and is expected
		// to be recycled first.
		EnvironmentPart oldest = Object.FindObjectsOfType<EnvironmentPart>().OrderBy(p => p.getTransform().position.x).Last();
		run("wait 2.5");
		Assert.False(oldest.gameObject.activeSelf);
		Assert.Equal(10, Object.FindObjectsOfType<EnvironmentPart>().Length);
		// Recycling keeps ten active pieces, and one of them must now lie beyond x = -46, the far
		// end of the starting road.
		Assert.Contains(Object.FindObjectsOfType<EnvironmentPart>(), p => p.getTransform().position.x < -46);

		// On the Ready screen, the road runs on while the car is kept ahead of it.
		Host.launch();
		bool traffic = false, trees = false, parked = false, city = false, signs = false;
		// Each flag is set once any of the 40 advances shows its feature, and all five must appear
		// at least once.
		for (int i = 0; i < 40; i++)
		{
			advance();
			// A traffic car counts only once its activated field is set and it is off the z = 0
			// line.
			traffic |= Object.FindObjectsOfType<TrafficCar>().Any(c => field<bool>(c, "activated") && c.transform.position.z != 0);
			trees |= Object.FindObjectsOfType<GrassLane>().Any(g => g.GetComponentsInChildren<CachedGameObject>().Length == 4);
			parked |= Object.FindObjectsOfType<ParkingLane>().Any(p => p.GetComponentsInChildren<TrafficCar>().Length > 0);
			city |= Object.FindObjectsOfType<CitySpaceParking>().Any(p => p.GetComponentsInChildren<TrafficCar>().Length > 0);
			signs |= shown("Sign0");
		}
		Assert.True(traffic && trees && parked && city && signs);

		IsKinematicOnCollision prop = Object.FindObjectsOfType<IsKinematicOnCollision>().First();
		// Three units on +x of the prop puts the car just behind it, so one second of driving
		// toward -x runs into it; the prop must then stop being kinematic and play its sound.
		car.position = prop.transform.position + new Vector3(3, 0, 0);
		run("tap ReadyScreen");
		run("wait 1");
		Assert.False(prop.GetComponent<Rigidbody>().isKinematic);
		Assert.True(prop.GetComponent<AudioSource>().isPlaying);

		// After an addon, the one sidewalk that takes addons is drawn even at the pool's last index.
		Spawner spawner = Object.FindObjectsOfType<Spawner>()[0];
		List<EnvironmentPart> pool = field<List<EnvironmentPart>>(spawner, "inactiveSidewalksPool");
		EnvironmentPart grass = pool.First(p => p.getSidewalkType() == EnvironmentPart.SidewalkType.Grass);
		// Only bridge pieces remain in the pool, plus one grass piece placed at its last index.
		pool.RemoveAll(p => p.getSidewalkType() != EnvironmentPart.SidewalkType.Bridge);
		pool.Add(grass);
		MethodInfo getSidewalk = typeof(Spawner).GetMethod("getSidewalk", BindingFlags.Instance | BindingFlags.NonPublic);
		// getSidewalk is private, so it is reached through reflection and run on a worker task.
		Task<object> drawn = Task.Run(() => getSidewalk.Invoke(spawner, new object[] { field<EnvironmentPart.SidewalkType[]>(spawner, "excluseAddonSidewalkFor") }));
		// If the call does not finish within five seconds, the test fails here instead of hanging
		// the run.
		Assert.Same(drawn, await Task.WhenAny(drawn, Task.Delay(5000)));
		Assert.Same(grass.gameObject, await drawn);
	}

	[Fact]
	public void Coins_are_placed_spin_and_pay_a_saved_pulsed_credit_when_driven_through()
	{
		Host.launch();
		run("tap ReadyScreen");
		// By 3.5 s coins have been placed; the first coin's heading must change within 0.1 s,
		// which shows that it spins.
		run("wait 3.5");
		DisableOnTrigger coin = Object.FindObjectsOfType<DisableOnTrigger>().First();
		float heading = coin.transform.eulerAngles.y;
		run("wait 0.1");
		Assert.NotEqual(heading, coin.transform.eulerAngles.y);

		// The coin is placed 3 units ahead on -x and 0.12 up, so the car reaches it within the
		// next half second.
		place(coin, car.position + new Vector3(-3, 0.12f, 0));
		run("wait 0.5");
		// Passing through pays one credit, which is both shown and saved, pulses the label's
		// TweenAlpha, hides the coin's renderer and shows a particle effect.
		Assert.Equal("1", text("CreditsLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt("credits"));
		Assert.True(GameObject.Find("CreditsLabel").GetComponent<TweenAlpha>().enabled);
		Assert.False(coin.renderer.enabled);
		Assert.True(shown("CoinParticle"));
		run("wait 1");
		// One second later the coin object itself is deactivated.
		Assert.False(coin.gameObject.activeSelf);
		Assert.All(Object.FindObjectsOfType<DisableOnTrigger>(), c => Assert.True(c.transform.position.x - car.position.x < 14));
	}

	[Fact]
	public void Crash_ends_the_run_with_shake_crash_looks_and_a_saved_record()
	{
		// The run's points must replace this saved record of 1, as checked after the crash.
		PlayerPrefs.SetInt("record", 1);
		Host.launch();
		TrafficCar hit = crash();
		CameraShake shake = GameObject.Find("Camera").GetComponent<CameraShake>();
		Assert.True(shake.enabled && shake.shake > 0);
		// Both the player's model and the traffic car that was hit must turn grey.
		Assert.Equal(Color.grey, colour(model));
		Assert.True(shown("EngineSmoke") && shown("Explosion"));
		Assert.Equal(Color.grey, colour(hit));

		string points = text("PointsLabel");
		// The points stay frozen for a further second, and the hit car's speed field reads 0.
		run("wait 1");
		Assert.Equal(points, text("PointsLabel"));
		Assert.Equal(0f, field<float>(hit, "speed"));
		Assert.Equal(int.Parse(points), PlayerPrefs.GetInt("record"));
		Assert.Equal(points, text("EndRecordLabel"));
		Assert.True(shown("EndScreen") && shown("NewRecord"));
	}

	[Fact]
	public void Retry_resets_the_car_road_camera_and_rewinds_the_hint()
	{
		Host.launch();
		TweenAlpha hint = GameObject.Find("Hint").GetComponent<TweenAlpha>();
		run("wait 1.5");
		// The hint has faded out by 1.5 s, and the crash must re-enable it, rewound to its from
		// value.
		Assert.False(hint.enabled);
		crash();
		Assert.True(hint.enabled);
		Assert.Equal(hint.from, hint.value);

		run("wait 0.1");
		run("tap RetryButton");
		Assert.Equal(GameManager.State.Ready, manager.getState());
		Assert.Equal(new Vector3(0, 0, 0), car.position);
		Assert.Equal(270f, car.eulerAngles.y);
		Assert.Equal(Color.white, colour(model));
		Assert.False(shown("EngineSmoke"));
		Assert.Equal("0", text("PointsLabel"));
		// The rig returns to (12, 14, 0), 12 units on +x of the car at the origin.
		Assert.Equal(new Vector3(12, 14, 0), GameObject.Find("CameraRig").transform.position);
		CameraShake shake = GameObject.Find("Camera").GetComponent<CameraShake>();
		Assert.True(!shake.enabled && shake.shake == 0);
		Assert.Equal(new Vector3(0, 0, 0), shake.transform.localPosition);
		float[] road = Object.FindObjectsOfType<EnvironmentPart>().Select(p => p.getTransform().position.x).OrderBy(x => -x).ToArray();
		// The road is rebuilt at ten pieces 7 apart; in descending order their x values are 17 -
		// 7i for i from 0 to 9, that is 17, 10, 3 down to -46.
		Assert.Equal(Enumerable.Range(0, 10).Select(i => 17f - 7 * i), road);
		Assert.Empty(Object.FindObjectsOfType<DisableOnTrigger>());
		Assert.All(Object.FindObjectsOfType<TrafficCar>(), c => Assert.Equal(Color.white, colour(c)));
	}

	[Fact]
	public void Car_chooser_moves_between_cars_and_shows_locked_ones_tinted_with_their_price()
	{
		Host.launch();
		crash();
		run("tap CarsButton");
		Assert.Equal(GameManager.State.EndScreenCarChooser, manager.getState());
		Assert.True(shown("CarsChooser") && shown("Blur") && shown("BackButton") && shown("RandomizeButton") && shown("PlayButton"));
		Assert.Equal(Color.white, colour(GameObject.Find("Car0").transform));
		// Car1 is locked and tinted dark grey, while the unlocked Car0 stays white.
		Assert.Equal(new Color(0.2f, 0.2f, 0.2f, 1f), colour(GameObject.Find("Car1").transform));

		CarsTouchSwipe carousel = GameObject.Find("CarsChooser").GetComponent<CarsTouchSwipe>();
		run("wait 1");
		run("key right");
		Assert.Equal(1, carousel.getSelectedCarNumber());
		Assert.False(shown("PlayButton"));
		// A locked car shows its price on UnlockButton in place of PlayButton: 20c for car 1, and
		// a 300 swipe moves on to car 2 at 50c.
		Assert.Equal("20c", text("UnlockButton"));
		run("swipe 300");
		Assert.Equal("50c", text("UnlockButton"));
		run("wait 1");
		// After a second the carousel has settled at local x 20, compared to one decimal place.
		Assert.Equal(20f, carousel.transform.localPosition.x, 1);
		run("swipe -300");
		// The -300 swipe and the left key go back to car 0, which is unlocked, so PlayButton
		// returns.
		run("key left");
		Assert.Equal(0, carousel.getSelectedCarNumber());
		Assert.True(shown("PlayButton"));

		run("tap BackButton");
		Assert.Equal(GameManager.State.EndScreen, manager.getState());
		Assert.False(shown("CarsChooser"));
	}

	[Fact]
	public void Buying_a_car_spends_its_price_only_when_credits_suffice_and_the_random_unlock_spends_50()
	{
		PlayerPrefs.SetInt("credits", 90);
		Host.launch();
		crash();
		run("tap CarsButton");
		run("key right");
		// Two presses select car 2, which costs 50, so 90 credits leave 40, and unlockedCar_2 is
		// saved as 1.
		run("key right");
		run("tap UnlockButton");
		Assert.Equal("40", text("CreditsLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlockedCar_2"));
		Assert.True(shown("PlayButton") && shown("UnlockParticle"));
		Assert.Equal(Color.white, colour(GameObject.Find("Car2").transform));

		run("key right");
		// Car 3 costs 100, more than the 40 left, so the tap changes neither the credits nor the
		// saved unlock.
		run("tap UnlockButton");
		Assert.Equal("40", text("CreditsLabel"));
		Assert.Equal(0, PlayerPrefs.GetInt("unlockedCar_3"));
		Assert.Equal("100c", text("UnlockButton"));

		PlayerPrefs.SetInt("credits", 60);
		Host.launch();
		crash();
		run("tap CarsButton");
		// The random unlock takes 50 of the 60 credits and hides BackButton while it runs. After 4
		// s the selection must equal randomizedCarNumber and be saved as unlocked.
		run("tap RandomizeButton");
		Assert.Equal("10", text("CreditsLabel"));
		Assert.False(shown("BackButton"));
		run("wait 4");
		CarsTouchSwipe carousel = GameObject.Find("CarsChooser").GetComponent<CarsTouchSwipe>();
		int won = carousel.getSelectedCarNumber();
		Assert.Equal(field<int>(carousel, "randomizedCarNumber"), won);
		Assert.Equal(1, PlayerPrefs.GetInt("unlockedCar_" + won));
		Assert.True(shown("BackButton") && shown("PlayButton"));
		// With only 10 credits left, a second random unlock spends nothing.
		run("tap RandomizeButton");
		Assert.Equal("10", text("CreditsLabel"));
	}

	[Fact]
	public void Picking_a_car_saves_it_swaps_the_model_and_the_next_launch_starts_with_it()
	{
		// Car 1 is unlocked in advance, so PlayButton is offered when it is selected.
		PlayerPrefs.SetInt("unlockedCar_1", 1);
		Host.launch();
		crash();
		run("tap CarsButton");
		run("key right");
		run("tap PlayButton");
		Assert.Equal(GameManager.State.Ready, manager.getState());
		Assert.Equal("CarModel1(Clone)", model.gameObject.name);
		Assert.Equal(1, PlayerPrefs.GetInt("pickedCarNumber"));

		Host.launch();
		// A fresh launch reads pickedCarNumber 1 and builds the same model.
		Assert.Equal("CarModel1(Clone)", model.gameObject.name);
	}

	[Fact]
	public void Settings_toggle_save_and_apply_now_and_on_the_next_launch()
	{
		Host.launch();
		crash();
		run("tap SettingsButton");
		Assert.Equal(GameManager.State.EndScreenSettings, manager.getState());
		Light light = GameObject.Find("Light").GetComponent<Light>();
		AudioSource ui = GameObject.Find("UIAudio").GetComponent<AudioSource>();
		AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
		// The defaults are hard shadows, a UI volume of 0.64 and a music volume of 0.27.
		Assert.True(light.shadows == LightShadows.Hard && ui.volume == 0.64f && music.volume == 0.27f);

		run("tap ShadowsOption");
		run("tap SoundOption");
		run("tap MusicOption");
		Assert.Equal("Shadows: off", text("ShadowsOption"));
		Assert.True(PlayerPrefs.GetInt("shadowsTurnedOff") == 1 && PlayerPrefs.GetInt("soundTurnedOff") == 1 && PlayerPrefs.GetInt("musicTurnedOff") == 1);
		Assert.True(light.shadows == LightShadows.None && ui.volume == 0f && music.volume == 0f);
		Assert.True(Settings.isSoundDisabled());
		// The UI click still starts at volume 0; the AudioSource stub counts a started clip as
		// playing for one second of game time.
		Assert.True(ui.isPlaying);

		run("tap ShadowsOption");
		Assert.Equal("Shadows: on", text("ShadowsOption"));
		Assert.True(PlayerPrefs.GetInt("shadowsTurnedOff") == 0 && light.shadows == LightShadows.Hard);
		run("tap BackButton");
		Assert.Equal(GameManager.State.EndScreen, manager.getState());

		// Shadows were switched back on while sound and music stayed off, and the next launch must
		// apply exactly those saved choices.
		Host.launch();
		Assert.Equal(LightShadows.Hard, GameObject.Find("Light").GetComponent<Light>().shadows);
		Assert.Equal(0f, GameObject.Find("UIAudio").GetComponent<AudioSource>().volume);
		Assert.Equal(0f, GameObject.Find("Music").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void Watching_a_video_adds_the_reward_and_hides_its_button()
	{
		Host.launch();
		crash();
		Assert.True(shown("WatchVideoButton"));
		// printed captures console output during the tap, which must log exactly this line and pay
		// 10 credits.
		Assert.Equal("[Unity Ads] video ad shown", printed(() => run("tap WatchVideoButton")));
		Assert.Equal("10", text("CreditsLabel"));
		Assert.Equal(10, PlayerPrefs.GetInt("credits"));
		Assert.False(shown("WatchVideoButton"));
	}

	[Fact]
	public void Effects_pool_hands_out_idle_effects_until_all_are_busy_and_prefs_last_across_launches()
	{
		Host.launch();
		EffectsPool pool = GameObject.Find("EffectsPool").GetComponent<EffectsPool>();
		// Four rounds each take an engine smoke and an explosion and set them playing; after that
		// the pool has none idle and returns null.
		for (int i = 0; i < 4; i++)
		{
			ParticleSystem smoke = pool.getEngineSmoke();
			smoke.gameObject.SetActive(true);
			smoke.Play();
			pool.getExplosion().Play();
		}
		Assert.Null(pool.getEngineSmoke());
		Assert.Null(pool.getExplosion());
		Assert.NotNull(GameObject.Find("GarbageCollect").GetComponent<GarbageCollect>());

		crash();
		string record = text("EndRecordLabel");
		// Credits written between launches and the record saved by the crash must both show on the
		// next Ready screen.
		PlayerPrefs.SetInt("credits", 5);
		Host.launch();
		Assert.Equal(record, text("RecordLabel"));
		Assert.Equal("5", text("CreditsLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt("ad_rotation"));
	}
}
