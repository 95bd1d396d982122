/*
 * Fires a two-second particle burst at the finish line each time a level is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class emitParticles : MonoBehaviour
{
    private ParticleSystem ps;
    private Subscription<LevelClearedEvent> level_cleared_event_subscription;

    // Start is called before the first frame update
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
        // Stopped at once, so nothing is emitted until a level is cleared.
        ps.Stop();

        level_cleared_event_subscription = EventBus.Subscribe<LevelClearedEvent>(_OnLevelCleared);
    }

    private void _OnLevelCleared(LevelClearedEvent e)
    {
        // Moves this object to the finish line first, so the burst appears there.
        gameObject.transform.position = e.finishLinePos;
        // The argument is the burst length in seconds: the coroutine calls Play, waits 2 seconds,
        // then calls Stop.
        StartCoroutine(FireworkExplosion(2));
    }

    private IEnumerator FireworkExplosion(float dur)
    {
        // start off
        ps.Play();

        // wait
        yield return new WaitForSeconds(dur);

        // stop the particle system
        ps.Stop();
    }

    private void OnDestroy()
    {
        EventBus.Unsubscribe<LevelClearedEvent>(level_cleared_event_subscription);
    }
}
