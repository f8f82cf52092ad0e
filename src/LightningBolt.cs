/*
 * Draws a jittering bolt from this object to target. It lays a fixed set of particles along the
 * line between them and shakes them with Perlin noise each frame; Start emits them once and Update
 * only repositions them.
 */
using UnityEngine;

public class LightningBolt : MonoBehaviour
{
    public Transform target;
    public int zigs = 100;
    public float speed = 1f;
    public float scale = 1f;

    Perlin noise;
    float oneOverZigs;

    private Particle[] particles;

    void Start()
    {
        // Precomputed step so particle i sits at fraction i/zigs; with zigs 100, particle 50 is at
        // the midpoint.
        oneOverZigs = 1f / zigs;
        particleEmitter.emit = false;
        particleEmitter.Emit(zigs);
        particles = particleEmitter.particles;
    }

    void Update()
    {
        if (target == null)
            return;

        if (noise == null)
            noise = new Perlin();

        // Each axis uses a different multiplier, so each axis samples the noise at a different
        // time offset.
        float timex = Time.time * speed * 1.14f;
        float timey = Time.time * speed * 1.22f;
        float timez = Time.time * speed * 2.55f;

        for (int i = 0; i < particles.Length; i++)
        {
            Vector3 position = Vector3.Lerp(transform.position, target.position, oneOverZigs * i);
            Vector3 offset = new Vector3(noise.Noise(timex + position.x, timex + position.y, timex + position.z),
                                         noise.Noise(timey + position.x, timey + position.y, timey + position.z),
                                         noise.Noise(timez + position.x, timez + position.y, timez + position.z));
            // The offset is scaled by the same fraction, so the source end stays still and the
            // jitter grows toward target, reaching about scale at the far end.
            position += (offset * scale * (i * oneOverZigs));

            particles[i].position = position;
            particles[i].color = Color.white;
            particles[i].energy = 1f;     
        }

        particleEmitter.particles = particles;
    }
}
