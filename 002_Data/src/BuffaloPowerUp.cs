/*
 * Moving power-up that, once the player hits it, shows a container of companion objects that slide
 * in one after another. While the ride is active, the companions keep pace with the power-up along
 * the Z axis. Hits are ignored while the player is in the super-start state, and Reset hides the
 * companions again.
 */
using UnityEngine;
using DG.Tweening;

public class BuffaloPowerUp : MovingPowerUp
{
    public GameObject friendsContainer;
    public GameObject[] friendsOfTheBuffalo;
    public Transform m_buffalo;

    private Transform m_friendContainerTransform;
    
    protected override void OnAwake()
    {
        base.OnAwake();
        friendsContainer.SetActive(false);
        m_friendContainerTransform = friendsContainer.transform;
    }
    
    public override void OnHitEnter(PlayerInfo playerInfo)
    {
        // During a super start the whole hit is dropped, so neither the companions nor the base
        // mount logic run.
        if (GameLogic.GetInstance().stateMachine.HasState(typeof(StateSuperStartPW)))
            return;
        
        EnableFriends(true);
        base.OnHitEnter(playerInfo);
    }
    
    public override void Reset()
    {
        base.Reset();
        friendsContainer.SetActive(false);
    }

    void Update()
    {
        if (!m_powerUpActive)
            return;
        
        // Only Z follows the rigidbody; X and Y stay at zero, so the companions keep to the track
        // centre.
        m_friendContainerTransform.position = new Vector3(0.0f, 0, m_rigidbody.position.z);
    }
    
    private void EnableFriends(bool enable)
    {
        if (!enable)
            return;
        
        friendsContainer.SetActive(true);

        for (int i = 0; i < friendsOfTheBuffalo.Length; ++i)
        {
            Transform p = friendsOfTheBuffalo[i].transform;
            // Each companion tweens in from 5 units behind its own local Z, staggered by 0.2 s per
            // index, so the third one starts after 0.4 s.
            p.DOLocalMoveZ(-5f, 1f).From(true).SetDelay(i * 0.2f);
        }
    }
    
    private void Dismount(AnimalSpirit animal)
    {
        DOVirtual.DelayedCall(0.5f, delegate() {
            m_buffalo.SetParent(transform);
        });
    }
}
