/*
 * Restart an NGUI TweenColor from its beginning, so each call replays the fade; FadeTo sets both
 * colors first, and Play(true) runs forward.
 */
using UnityEngine;

public static class TweenColorExt
{
    public static void FadeTo(this TweenColor fadeSprite, Color fadeFrom, Color fadeTo)
    {
        fadeSprite.to = fadeTo;
        fadeSprite.from = fadeFrom;

        fadeSprite.ResetToBeginning();
        fadeSprite.Play(true);
    }

    public static void Fade(this TweenColor fadeSprite)
    {
        fadeSprite.ResetToBeginning();
        fadeSprite.Play(true);
    }
}
