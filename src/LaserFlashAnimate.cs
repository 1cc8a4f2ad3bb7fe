/*
 * Animates a laser beam LineRenderer. Each frame it scrolls the main and _NoiseTex texture
 * offsets, pulses the width, sets the end point to the world target, and scales texture tiling by
 * maxDist. A looping coroutine slowly drifts aniDir, which sets scroll speed and direction, and
 * minWidth, which is the floor of the pulse.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu ("Weapon/Laser Flash Animate")]
public class LaserFlashAnimate : MonoBehaviour {
	Transform _transform;
	LineRenderer _lineRenderer;
	
	public float maxDist { get; set; }
	public Vector3 target { get; set; }
	public float scrollSpeed = 0.3f;
	public float pulseSpeed = 1.0f;
	public float noiseSize = 0.5f;
	public float maxWidth = 0.3f;
	public float minWidth = 0.2f;
    private float aniDir = 1.0f;
    void Start()
    {
        _transform = transform;
        _lineRenderer = GetComponent<LineRenderer>();

        StartCoroutine(ChoseNewAnimationTargetCoroutine());
    }

    System.Collections.IEnumerator ChoseNewAnimationTargetCoroutine()
    {
        while (true)
        {
            // Each step keeps 90% of the old value and adds 10% of a random 0.5 to 1.5, so from
            // 1.0 the next value lies between 0.95 and 1.05.
            aniDir = aniDir * 0.9f + Random.Range(0.5f, 1.5f) * 0.1f;
            yield return null;
            minWidth = minWidth * 0.8f + Random.Range(0.1f, 1f) * 0.2f;
            // 1 + Random.value * 2 - 1 equals Random.value * 2, so the wait is between 0 and 2
            // seconds.
            yield return new WaitForSeconds(1 + Random.value * 2 - 1);
        }
    }


    void Update()
    {
        _lineRenderer.material.mainTextureOffset += Vector2.right * Time.deltaTime * aniDir * scrollSpeed;
        _lineRenderer.material.SetTextureOffset("_NoiseTex", new Vector2(-Time.time * aniDir * scrollSpeed, 0));

        float width = Mathf.PingPong(Time.time * pulseSpeed, 1.0f);
        // The pulse runs from 0 to 1 and is floored at minWidth before scaling, so with minWidth
        // 0.2 and maxWidth 0.3 the width stays between 0.06 and 0.3.
        width = Mathf.Max(minWidth, width) * maxWidth;
        _lineRenderer.SetWidth(width, width);

        _lineRenderer.SetPosition(1, _transform.InverseTransformPoint(target));

        // Tiling grows with maxDist, so the texture repeats more on longer beams; a maxDist of 20
        // gives a horizontal scale of 2.
        _lineRenderer.material.mainTextureScale = new Vector2(0.1f * maxDist, _lineRenderer.material.mainTextureScale.y);
        _lineRenderer.material.SetTextureScale("_NoiseTex", new Vector2(0.1f * maxDist * this.noiseSize, this.noiseSize));
    }
}
