using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The menu's level buttons: Level1 to Level40 are children of this object.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    void Start()
    {
        int levelFinished = GameData.GetData(DataKey.LevelFinished);
        int totalStars = GameData.GetData(DataKey.TotalStars);

        for (int number = 1; number <= 40; number++)
        {
            // The rule of GameController.NextLevelClicked: the next level in order, once its stars
            // are earned.
            int starsNeeded = Constants.GetStarsNeededForLevel(number);
            if (number <= levelFinished + 1 && starsNeeded <= totalStars)
            {
                GetLevelButton(number).Unlock(number, GameData.GetData(DataKey.LevelStars, number));
            }
            else
            {
                GetLevelButton(number).Lock(number, starsNeeded);
            }
        }

        GetLevelButton(GameController.SelectedLevel).SetSelected(true);
    }

    public void LevelButtonClicked(int number)
    {
        GameController.SelectedLevel = number;
        SceneManager.LoadScene("Game");
    }

    private LevelButtonController GetLevelButton(int number)
    {
        return transform.Find("Level" + number).GetComponent<LevelButtonController>();
    }
}
