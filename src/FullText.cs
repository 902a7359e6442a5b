/*
 * Types one fragment's text into a UI Text as a coroutine, one character per typingSpeed wait. Its
 * optional pageReveal object stays hidden while typing and is shown at the end. An interrupt stops
 * early, shows the whole text when atLastPage is set, and clears the flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class FullText : TextTemplate
{
    public TextEventAndTrigger fullText;

    public override IEnumerator ExecuteText(Text text, int index, float typingSpeed)
    {
        if (fullText.pageReveal != null)
        {
            fullText.pageReveal.SetActive(false);
        }

        int length = fullText.text.Length;
        // For "abc" this shows "", "a", "ab", "abc", waiting after each of the four steps.
        for (int shownChars = 0; shownChars <= length; shownChars++)
        {
            // Checked before each step; leaving here skips the final reveal, so pageReveal stays
            // hidden.
            if (InterruptCoroutine)
            {
                if (atLastPage)
                {
                    ShowLastPage(text);
                }
                InterruptCoroutine = false;
                yield break;
            }

            currentText = fullText.text.Substring(0, shownChars);

            if (text != null) text.text = currentText;

            yield return new WaitForSeconds(typingSpeed);
        }

        if (fullText.pageReveal != null)
        {
            fullText.pageReveal.SetActive(true);
        }
    }

    public override void ShowLastPage(Text text)
    {
        // Every pass assigns the same full text, so the result is fullText.text.
        for (int i = 0; i <= fullText.text.Length; i++)
        {
            text.text = fullText.text;
        }
    }
}
