/*
 * Types a list of text fragments into a UI Text as a coroutine. Each fragment is appended to what
 * is already shown and revealed one character per typingSpeed wait. A fragment's optional
 * pageReveal object stays hidden while it types and is shown once it finishes. Setting
 * InterruptCoroutine stops typing at the next step, jumps to the last page when atLastPage is set,
 * and resets the flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FragmentedText : TextTemplate
{
    public TextEventAndTrigger[] textEvents;

    public override IEnumerator ExecuteText(Text text, int index, float typingSpeed)
    {
        text.text = string.Empty;
        int length = 0;

        for (int i = 0; i < textEvents.Length; i++)
        {
            if (textEvents[i].pageReveal != null)
            {
                textEvents[i].pageReveal.SetActive(false);
            }
            // Later fragments build on the displayed text, including its added newline: after "Hi"
            // shows as "Hi\n", fragment "Yo" gives "Hi\nYo", origin 5-2=3, and steps "Hi\n",
            // "Hi\nY", "Hi\nYo".
            var currentFragmentedPart = i > 0 ? text.text + textEvents[i].text : textEvents[i].text;

            length = textEvents[i].text.Length;
            for (int shownChars = 0; shownChars <= length; shownChars++)
            {
                int currentOriginCharacter = currentFragmentedPart.Length - length;
                currentText = currentFragmentedPart.Substring(0, currentOriginCharacter + shownChars);
                // An interrupt exits before the reveal step, so the current fragment's pageReveal
                // stays hidden.
                if (InterruptCoroutine)
                {
                    if (atLastPage)
                    {
                        ShowLastPage(text);
                    }
                    InterruptCoroutine = false;
                    yield break;
                }
                if (text != null) text.text = currentText + "\n";
                yield return new WaitForSeconds(typingSpeed);
            }
            if (textEvents[i].pageReveal != null)
            {
                textEvents[i].pageReveal.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each pass overwrites the text, so it ends holding only the final fragment's text; an empty
    /// array leaves it unchanged.
    /// </summary>
    public override void ShowLastPage(Text text)
    {
        for (int i = 0; i < textEvents.Length; i++)
        {
            text.text = textEvents[i].text;
        }
    }
}
