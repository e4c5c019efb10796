using UnityEngine;

/// <summary>
/// Blinks at a slot while a hazard is on its way there.
/// </summary>
public class Warning : MonoBehaviour {

    public float blinkTime = 0.3f;

    public SpriteRenderer GetSprite() {
        return GetComponent<SpriteRenderer>();
    }

    public void ShowAnim() {
        CancelInvoke();
        InvokeRepeating("Blink", blinkTime, blinkTime);
    }

    /// <summary>
    /// Also called on warnings that were never shown.
    /// </summary>
    public void HideAnim() {
        CancelInvoke();
        GetSprite().enabled = true;
        gameObject.SetActive(false);
    }

    private void Blink() {
        GetSprite().enabled = !GetSprite().enabled;
    }
}
