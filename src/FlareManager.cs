/*
 * Gathers one ParticleSystem per child, all stopped in Awake, and plays them by index. The flag is
 * a single bool shared across all flares.
 */
using UnityEngine;

public class FlareManager : MonoBehaviour
{
    ParticleSystem[] flares = null;

    /// <summary>
    /// Set by PlayFlare and cleared by any StopFlare, so StopFlares skips stopping when the last
    /// call was StopFlare(i).
    /// </summary>
    bool flareActive = false;

    public bool FlareActive { get => flareActive; }

    void Awake()
    {
        flares = new ParticleSystem[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            flares[i] = transform.GetChild(i).GetComponent<ParticleSystem>();
            StopFlare(i);
        }
    }

    public void PlayFlare(int index)
    {
        StopFlares();

        flares[index].Play();
        flareActive = true;
    }

    /// <summary>
    /// Requires at least two children. Moves flare 0 right and flare 1 left by amount along world
    /// x.
    /// </summary>
    public void EnlargeFlareLocations(float amount)
    {
        flares[0].transform.position += new Vector3(amount, 0, 0);
        flares[1].transform.position -= new Vector3(amount, 0, 0);
    }

    public void StopFlare(int index)
    {
        flares[index].Stop();
        flareActive = false;
    }

    public void StopFlares()
    {
        if (flareActive)
        {
        for (int i = 0; i < flares.Length; i++)
        {
            StopFlare(i);
        }
        }
    }
}
