/*
 * Jitters its transform around an anchor with DOTween. Each shake mode stores the current local
 * position as the anchor and sets a state. Update calls Shake every frame with that state's radius
 * and time factor, and Shake starts a new eased move only when no earlier move is still running.
 */
using UnityEngine;
using DG.Tweening;

public class ShakeController : MonoBehaviour {
    public bool isLeaving = false;
    public bool isEntering = false;
    private ShakeState state;
    private Vector3 initLocalPosition;
    
    void Awake()
    {
    }

    void Start () {
	
	}

	// Update is called once per frame
	void Update () {
        // Violent uses radius 85 with moves of 0.1 to 0.15 s; normal uses radius 50 with moves of
        // 1 to 1.5 s.
        switch (state)
        {
            case ShakeState.normal:
                Shake(50, 1.0f);
                break;
            case ShakeState.violent:
                Shake(85, 0.1f);
                break;
            case ShakeState.word:
                Shake(10, 2.0f);
                break;
            case ShakeState.stop:
                break;
        }
    }

    private void endToNear()
    {
        isEntering = false;
    }

    private void endToOuter()
    {
        isLeaving = false;
    }

    /// <summary>
    /// Stops new moves only; a move already started still finishes where it was heading.
    /// </summary>
    public void ShakeStop()
    {
        state = ShakeState.stop;
    }

    public void ShakeViolently()
    {
        initLocalPosition = transform.localPosition;
        state = ShakeState.violent;
    }

    public void ShakeNormally()
    {
        initLocalPosition = transform.localPosition;
        state = ShakeState.normal;
    }

    public void ShakeWord()
    {
        initLocalPosition = transform.localPosition;
        state = ShakeState.word;
    }

    private void Shake(float r, float durationFix)
    {
        float radius = r;

        // A return lands within ±0.2 radius of the anchor on each axis, and a small move within
        // ±0.5 radius.
        float nearRadius = radius * 0.2f;
        float backRadius = radius * 0.5f;

        Vector3 shakeNearOffset = new Vector3(Random.value * nearRadius * 2 - nearRadius, Random.value * nearRadius * 2 - nearRadius);
        Vector3 shakeOuterOffset;
        Vector3 shakeBackOffset;

        float shakeDuration;

        var dirX = Random.value > 0.5f ? 1 : -1;
        var dirY = Random.value > 0.5f ? 1 : -1;
        float rdX = Random.value;

        // Outer target: 10% of the time both axes lie 1 to 1.1 radius out; otherwise one random
        // axis does and the other falls anywhere up to the radius.
        if (rdX < 0.1f)
        {
            shakeOuterOffset = new Vector3((Random.value * radius * 0.1f + 1 * radius) * dirX, (Random.value * radius  * 0.1f + 1 * radius) * dirY);
        }
        else if (rdX < 0.55f)
        {
            shakeOuterOffset = new Vector3((Random.value * radius) * dirX, (Random.value * radius * 0.1f + 1 * radius) * dirY);
        }
        else
        {
            shakeOuterOffset = new Vector3((Random.value * radius * 0.1f + 1 * radius) * dirX, (Random.value * radius) * dirY);
        }

        shakeBackOffset = new Vector3(Random.value * backRadius * 2 - backRadius, Random.value * backRadius * 2 - backRadius);
        shakeDuration = (Random.value * 0.5f + 1) * durationFix;

        // Once the object is at least a radius from the anchor, the next move heads back near it;
        // an outer move always lands that far out, so a return follows it.
        if (Vector3.Distance(transform.localPosition, initLocalPosition) >= radius)
        {
            if (!isEntering && !isLeaving)
            {
                transform.DOLocalMove(initLocalPosition + shakeNearOffset, shakeDuration).OnComplete(()=> { endToNear(); }).SetEase(Ease.InOutSine);
                isEntering = true;
            }
        }
        else
        {
            if (!isEntering && !isLeaving)
            {
                // Otherwise 70% of moves are small and 30% go out to the edge.
                if (Random.value < 0.7f)
                {
                    transform.DOLocalMove(initLocalPosition + shakeBackOffset, shakeDuration).OnComplete(() => { endToOuter(); }).SetEase(Ease.InOutSine);
                }
                else
                {
                    transform.DOLocalMove(initLocalPosition + shakeOuterOffset, shakeDuration).OnComplete(() => { endToOuter(); }).SetEase(Ease.InOutSine);
                }

                isLeaving = true;
            }
        }
    }
}
