using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the example does. The engine's state is shared, so each test starts from
/// cleared PlayerPrefs and a fixed random seed.
/// </summary>
public abstract class Play
{
	protected Play()
	{
		PlayerPrefs.DeleteAll();
		Random.seed = 7;
	}

	protected static void run(string command)
	{
		Assert.Null(Host.command(command));
	}

	protected static GameManager manager
	{
		get { return GameObject.Find("GameManager").GetComponent<GameManager>(); }
	}

	protected static Transform car
	{
		get { return GameObject.Find("Player").transform; }
	}

	protected static PlayerVisuals model
	{
		get { return car.GetComponentsInChildren<PlayerVisuals>()[0]; }
	}

	protected static string text(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	protected static bool shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	protected static T field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	/// <summary>
	/// What the action prints, as the ad stand-ins do.
	/// </summary>
	protected static string printed(System.Action action)
	{
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter output = new System.IO.StringWriter();
		System.Console.SetOut(output);
		action();
		System.Console.SetOut(console);
		return output.ToString().Trim();
	}

	protected static Color colour(Component c)
	{
		return c.renderer.materials[0].color;
	}

	/// <summary>
	/// Moves an object by turning it off and on, as the game's pools do.
	/// </summary>
	protected static void place(Component c, Vector3 position)
	{
		c.gameObject.SetActive(false);
		c.transform.position = position;
		c.gameObject.SetActive(true);
	}

	/// <summary>
	/// Starts a run and puts a traffic car in the car's way; returns it once the run has ended.
	/// </summary>
	protected static TrafficCar crash()
	{
		run("tap ReadyScreen");
		run("wait 1");
		return hit(Object.FindObjectsOfType<TrafficCar>()[0]);
	}

	protected static TrafficCar hit(TrafficCar traffic)
	{
		place(traffic, car.position + new Vector3(-4, 0, 0));
		for (int i = 0; i < 120 && manager.getState() == GameManager.State.Playing; i++)
			Engine.Frame();
		Assert.Equal(GameManager.State.EndScreen, manager.getState());
		return traffic;
	}

	/// <summary>
	/// On the Ready screen, keeps the frozen car far ahead of the road, off the traffic, so that
	/// the spawner recycles a piece on each of its checks.
	/// </summary>
	protected static void advance()
	{
		float newest = Object.FindObjectsOfType<EnvironmentPart>().Min(p => p.getTransform().position.x);
		car.position = new Vector3(newest + 25, 0, 100);
		run("wait 0.35");
	}
}
