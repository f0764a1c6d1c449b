/*
 * Holds per-level stat and price tables for four tower types and spawns tower prefabs. The static
 * getters take a level from 1 to 5, read index level minus one from the matching table, and return
 * zero for any type outside these four. GetTower instead clones the prefab assigned in the
 * inspector and does not read its level argument.
 */
using UnityEngine;

public class TowersHelper : MonoBehaviour {

	/// <summary>
	/// Each table has five entries, one per level, and index 0 holds level 1.
	/// </summary>
	private static float[] SIMPLE_DAMAGES = { 4, 8, 15, 24, 34 };
	private static float[] SIMPLE_RANGES = { 2.0f, 2.1f, 2.2f, 2.3f, 2.4f };
	private static float[] SIMPLE_FIRE_DELAYS = { 0.8f, 0.75f, 0.7f, 0.65f, 0.6f };
	private static int[] SIMPLE_PRICES = { 45, 65, 145, 245, 370 };

	private static float[] SPLASH_DAMAGES = { 4, 6, 11, 19, 30 };
	private static float[] SPLASH_RANGES = { 2.0f, 2.05f, 2.1f, 2.15f, 2.2f };
	private static float[] SPLASH_FIRE_DELAYS = { 1.0f, 1.1f, 1.2f, 1.3f, 1.4f };
	private static int[] SPLASH_PRICES = { 140, 70, 180, 290, 410 };

	private static float[] FROST_DAMAGES = { 2, 4, 6, 8, 10 };
	private static float[] FROST_RANGES = { 2.0f, 2.05f, 2.1f, 2.15f, 2.2f };
	private static float[] FROST_FIRE_DELAYS = { 2.1f, 1.8f, 1.5f, 1.2f, 0.9f };
	private static int[] FROST_PRICES = { 160, 120, 240, 390, 670 };

	private static float[] SNIPER_DAMAGES = { 60, 80, 105, 130, 160 };
	private static float[] SNIPER_RANGES = { 3.0f, 3.3f, 3.6f, 3.9f, 4.2f };
	private static float[] SNIPER_FIRE_DELAYS = { 1.8f, 1.75f, 1.7f, 1.65f, 1.6f };
	private static int[] SNIPER_PRICES = { 680, 480, 730, 980, 1430 };

	[Header("Simple Tower")]
	[SerializeField] private GameObject simpleTower;
	[Header("Splash Tower")]
	[SerializeField] private GameObject splashTower;
	[Header("Frost Tower")]
	[SerializeField] private GameObject frostTower;
	[Header("Sniper Tower")]
	[SerializeField] private GameObject sniperTower;

	/// <summary>
	/// A level outside 1 to 5 indexes past the table and throws IndexOutOfRangeException. For
	/// example, Sniper level 3 returns SNIPER_DAMAGES[2], which is 105.
	/// </summary>
	public static float GetDamage(TowerTypes type, int level) {
		switch (type) {
			case TowerTypes.Simple:
				return SIMPLE_DAMAGES[level - 1];
			case TowerTypes.Splash:
				return SPLASH_DAMAGES[level - 1];
			case TowerTypes.Frost:
				return FROST_DAMAGES[level - 1];
			case TowerTypes.Sniper:
				return SNIPER_DAMAGES[level - 1];
			default:
				return 0.0f;
		}
	}

	public static float GetRange(TowerTypes type, int level) {
		switch (type) {
			case TowerTypes.Simple:
				return SIMPLE_RANGES[level - 1];
			case TowerTypes.Splash:
				return SPLASH_RANGES[level - 1];
			case TowerTypes.Frost:
				return FROST_RANGES[level - 1];
			case TowerTypes.Sniper:
				return SNIPER_RANGES[level - 1];
			default:
				return 0.0f;
		}
	}

	/// <summary>
	/// Splash delays rise with level, while the other three types' delays fall.
	/// </summary>
	public static float GetFireDelay(TowerTypes type, int level) {
		switch (type) {
			case TowerTypes.Simple:
				return SIMPLE_FIRE_DELAYS[level - 1];
			case TowerTypes.Splash:
				return SPLASH_FIRE_DELAYS[level - 1];
			case TowerTypes.Frost:
				return FROST_FIRE_DELAYS[level - 1];
			case TowerTypes.Sniper:
				return SNIPER_FIRE_DELAYS[level - 1];
			default:
				return 0.0f;
		}
	}

	public static int GetPrice(TowerTypes type, int level) {
		// Unlike the other getters, a level above 5 yields price 0 instead of throwing, but a
		// level of 0 or below still gives a negative index and throws. For example, Frost level 6
		// gives index 5, which is not below Length 5, so the result is 0.
		int levelIndex = level - 1;
		switch (type) {
			case TowerTypes.Simple:
				return levelIndex<SIMPLE_PRICES.Length? SIMPLE_PRICES[levelIndex] : 0;
			case TowerTypes.Splash:
				return levelIndex < SPLASH_PRICES.Length ? SPLASH_PRICES[levelIndex]:0;
			case TowerTypes.Frost:
				return levelIndex < FROST_PRICES.Length ? FROST_PRICES[levelIndex] : 0;
			case TowerTypes.Sniper:
				return levelIndex < SNIPER_PRICES.Length ?SNIPER_PRICES[levelIndex] : 0;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Returns a new instance of the serialized prefab for the type, or null for any other type;
	/// the level argument is not used here.
	/// </summary>
	public GameObject GetTower(TowerTypes type, int level) 
	{
		GameObject tower = null;
		switch (type) {
			case TowerTypes.Simple:
				tower = Instantiate(simpleTower);
				break;
			case TowerTypes.Splash:
				tower = Instantiate(splashTower);
				break;
			case TowerTypes.Frost:
				tower = Instantiate(frostTower);
				break;
			case TowerTypes.Sniper:
				tower = Instantiate(sniperTower);
				break;
			default:
				return null;
		}
		return tower;
	}
}
