using UnityEngine;

/// <summary>
/// A cell of the level that passes clicks on to its delegate. Free blocks take towers; road and rock
/// cells are in cancel mode.
/// </summary>
public class BlockController : MonoBehaviour, ITowerBlock
{
    private LevelBlockDelegate _delegate;
    private bool _cancelClickMode;
    private TowerController _towerController;

    public void SetDelegate(LevelBlockDelegate blockDelegate)
    {
        _delegate = blockDelegate;
    }

    public void SetupCancelClickMode()
    {
        _cancelClickMode = true;
    }

    public void SetTowerController(TowerController towerController)
    {
        _towerController = towerController;
    }

    public void TowerWasDestroyed()
    {
        _towerController = null;
    }

    void OnMouseDown()
    {
        if (_cancelClickMode)
        {
            _delegate.CancelModeLevelBlockClicked();
        }
        else if (_towerController != null)
        {
            // A second click on a preview tower buys it.
            _delegate.SelectTower(_towerController, false);
        }
        else
        {
            GameObject tower = _delegate.LevelBlockClicked();
            if (tower != null)
            {
                tower.transform.position = transform.position;
                _towerController = tower.GetComponent<TowerController>();
                _towerController.SetTowerBlock(this);
                _delegate.SelectTower(_towerController, true);
            }
        }
    }
}
