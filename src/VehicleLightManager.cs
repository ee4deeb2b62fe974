/*
 * Controls two vehicle effects: a nitro particle system started and stopped on demand, and a
 * selector light group that blinks twice when SelectorOnOff is called. Awake finds both by path
 * under Visuals. Only one blink coroutine runs at a time, since each call stops the previous one
 * before starting a new one.
 */
using System.Collections;
using UnityEngine;

public class VehicleLightManager : MonoBehaviour
{
    private GameObject lightsParent;
    private ParticleSystem nitroEffect;

    private float signalDuration = 0.1f;

    private IEnumerator instanceIEnum = null;

    private void Awake()
    {
        lightsParent = transform.Find("Visuals/LightProjectors").gameObject;

        nitroEffect = transform.Find("Visuals/NitroSmoke").GetComponent<ParticleSystem>();
        // The particle object is switched on here, and Play and Stop then control its emission.
        nitroEffect.gameObject.SetActive(true);
    }

    public void StartNitro()
    {
        // Stopping first makes Play restart emission from the beginning.
        StopNitro();
        nitroEffect.Play();
    }

    public void StopNitro()
    {
        if (nitroEffect.isEmitting)
        {
            nitroEffect.Stop();
        }
    }

    public void SelectorOnOff()
    {

        // Cancelling a running blink keeps two coroutines from toggling the lights at once, and
        // the new sequence still ends with them off.
        if (instanceIEnum != null)
        {
            StopCoroutine(instanceIEnum);
        }

        instanceIEnum = SelectorEnum();
        StartCoroutine(instanceIEnum);
    }

    private void TurnOnSelector()
    {
        lightsParent.SetActive(true);
    }
    private void TurnOffSelector()
    {
        lightsParent.SetActive(false);
    }

    private IEnumerator SelectorEnum()
    {
        // Waits one frame before the first blink.
        yield return null;

        // Two on/off cycles of 0.1 s each take about 0.4 s and end with the lights off.
        for (int i=0; i<2; i++)
        {
            TurnOnSelector();
            yield return new WaitForSeconds(signalDuration);
            TurnOffSelector();
            yield return new WaitForSeconds(signalDuration);
        }
    }
}
