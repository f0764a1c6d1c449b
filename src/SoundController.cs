/*
 * Plays the tower build, enemy end and shot clips as one-shots on the AudioSource of its own
 * GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundController : MonoBehaviour
{
    [SerializeField] private AudioClip _towerBuildClip;
    [SerializeField] private AudioClip _enemyEndClip;
    [SerializeField] private AudioClip _shotClip;

    public void PlayTowerBuild()
    {
        Play(_towerBuildClip);
    }

    public void PlayEnemyEnd()
    {
        Play(_enemyEndClip);
    }

    public void PlayShot()
    {
        Play(_shotClip);
    }

    private void Play(AudioClip clip)
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
