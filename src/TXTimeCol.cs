/*
 * Advances the particle system each frame by real elapsed time from realtimeSinceStartup, so the
 * effect keeps playing when Time.timeScale is slowed or zero.
 */
using UnityEngine;

public class TXTimeCol  : MonoBehaviour
{

    /// <summary>
    /// 特效 的粒子
    /// </summary>
    ParticleSystem particle;
    double lastTime;


    private void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    void Start()
    {

        lastTime = Time.realtimeSinceStartup;
    }

    void Update()
    {

        float currentTime = Time.realtimeSinceStartup - (float)lastTime;
        // withChildren true also advances child systems; restart false continues from the current
        // state instead of starting over.
        particle.Simulate(currentTime, true, false);
        lastTime = Time.realtimeSinceStartup;
    }

}
