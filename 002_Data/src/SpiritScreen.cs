/*
 * A menu screen where the player gives a gift, after which a received image fades in and out and
 * the screen closes itself. Init resets it to the offer view, and the click hides the offer and
 * starts the timed coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class SpiritScreen : newMenuScript
{
    public GameObject m_offer;
    public Image m_received;

    public override void Init()
    {
        base.Init();

        Initialize();
    }

    public override void Finish()
    {
        base.Finish();
    }

    public void OnClickButton()
    {
        EventServer.GiftToSpirit();
        m_offer.SetActive(false);

        StartCoroutine(DisplayMessageReceived());
    }

    IEnumerator DisplayMessageReceived()
    {
        yield return new WaitForSeconds(8);
        m_received.gameObject.SetActive(true);
        // Alpha starts at 0 so the one-second tween fades the image in. With the 8, 3 and 1 second
        // waits, Finish runs about 12 seconds after the click.
        m_received.color = new Color(1f, 1f, 1f, 0);
        DOTween.ToAlpha(() => m_received.color, x => m_received.color = x, 1f, 1f); 

        yield return new WaitForSeconds(3);
        DOTween.ToAlpha(() => m_received.color, x => m_received.color = x, 0f, 1f);  
        yield return new WaitForSeconds(1);

        Finish();
    }

    private void Initialize()
    {
        m_offer.SetActive(true);
        m_received.gameObject.SetActive(false);
        SetSelectStartState("Offer");
    }
}
