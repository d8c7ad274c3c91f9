/*
 * Fades this object's Image from transparent to fadeColor over fadeLength seconds, and always ends
 * exactly on fadeColor. For example, with a length of 2, alpha is about 0.5 after one second, and
 * a length of 0 sets the colour at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelLoadFade : MonoBehaviour {

    public void FadeAndLoadLevel(Color fadeColor, float fadeLength, bool fadeIn) {
        StartCoroutine(Fade(GetComponent<Image>(), fadeColor, fadeLength));
    }

    IEnumerator Fade(Image image, Color fadeColor, float fadeLength) {
        for (float t = 0; t < fadeLength; t += Time.deltaTime) {
            image.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, t / fadeLength);
            yield return null;
        }
        image.color = fadeColor;
    }
}
