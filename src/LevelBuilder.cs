/*
 * Builds a level's scene from a 9×7 grid of integer codes fetched from LevelKeeper, surrounded by
 * a two-cell border of rock tiles. Start scans the grid row by row, turns each code into road,
 * block, rock, start, end, tower or move-point objects, and passes the move and end positions to
 * the scene's PathFinder. Each clickable tile gets the same delegate, and once the whole grid is
 * placed the delegate is told to start the game.
 */
using UnityEngine;

public class LevelBuilder : MonoBehaviour
{
	[SerializeField]
	private GameObject road;
	[SerializeField]
	private GameObject block;
	[SerializeField]
	private GameObject movePoint;
	[SerializeField]
	private GameObject startPoint;
	[SerializeField]
	private GameObject endPoint;
	[SerializeField]
	private GameObject dot;
	[SerializeField]
	private GameObject rock;
	
	/// <summary>
	/// These public fields are read in Start, so the creator must set Delegate, LevelNumber,
	/// LevelPosition and BuildTowersHelper before Start runs.
	/// </summary>
	[System.NonSerialized]
	public ILevelBuilderDelegate Delegate;
	[System.NonSerialized]
	public int LevelNumber;
	[System.NonSerialized]
	public Vector2 LevelPosition;
	[System.NonSerialized]
	public TowersHelper BuildTowersHelper;

	void Start()
	{
		PathFinder pathFinder = GameObject.FindObjectOfType<PathFinder>();
		
		int width = 9;
		int height = 7;
		LevelKeeper levelKeeper = new LevelKeeper();
		int[,] level = levelKeeper.GetLevel(LevelNumber);
		
		float screenHeight = Camera.main.orthographicSize * 2;
		float screenWidth = screenHeight / Screen.height * Screen.width;

		// Turns the given offset into the grid's top-left corner so the grid is centred on it;
		// with an offset of (0,0) the corner is (-4.5, 3.5).
		LevelPosition = new Vector2(-width / 2f + LevelPosition.x, height / 2f - LevelPosition.y);
		Vector3 endPosition = new Vector2(0,0);
		
		int moves = 0;
		// Runs two cells past every edge, so 13×11 cells are placed in all; cell centres sit half
		// a unit in from the corner, so cell (0,0) lands at (-4, 3).
		for (int j = -2; j < height + 2; j++)
		{
			for (int i = -2; i < width + 2; i++)
			{
				Vector3 position = new Vector3(LevelPosition.x + i + 0.5f, LevelPosition.y - j - 0.5f, 0);

				int blockNumber = 0;
				// Border cells are forced to code 2, which is also why the default case can index
				// level safely.
				if( j < 0 || i < 0 || j >= height || i >= width )
				{
					blockNumber = 2;
				}
				else
				{
					blockNumber = level[j, i];
				}
				
				switch ( blockNumber )
				{
					case 0:
					{
						GameObject blockGO = Instantiate(block, position, Quaternion.identity);
						BlockController blockController = blockGO.GetComponent<BlockController>();
						blockController.SetDelegate(Delegate);
						break;
					}
					case 1:
					{
						GameObject roadGO = Instantiate(road, position, Quaternion.identity);
						BlockController blockController = roadGO.GetComponent<BlockController>();
						blockController.SetDelegate(Delegate);
						blockController.SetupCancelClickMode();
						break;
					}
					case 2:
					{
						GameObject blockGO = Instantiate(block, position, Quaternion.identity);
						BlockController blockController = blockGO.GetComponent<BlockController>();
						blockController.SetDelegate(Delegate);
						blockController.SetupCancelClickMode();
						Instantiate(rock, position, Quaternion.identity);
						break;
					}
					// The last digit sets the start marker's rotation in 90° steps; code 12 gives
					// 180°.
					case 10: case 11: case 12: case 13:
					{
						GameObject roadGO = Instantiate(road, position, Quaternion.identity);
						BlockController blockController = roadGO.GetComponent<BlockController>();
						blockController.SetDelegate(Delegate);
						blockController.SetupCancelClickMode();
						Instantiate(startPoint, 
						            position,
						            Quaternion.Euler(new Vector3(0, 0, 90 * (blockNumber - 10))));
						break;
					}
					case 20: case 21: case 22: case 23:
					{
						GameObject roadGO = Instantiate(road, position, Quaternion.identity);
						BlockController blockController = roadGO.GetComponent<BlockController>();
						blockController.SetDelegate(Delegate);
						blockController.SetupCancelClickMode();
						// If several end codes exist, the last one scanned wins; with none,
						// endPosition stays at the origin.
						EndPoint endPointInstance = Instantiate(endPoint, 
						            position,
						            Quaternion.Euler(new Vector3(0, 0, 90 * (blockNumber - 20)))).GetComponent<EndPoint>();
						endPosition = position;
						break;
					}
					case 111: case 112: case 113: case 114: case 115:
					case 121: case 122: case 123: case 124: case 125:
					case 131: case 132: case 133: case 134: case 135:
					case 141: case 142: case 143: case 144: case 145:
					{
						GameObject blockGO = Instantiate(block, position, Quaternion.identity);
						BlockController blockController = blockGO.GetComponent<BlockController>();
						blockController.SetDelegate(Delegate);
						// Code 1TL picks tower type T and upgrade L: 123 gives type (123-100)/10 =
						// 2, and Upgrade gets 123 % 10 = 3.
						GameObject towerGO = BuildTowersHelper.GetTower((TowerTypes)((blockNumber - 100) / 10), 1);
						towerGO.transform.position = position;

						TowerController towerController = towerGO.GetComponent<TowerController>();
						towerController.Activate();
						towerController.Upgrade(blockNumber % 10);
						towerController.SetTowerBlock(blockController);

						// Links tower and block in both directions so either can find the other.
						blockController.SetTowerController(towerController);
						break;
					}
					default:
					{
						GameObject roadGO = Instantiate(road, position, Quaternion.identity);
						BlockController blockController = roadGO.GetComponent<BlockController>();
						blockController.SetDelegate(Delegate);
						blockController.SetupCancelClickMode();
						// Every code not matched above becomes a move point whose order is its
						// code minus 30, so code 31 gives point 1.
						pathFinder.AddMovePoint(position, level[j, i] - 30);
						moves++;
						break;
					}
				}

				// Offsets a dot to a cell corner for every cell, border included.
				Instantiate(dot, position + new Vector3(0.5f, 0.5f, 0), Quaternion.identity);
			}
		}

		// The end point is ordered one past the move count, so move codes 31 to 33 give points 1
		// to 3 and the end becomes point 4.
		pathFinder.AddMovePoint(endPosition, moves + 1);
		
		Delegate.StartGame(LevelNumber);
	}
}
