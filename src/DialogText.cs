/*
 * Reveals TextMeshPro text typewriter-style by characters, words or lines, one unit every typeTime
 * seconds, with a typing sound per step. Type starts a reveal, or, if one is running, shows all of
 * it at once and raises OnTypingEnd. When autoContinueTime is above zero, Type cannot cut the
 * reveal short; the finished text stays for that long, then Vanish hides it and OnAutoEnd fires.
 * The first AudioSource on the object serves as the typing sound and the second as the voice.
 */
using System;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
[DisallowMultipleComponent]
public class DialogText : MonoBehaviour
{
    public enum TypewriterStyle { Characters, Words, Lines }
    public TypewriterStyle style;
    public bool skipTyping;
    public bool centerText;
    public float typeTime;
    public float autoContinueTime;
    public AudioClip sfxType;
    public bool useUnscaledTime;

    public TextMeshProUGUI TextMP { get; private set; }
    public bool Typing { get; private set; }
    public AudioSource AudioType { get { return aS[0]; } }
    public AudioSource AudioVoice { get { return aS[1]; } }

    private float typeTimeDefault;
    private float revealTimer;
    private int totalCount;
    private int visibleCount = -1;//sets to zero manually
    private AudioSource[] aS;

    public event Action OnTypingEnd;
    public event Action OnAutoEnd;

    private float TimeTime
    {
        get { return useUnscaledTime ? Time.unscaledTime : Time.time; }
    }

    void Awake()
    {
        TextMP = GetComponent<TextMeshProUGUI>();
        aS = GetComponents<AudioSource>();

        MakeTextVisible(0);
        typeTimeDefault = typeTime;
    }

    void Update()
    {
        if (Typing && TimeTime > revealTimer)
        {
            // revealTimer holds the time of the next step, so with typeTime 0.05 a unit appears
            // every 0.05 seconds, at most one per frame.
            revealTimer = TimeTime + typeTime;
            if (skipTyping)
            {
                // Jumping to totalCount makes the increment below pass it, so the whole text
                // appears on the first step.
                visibleCount = totalCount;
                AudioType.Play();
            }
            MakeTextVisible(++visibleCount);

            if (visibleCount >= totalCount)
            {
                if (autoContinueTime > 0)
                {
                    Typing = false;
                    AudioVoice.clip = null;
                    revealTimer = TimeTime + autoContinueTime;//use auto countdown as next loop time instead
                }
                else { EndTyping(); }
            }
            else { AudioType.Play(); }
        }
        // In auto mode revealTimer now holds the end of the countdown. Vanish resets visibleCount
        // to 0, so this fires once per text.
        if (autoContinueTime > 0 && !Typing && visibleCount >= totalCount && TimeTime > revealTimer)
        {
            Vanish();
            OnAutoEnd?.Invoke();
        }
    }
    public void Type()
    {
        if (Typing) { EndTyping(); }
        else { StartTyping(); }
    }
    public void SetTypeTime(float value)
    {
        // Zero or a negative value restores the typeTime read at Awake.
        typeTime = value > 0 ? value : typeTimeDefault;
    }
    public void Vanish()
    {
        Typing = false;
        MakeTextVisible(visibleCount = 0);
    }

    void StartTyping()
    {
        Typing = true;
        // The mesh is rebuilt first so the textInfo counts match the current text before
        // GetTextCount reads them.
        TextMP.ForceMeshUpdate();
        MakeTextVisible(0);
        totalCount = GetTextCount();
        visibleCount = 0;
        AudioVoice.Play();
        TextMP.alignment = centerText ? TextAlignmentOptions.Center : TextAlignmentOptions.TopLeft;
    }
    void EndTyping()
    {
        if (!Typing || autoContinueTime > 0) { return; }//EndTyping shouldn't be called in auto mode anyway

        Typing = false;
        AudioVoice.clip = null;
        MakeTextVisible(visibleCount = totalCount);

        OnTypingEnd?.Invoke();
    }
    void MakeTextVisible(int amount)
    {
        switch (style)
        {
            case TypewriterStyle.Characters:
                TextMP.maxVisibleCharacters = amount;
                // The two limits not in use are set past their counts, so only the chosen unit
                // limits what shows.
                TextMP.maxVisibleWords = TextMP.textInfo.wordCount + 1;
                TextMP.maxVisibleLines = TextMP.textInfo.lineCount + 1;
                break;
            case TypewriterStyle.Words:
                TextMP.maxVisibleCharacters = TextMP.textInfo.characterCount + 1;
                TextMP.maxVisibleWords = amount;
                TextMP.maxVisibleLines = TextMP.textInfo.lineCount + 1;
                break;
            case TypewriterStyle.Lines:
                TextMP.maxVisibleCharacters = TextMP.textInfo.characterCount + 1;
                TextMP.maxVisibleWords = TextMP.textInfo.wordCount + 1;
                TextMP.maxVisibleLines = amount;
                break;
        }
    }
    int GetTextCount()
    {
        int count = 0;
        switch (style)
        {
            case TypewriterStyle.Characters:
                // The count is one more than TMP's, so 10 characters take 11 steps. The last step
                // shows nothing new, plays no typing sound and ends typing.
                count = TextMP.textInfo.characterCount + 1;
                break;
            case TypewriterStyle.Words:
                count = TextMP.textInfo.wordCount + 1;
                break;
            case TypewriterStyle.Lines:
                count = TextMP.textInfo.lineCount + 1;
                break;
        }
        return count;
    }
}
