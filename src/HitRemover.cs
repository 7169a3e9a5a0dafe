/*
 * Destroys its hit marker half a second after creation, whatever the animation's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitRemover : MonoBehaviour
{
    void Awake()
    {
        StartCoroutine(KillOnAnimationEnd());
    }

    IEnumerator KillOnAnimationEnd()
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(this.gameObject);
    }
}
