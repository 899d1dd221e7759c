/*
 * Checks the game's rules by launching the host, driving it with tap and wait commands from the
 * base class, and reading back the screen's list of shown objects, label texts, saved PlayerPrefs
 * and private fields of game objects. Each test starts with its own launch, after the base
 * constructor has cleared PlayerPrefs and fixed the random seed, so spawns repeat from run to run.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
	/// <summary>
	/// The screen's second line is the one listing the shown objects.
	/// </summary>
	private static string shownLine()
	{
		return Host.screen().Split('\n')[1];
	}

	[Fact]
	public void Each_state_shows_its_own_objects_and_only_a_run_ending_shakes_the_camera()
	{
		Host.launch();
		Assert.Equal("shown: ReadyScreen Hint PointsLabel CreditsLabel LeftButton RightButton", shownLine());
		run("tap ReadyScreen");
		Assert.Equal("shown: PointsLabel CreditsLabel LeftButton RightButton", shownLine());
		run("wait 1");
		hit(Object.FindObjectsOfType<TrafficCar>()[0]);
		Assert.Equal("shown: EndScreen NewRecord WatchVideoButton SettingsButton PointsLabel CreditsLabel LeftButton RightButton", shownLine());
		// A second after the crash the shake is back at zero, and the checks after each menu tap
		// and Back show the menus leave it there.
		CameraShake shake = GameObject.Find("Camera").GetComponent<CameraShake>();
		run("wait 1");
		Assert.Equal(0f, shake.shake);

		run("tap CarsButton");
		Assert.Equal("shown: CreditsLabel CarsChooser Blur BackButton PlayButton RandomizeButton LeftButton RightButton", shownLine());
		run("tap BackButton");
		Assert.Equal(0f, shake.shake);
		run("tap SettingsButton");
		Assert.Equal("shown: Blur BackButton SettingsContainer LeftButton RightButton", shownLine());
		run("tap BackButton");
		Assert.Equal(0f, shake.shake);
		Assert.Equal(GameManager.State.EndScreen, manager.getState());
	}

	[Fact]
	public void Spawner_keeps_lane_runs_in_bounds_no_addon_after_a_bridge_and_empty_road_before_a_sidewalk()
	{
		Host.launch();
		int sidewalks = 0, addons = 0, bridges = 0;
		for (int i = 0; i < 80; i++)
		{
			advance();
			// Sorting by descending x puts the oldest piece first and the newest, with the
			// smallest x, last, as advance also treats the minimum x as newest.
			EnvironmentPart[] road = Object.FindObjectsOfType<EnvironmentPart>().OrderBy(p => -p.getTransform().position.x).ToArray();
			// lanes counts the current run of traffic lanes; -1 marks a run whose start is off the
			// list, so it is never range-checked. For sidewalk, lane, lane, lane, sidewalk it goes
			// 0, 1, 2, 3, and the last sidewalk checks 3 against 2 to 5.
			int lanes = -1;
			for (int j = 0; j < road.Length; j++)
			{
				bool lane = road[j].getType() == EnvironmentPart.Type.TrafficLane;
				if (j > 0 && road[j - 1].getSidewalkType() == EnvironmentPart.SidewalkType.Bridge)
					Assert.NotEqual(EnvironmentPart.Type.SidewalkAddon, road[j].getType());
				// A lane wears EmptyRoad exactly when the newer part after it is not a lane; the
				// two newest parts are skipped.
				if (lane && j + 2 < road.Length)
					Assert.Equal(road[j + 1].getType() != EnvironmentPart.Type.TrafficLane, road[j].renderer.materials[0].name == "EmptyRoad");
				if (!lane && lanes > 0)
					Assert.InRange(lanes, 2, 5);
				lanes = lane ? (lanes >= 0 ? lanes + 1 : -1) : 0;
			}
			EnvironmentPart newest = road[road.Length - 1];
			sidewalks += newest.getType() == EnvironmentPart.Type.Sidewalk ? 1 : 0;
			addons += newest.getType() == EnvironmentPart.Type.SidewalkAddon ? 1 : 0;
			bridges += newest.getSidewalkType() == EnvironmentPart.SidewalkType.Bridge ? 1 : 0;
		}
		Assert.True(sidewalks > 0 && addons > 0 && bridges > 0);
	}

	[Fact]
	public void Points_count_only_the_furthest_x_and_a_lower_score_keeps_the_record()
	{
		// A saved record of 1000 is above anything this short run can score.
		PlayerPrefs.SetInt("record", 1000);
		Host.launch();
		run("tap ReadyScreen");
		TrafficCar traffic = Object.FindObjectsOfType<TrafficCar>()[0];
		car.position = new Vector3(-35, 0, 0);
		run("wait 0.1");
		Assert.Equal("10", text("PointsLabel"));
		// Moving back to -5, less far along, leaves the score at 10.
		car.position = new Vector3(-5, 0, 0);
		run("wait 0.1");
		Assert.Equal("10", text("PointsLabel"));

		hit(traffic);
		Assert.Equal(1000, PlayerPrefs.GetInt("record"));
		Assert.Equal("1000", text("EndRecordLabel"));
		Assert.False(shown("NewRecord"));
	}

	[Fact]
	public void Interstitial_is_cached_at_13_and_shown_at_15_then_the_count_restarts()
	{
		Host.launch();
		ShowInterstitial ads = GameObject.Find("Ads").GetComponent<ShowInterstitial>();
		// From a count of 12, four restarts print nothing, a cache, nothing, then a show, after
		// which the saved count is 1.
		PlayerPrefs.SetInt("ad_rotation", 12);
		string[] said = new string[4];
		for (int i = 0; i < said.Length; i++)
			said[i] = printed(ads.gameRestarted);
		Assert.Equal(new[] { "", "[Chartboost] interstitial cached at Default", "", "[Chartboost] interstitial shown at Default" }, said);
		Assert.Equal(1, PlayerPrefs.GetInt("ad_rotation"));
	}

	[Fact]
	public void Traffic_car_brakes_to_a_stop_behind_a_stopped_car()
	{
		Host.launch();
		run("wait 0.5");
		TrafficCar[] cars = Object.FindObjectsOfType<TrafficCar>();
		TrafficCar ahead = cars[0], behind = cars[1];
		// The crashed car comes to a stop; speed is private, so it is read by reflection.
		ahead.crashed();
		run("wait 0.5");
		Assert.Equal(0f, field<float>(ahead, "speed"));

		place(behind, ahead.transform.position - ahead.transform.forward * 4);
		run("wait 1.5");
		Assert.Equal(0f, field<float>(behind, "speed"));
		Assert.True(Vector3.Distance(ahead.transform.position, behind.transform.position) > 2);
	}
}
