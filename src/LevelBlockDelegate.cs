/*
 * Callbacks from a level block for clicks, cancel-mode clicks and tower selection.
 */
using UnityEngine;

public interface LevelBlockDelegate
{
    GameObject LevelBlockClicked();

    void CancelModeLevelBlockClicked();

    void SelectTower(ITower tower, bool firstTime);
}
