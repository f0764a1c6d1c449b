/*
 * Animates the stars on the level-won screen: Setup stores the star count and shows the level
 * number, then Start plays each star's ScaleIn animation 0.6 seconds apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinGameScreenController : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // Setup must run before this, otherwise the count is still 0 and no star animates.
        StartCoroutine (StartAnimations (_starsCount));
    }

    private IEnumerator StartAnimations(int starsScored)
    {
        int starsAnimated = 0;
        while (starsAnimated < starsScored) {
            Animator anim = _stars [starsAnimated].GetComponentInChildren<Animator> ();
            anim.Play ("ScaleIn");
            starsAnimated++;
            yield return new WaitForSeconds (0.6f);
        }
    }

    #region Public methods

    public void Setup(int starsCount, int levelNumber)
    {
        _starsCount = starsCount;
        _levelText.text = levelNumber.ToString ();
    }

    #endregion

    [SerializeField]
    private GameObject[] _stars;
    [SerializeField]
    private Text _levelText;
    private int _starsCount;
}
