/*
 * Turns a chosen message into 3D text one line at a time. Each line's generated colliders are
 * moved into the next container from a rotating pool, then centred by their combined width and
 * scaled. A DOTween sequence makes each line rise, hold, rise again and then destroys its objects.
 * Sequences are stored per container so a new message can stop them and empty every container
 * first.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SpiritGateMessageGenerator : MonoBehaviour 
{
    public float globalLineInterval;
    public SpiritGateMessage[] messages;
    public Transform[] messageContainers;
    public SimpleHelvetica textGenerator;

    /// <summary>
    /// Holds the latest sequence for each container so that ClearSequences can stop it.
    /// </summary>
    private Dictionary<Transform, Sequence> m_lineSequences;
    private int m_containerIndex;
    public int forceMessageIndex = -1;
    
    private void Awake()
    {
        m_lineSequences = new Dictionary<Transform, Sequence>();
    }

    private void ClearSequences()
    {
        foreach (var messageContainer in messageContainers)
        {
            if (m_lineSequences.ContainsKey(messageContainer))
            {
                var tween = m_lineSequences[messageContainer];

                if (tween.IsPlaying())
                    tween.Kill();
            }

            ResetContainer(messageContainer);
        }
    }

    private Transform GetAvailableContainer()
    {
        // Wraps the pool: with three containers the indices run 0, 1, 2, 0, so a fourth line
        // reuses the first container.
        if (m_containerIndex == messageContainers.Length)
            m_containerIndex = 0;

        var container = messageContainers[m_containerIndex];
        container.localScale = Vector3.one;
        container.localPosition = Vector3.zero;

        m_containerIndex++;
        return container;
    }
    private void CenterLine(SpiritGateMessageLine messageLine, float lineInterval, int lineIndex, bool isLastLine)
    {
        var messageObjects = transform.GetComponentsInChildren<BoxCollider>();
        var bounds = messageObjects.Length > 0 ? messageObjects[0].bounds : new Bounds();
        var container = GetAvailableContainer();

        foreach (var col in messageObjects)
        {
            bounds.Encapsulate(col.bounds);
            col.gameObject.transform.parent = container; 
        }
        float diff = -bounds.size.x * 0.5f;
        Vector3 dir = Vector3.right * diff * messageLine.scale;

        container.localPosition = dir;
        container.localScale = Vector3.one * messageLine.scale;

        // Staggers the lines: with an interval of 0.5, line index 2 and an extraDelay of 0.2 start
        // after 1.2 seconds.
        float extraDelay = messageLine.extraDelay + lineInterval * lineIndex;

        var seq = DOTween.Sequence();
        seq.AppendInterval(extraDelay);
        seq.Append(container.DOLocalMoveY(12.5f, 0.45f).SetRelative().SetRelative().SetEase(Ease.OutSine));

        if (isLastLine)
        {
            seq.AppendCallback(() =>
            {
                // Fires right after the last line's first rise, before its hold.
                EventServer.SpiritJump(StateGiftToSpirit.SpiritJumpPhase.CRYSTAL);
            });
        }
            
        seq.AppendInterval(0.75f);
        seq.Append(container.DOLocalMoveY(12.5f, 0.25f).SetRelative().SetRelative().SetEase(Ease.InSine));
        seq.AppendCallback(() =>
        {
            ResetContainer(container);
        });
        seq.Play();

        // Replaces any earlier entry, so only the newest sequence for each container is tracked.
        if (!m_lineSequences.ContainsKey(container))
            m_lineSequences.Add(container, seq);
        else
            m_lineSequences[container] = seq;
    }
    public void GenerateMessage()
    {   
        ClearSequences();

        // Any non-negative forceMessageIndex always picks that message; otherwise the integer
        // Random.Range picks from 0 to Length-1.
        int index = forceMessageIndex >= 0 ? forceMessageIndex : Random.Range(0, messages.Length);
        var message = messages[index];

        for (int i = 0; i < message.messageLines.Length; i++)
        {
            var line = message.messageLines[i];
            textGenerator.Text = line.text.ToUpper();
            textGenerator.GenerateText();

            bool isLastLine = i == message.messageLines.Length - 1;
            CenterLine(line, globalLineInterval, i, isLastLine);
            textGenerator.Text = string.Empty;
        }
    }

    private void ResetContainer(Transform container)
    {
        var controllos = container.GetComponentsInChildren<Transform>();
        foreach (var ctrl in controllos)
        {
            // GetComponentsInChildren also returns the container itself, so it is skipped to keep
            // the container alive.
            if (ctrl != container)
                Destroy(ctrl.gameObject);
        }
        container.transform.localPosition = Vector3.zero;
    }
}

[System.Serializable]
public class SpiritGateMessageLine
{
    public string text;
    public float extraDelay;
    public float scale = 1;
}
