/*
 * Scene singleton that runs the screen fade through a CanvasGroup and reports whether a fade or
 * the achievement display is still in progress. Only one fade animates at a time, because
 * StartFade stops any running fade before starting a new coroutine. The fading and
 * achievmentsShowing flags are what EffectsIsExist and WaitForEndEffects poll every frame.
 */
using System.Collections;
using UnityEngine;

// Затемнение экрана между сценами и показ полученных достижений
public class EffectsManager : LocalSingletonBehaviour<EffectsManager>
{
    [SerializeField] private CanvasGroup fader;
    [SerializeField] private float durationFade = 0.5f;

    private Coroutine coroutineFade;
    private bool fading;
    private bool achievmentsShowing;

    #region Fade
    // экран темнеет
    public void StartFadeIn()
    {
        StartFade(1f);
    }

    // экран светлеет
    public void StartFadeOut()
    {
        StartFade(0f);
    }

    // экран тёмный сразу
    public void StartForceIn()
    {
        StopFade();
        fader.alpha = 1f;
        fader.blocksRaycasts = true;
    }

    void StartFade(float target)
    {
        StopFade();
        coroutineFade = StartCoroutine(Fade(target));
    }

    void StopFade()
    {
        if (coroutineFade != null)
        {
            StopCoroutine(coroutineFade);
        }
        // The flag is cleared here because a stopped Fade coroutine never reaches its own reset.
        fading = false;
    }

    IEnumerator Fade(float target)
    {
        fading = true;
        fader.blocksRaycasts = true;
        while (fader.alpha != target)
        {
            // MoveTowards steps alpha by deltaTime/durationFade, so a full 0-to-1 fade takes
            // durationFade seconds. With 0.5 s at 60 fps, each frame moves about 0.033, and the
            // last step lands exactly on target, which ends the != loop.
            fader.alpha = Mathf.MoveTowards(fader.alpha, target, Time.deltaTime / durationFade);
            yield return null;
        }
        // Input stays blocked only when the screen ends dark; fading out to 0 lets clicks through
        // again.
        fader.blocksRaycasts = target > 0f;
        fading = false;
    }
    #endregion

    #region Achievments
    public void ShowAchievments()
    {
        StartCoroutine(ShowAchievmentsCoroutine());
    }

    IEnumerator ShowAchievmentsCoroutine()
    {
        achievmentsShowing = true;
        yield return LocalSingletonBehaviour<AchievementManager>.I.StartShowAchievements();
        achievmentsShowing = false;
    }
    #endregion

    // идёт ли затемнение, а с includeAchievements - и показ достижений
    public bool EffectsIsExist(bool includeAchievements)
    {
        return fading || (includeAchievements && achievmentsShowing);
    }

    public IEnumerator WaitForEndEffects(bool includeAchievements)
    {
        while (EffectsIsExist(includeAchievements))
        {
            yield return null;
        }
    }
}
