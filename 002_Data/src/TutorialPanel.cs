/*
 * Drives a tutorial overlay that shows timed text hints in a panel, plus swipe and double-tap cues
 * drawn with a pool of dot objects under m_swipeDots. DisableAllArrows fills the pool. Swipe and
 * DoubleTap each take a dot from the end of m_inactiveDots and return it when their tweens end, so
 * with an empty pool a cue shows only its exclamation image. DisplayMessage keeps one coroutine at
 * a time, which shows the panel and later hides it along with any exclamation images.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanel : newMenuScript
{
    public GameObject panel;
    public Text message;
    public GameObject m_swipeDots;
    public Vector2 m_topPosition;
    public Vector2 m_bottomPosition;
    public Vector2 m_leftPosition;
    public Vector2 m_rightPosition;
    public Transform m_dotPrefab;
    public Image m_swipeMessage;
    public Image m_doubleTapMessage;
    /// <summary>
    /// A dot is out of this list while its cue plays, so overlapping cues each use their own dot.
    /// </summary>
    public List<GameObject> m_inactiveDots;

    private Vector3 m_swipeStart;
    private Vector3 m_swipeEnd;
    private bool m_isDoubleTapping;
    private Coroutine m_messageCoroutine;
    private int m_dotPoolVersion;

    private void Start()
    {

    }

    void OnEnable()
    {
        // Hides the panel and exclamation images whenever the object is enabled.
        HidePanel();
    }

    public void DisableAllArrows()
    {
        // Rebuilds the pool from every child of m_swipeDots, hiding each one.
        m_inactiveDots.Clear();
        m_dotPoolVersion++;
        foreach(Transform child in m_swipeDots.transform)
        {
            child.gameObject.SetActive(false);
            m_inactiveDots.Add(child.gameObject);
        }
    }

    public void DoubleTap()
    {
        if(m_isDoubleTapping) { return; }

        // The exclamation plays even with an empty pool, and then the flag is never set, so the
        // next call runs again.
        Exclaim(m_doubleTapMessage);

        if(m_inactiveDots.Count == 0) { return; }

        m_isDoubleTapping = true;

        // Dots are taken from and returned to the end of the list, so the pool works as a stack.
        GameObject activeDot = m_inactiveDots[m_inactiveDots.Count - 1];

        m_inactiveDots.RemoveAt(m_inactiveDots.Count - 1);

        activeDot.SetActive(true);

        RectTransform rectTransform = activeDot.GetComponent<RectTransform>();
        Image image = activeDot.GetComponent<Image>();

        image.transform.SetParent(m_swipeDots.transform);

        // The dot starts invisible and at zero scale in the centre, and the two sequences below
        // share timings so each scale peak meets an alpha peak.
        image.color = new Color(1f, 1f, 1f, 0f);

        rectTransform.localPosition = Vector3.zero;
        rectTransform.localScale = Vector3.zero;

        float expandTime = 0.05f;
        float shrinkTime = 0.1f;
        float betweenPulseTime = 0.1f;
        float initialWaitTime = 0.5f;

        // Pulse scaling
        Sequence scaleDots = DOTween.Sequence();
        scaleDots.AppendInterval(initialWaitTime);
        scaleDots.Append(rectTransform.DOScale(1.2f, expandTime).SetEase(Ease.InCubic));
        scaleDots.Append(rectTransform.DOScale(1.0f, shrinkTime).SetEase(Ease.InCubic));
        scaleDots.AppendInterval(betweenPulseTime);
        scaleDots.Append(rectTransform.DOScale(1.2f, expandTime).SetEase(Ease.InCubic));
        scaleDots.Append(rectTransform.DOScale(1.0f, shrinkTime).SetEase(Ease.InCubic));
        scaleDots.Play<Sequence>();

        // Pulse fading
        Sequence pulseFade = DOTween.Sequence();
        pulseFade.AppendInterval(initialWaitTime);
        pulseFade.Append(image.DOFade(1f, expandTime).SetEase(Ease.InCubic));
        pulseFade.Append(image.DOFade(0f, shrinkTime).SetEase(Ease.InCubic));
        pulseFade.AppendInterval(betweenPulseTime);
        pulseFade.Append(image.DOFade(1f, expandTime).SetEase(Ease.InCubic));
        pulseFade.Append(image.DOFade(0f, shrinkTime).SetEase(Ease.InCubic));
        int poolVersion = m_dotPoolVersion;
        pulseFade.AppendCallback(() =>
        {
            if (poolVersion != m_dotPoolVersion) { return; }
            activeDot.SetActive(false);
            m_inactiveDots.Add(activeDot);
        });

        // The dot is pooled at 0.9 s (0.5 s wait, then two 0.15 s pulses with 0.1 s between), and
        // this 0.7 s keeps further double taps blocked until 1.6 s.
        pulseFade.AppendInterval(0.7f);

        pulseFade.AppendCallback(() =>
        {
            m_isDoubleTapping = false;
        });

        pulseFade.Play<Sequence>();
    }

    private void Swipe(Vector2 start, Vector2 end)
    {
        Exclaim(m_swipeMessage);

        // Swipes have no busy flag, so several can run at once while dots remain.
        if(m_inactiveDots.Count == 0) { return; }

        GameObject activeDot = m_inactiveDots[m_inactiveDots.Count - 1];

        m_inactiveDots.RemoveAt(m_inactiveDots.Count - 1);

        activeDot.SetActive(true);

        m_swipeStart = new Vector3(start.x, start.y, -500.0f);
        m_swipeEnd = new Vector3(end.x, end.y, -500.0f);

        RectTransform rectTransform = activeDot.GetComponent<RectTransform>();
        Image image = activeDot.GetComponent<Image>();

        image.transform.SetParent(m_swipeDots.transform);

        rectTransform.localPosition = m_swipeStart;
        rectTransform.localScale = Vector3.one;

        Color color = image.color;
        color.a = 1f;

        image.color = color;

        // The fade ends at 0.5 s and the move at 0.6 s, so the dot is invisible for its last tenth
        // of a second.
        image.DOFade(0f, 0.5f).SetEase(Ease.InCubic);

        int poolVersion = m_dotPoolVersion;
        rectTransform.DOLocalMove(m_swipeEnd, 0.6f).OnComplete(() =>
        {
            if (poolVersion != m_dotPoolVersion) { return; }
            activeDot.SetActive(false);
            m_inactiveDots.Add(activeDot);
        });
    }

    public void SwipeRight()
    {
        Swipe(m_leftPosition, m_rightPosition);
    }

    public void SwipeLeft()
    {
        Swipe(m_rightPosition, m_leftPosition);
    }

    public void SwipeUp()
    {
        Swipe(m_bottomPosition, m_topPosition);
    }

    public void SwipeDown()
    {
        Swipe(m_topPosition, m_bottomPosition);
    }

    public void ShowPanel()
    {
        panel.SetActive(true);
    }

    public void HidePanel()
    {
        // Each reference is checked for null, so hiding still works with some fields unassigned.
        if (panel != null)
        {
            panel.SetActive(false);
        }

        if (m_doubleTapMessage != null)
        {
            m_doubleTapMessage.DOKill();
            m_doubleTapMessage.gameObject.SetActive(false);
        }

        if(m_swipeMessage)
        {
            m_swipeMessage.DOKill();
            m_swipeMessage.gameObject.SetActive(false);
        }
    }

    public override void Finish() { }

    public void DisplayMessageLocalized(string msgKey, float duration)
    {
        string msg = LocalizationManager.GetInstance().GetText(msgKey);
        DisplayMessage(msg, duration);
    }

    private void Exclaim(Image image)
    {
        image.gameObject.SetActive(true);
        // Scale grows from 0 to 2 over 0.7 s, while the fade starts at 0.5 s and lasts 0.25 s, so
        // the image hides at 0.75 s.
        image.rectTransform.localScale = Vector3.zero;
        image.color = Color.white;

        image.rectTransform.DOScale(2.0f, 0.7f).SetEase(Ease.OutSine);
        image.DOFade(0f, 0.25f).SetDelay(0.5f).OnComplete(() =>
        {
            image.gameObject.SetActive(false);
        });
    }

    public void DisplayMessage(string msg, float duration)
    {
        // Null or empty text is ignored and leaves a running message in place.
        if(string.IsNullOrEmpty(msg)) { return; }

        if (m_messageCoroutine != null)
        {
            // A new message restarts the timer, so with a 3 s message replaced after 2 s, the
            // panel stays up for 2 s plus the new duration.
            StopCoroutine(m_messageCoroutine);
            m_messageCoroutine = null;
        }

        m_messageCoroutine = StartCoroutine(DisplayMessageForDuration(msg, duration));
    }

    private IEnumerator DisplayMessageForDuration(string msg, float duration)
    {
        message.text = msg;
        ShowPanel();

        yield return new WaitForSeconds(duration);

        HidePanel();

        // Cleared so a later DisplayMessage does not try to stop a finished coroutine.
        m_messageCoroutine = null;
    }
}
