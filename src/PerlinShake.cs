using System.Collections;
using UnityEngine;
using Util;

/// <summary>
/// Shakes the camera with Perlin noise; the shake fades out over the second half of its duration.
/// </summary>
public class PerlinShake : MonoBehaviour
{
    /// <summary>
    /// Points to the most recently awoken instance.
    /// </summary>
    public static PerlinShake instance;

    public bool test = false;

    public Camera m_camera;

    public float duration = 0.5f;
    public float speed = 1f;

    public float magnitude = 0.1f;

    Vector3 originalCamPos;
    bool shaking = false;

    public void PlayShake(float newDuration = 0.5f, float newSpeed = 1f, float newMagnitude = 0.1f)
    {
        this.duration = newDuration;
        this.speed = newSpeed;
        this.magnitude = newMagnitude;

        // A new shake restarts from scratch; the interrupted one's starting position is put back
        // first.
        if (shaking)
        {
            m_camera.transform.localPosition = originalCamPos;
        }
        StopAllCoroutines();
        StartCoroutine("Shake");
    }

    void Awake()
    {
        instance = this;
    }

    IEnumerator Shake()
    {
        float elapsed = 0.0f;

        originalCamPos = m_camera.transform.localPosition;
        shaking = true;

        // A random offset into the noise field keeps shakes from repeating.
        float randomStart = Random.Range(-1000.0f, 1000.0f);

        while (elapsed < duration)
        {

            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;

            // We want to reduce the shake from full power to 0 starting halfway through
            float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

            // Calculate the noise parameter starting randomly and going as fast as speed allows
            float alpha = randomStart + speed * percentComplete;

            // map noise to [-1, 1]
            float x = Noise.GetNoise(alpha, 0, 0) * 2.0f - 1.0f;
            float y = Noise.GetNoise(0, alpha, 0) * 2.0f - 1.0f;

            x *= magnitude * damper;
            y *= magnitude * damper;

            // x and y are replaced outright rather than offset, so the shake is centred on local
            // (0, 0).
            m_camera.transform.localPosition = new Vector3(x, y, originalCamPos.z);

            yield return null;
        }

        // The exact starting position is restored when the coroutine finishes (or a new shake
        // interrupts it).
        m_camera.transform.localPosition = originalCamPos;
        shaking = false;
    }
}
