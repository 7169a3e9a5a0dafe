/*
 * Plays one sound at a time from the manager's child objects, reached through a static instance
 * set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;
    public static SoundManager Instance { get { return instance; } }
    [SerializeField] private List<Transform> Sounds = new List<Transform>();
    private void Awake()
    {
        instance = this;
        foreach (Transform child in transform)
        {
            Sounds.Add(child);
            print(child);
        }
    }
    public void PlaySound(int sound)
    {
        foreach (Transform s in Sounds)
        {
            s.GetComponent<AudioSource>().Stop();
        }
        // The index follows list order; every other sound is stopped first.
        Sounds[sound].GetComponent<AudioSource>().Play();
    }
}
