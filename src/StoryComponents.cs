/*
 * StoryTypeWriting turns its list of TextTemplate components into a queue of coroutines for a
 * caller to run in order. TextTemplate is the base behaviour whose ExecuteText a subclass
 * overrides to type text. TextEventAndTrigger pairs a string with a GameObject to reveal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StoryTypeWriting
{
    public float typingSpeed = 0.1f;
    public float delayBetweenTexts = 3f;
    public List<TextTemplate> textEventsAndTriggerStory;
    Text text = null;
    /// <summary>
    /// Each call overwrites the text field with the story's Text. Entries are queued in list order,
    /// so each receives its own list position as its index.
    /// </summary>
    public Queue<IEnumerator> EnlistSequentialQueue(StoryAnimated story)
    {
        text = story.StoryText;
        int numberOfTexts = textEventsAndTriggerStory.Count;

        Queue<IEnumerator> storyTextsQueue = new Queue<IEnumerator>(numberOfTexts);

        for (int i = 0; i < numberOfTexts; i++)
        {
            storyTextsQueue.Enqueue(textEventsAndTriggerStory[i].ExecuteText(text,i,typingSpeed));
        }
        return storyTextsQueue;
    }
}

[System.Serializable]
public class TextTemplate: MonoBehaviour
{
    [HideInInspector] public bool InterruptCoroutine = false;
    [HideInInspector] public bool atLastPage = false;

    protected string currentText = "";


    public virtual IEnumerator ExecuteText(Text text, int index, float typingSpeed)
    {
        // The base version only waits one step and then finishes.
        yield return null;
    }

    public virtual void ShowLastPage(Text text)
    {
        
    }
}

[System.Serializable]
public class TextEventAndTrigger
{
    public string text;
    public GameObject pageReveal;
}
