/*
 * Fades the screen to a colour, loads a scene and fades back. It lives on a persistent object so
 * that it survives the load, and counts unscaled time since the game may be paused.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAnimator : MonoBehaviour {

    private static SceneAnimator instance;

    private SpriteRenderer spriteRenderer;
    private bool fading;

    public static bool isFading {
        get { return instance != null && instance.fading; }
    }

    // A request made during a fade replaces it.
    public static void loadLevel(int sceneBuildIndex, float fadeOutSeconds, float fadeInSeconds, Color colour) {
        if (instance == null) {
            GameObject animatorObject = new GameObject("SceneAnimator");
            SpriteRenderer renderer = animatorObject.AddComponent<SpriteRenderer>();
            renderer.sprite = Resources.Load<Sprite>("gfx/fade");
            instance = animatorObject.AddComponent<SceneAnimator>();
            instance.spriteRenderer = renderer;
            DontDestroyOnLoad(animatorObject);
        }

        instance.StopAllCoroutines();
        instance.fading = true;
        instance.StartCoroutine(instance.fadeAndLoad(sceneBuildIndex, fadeOutSeconds, fadeInSeconds, colour));
    }

    private IEnumerator fadeAndLoad(int sceneBuildIndex, float fadeOutSeconds, float fadeInSeconds, Color colour) {
        float elapsed = 0;
        setAlpha(colour, 0);
        while (elapsed < fadeOutSeconds) {
            yield return null;
            elapsed += Time.unscaledDeltaTime;
            setAlpha(colour, Mathf.Clamp(elapsed / fadeOutSeconds, 0, 1));
        }
        setAlpha(colour, 1);

        SceneManager.LoadScene(sceneBuildIndex);
        yield return null;

        elapsed = 0;
        while (elapsed < fadeInSeconds) {
            yield return null;
            elapsed += Time.unscaledDeltaTime;
            setAlpha(colour, Mathf.Clamp(1 - elapsed / fadeInSeconds, 0, 1));
        }
        setAlpha(colour, 0);

        fading = false;
    }

    // Kept in front of the main camera's view, which the sprite covers.
    private void setAlpha(Color colour, float alpha) {
        Camera camera = Camera.main;
        if (camera != null) {
            transform.position = camera.transform.position + new Vector3(0, 0, 1);
        }
        spriteRenderer.color = new Color(colour.r, colour.g, colour.b, alpha);
    }
}
