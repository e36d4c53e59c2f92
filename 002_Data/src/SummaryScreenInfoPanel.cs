/*
 * Animates a results panel into view. Present first lets Reset collect every text, image, raw
 * image, mesh, skinned mesh and button below this object and put them in a start pose, then tweens
 * them to their final look. The panel shrinks and its background fades in after one second, and
 * the children follow at 1.5 seconds. Buttons stay locked until a delayed call enables them.
 * Children are re-read on every call, so Present can run again after the hierarchy changes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SummaryScreenInfoPanel : MonoBehaviour
{
    private Text[] m_textChildren;
    private Image[] m_imageChildren;
    private RawImage[] m_rawImageChildren;
    private MeshRenderer[] m_meshes;
    private SkinnedMeshRenderer[] m_skinnedMeshes;
    private Button[] m_buttons;
    public Image m_background;

    public void Present()
    {
        Reset();

        // Reset has just set the scale to 1.3, so this shrinks the panel back to 1 over one
        // second.
        transform.DOScale(1.0f, 1.0f).SetDelay(1.0f);
        m_background.DOFade(1f, 1f).SetDelay(1f);

        foreach(Text text in m_textChildren)
        {
            // From() runs the tween from alpha 0 up to the current alpha, which Reset set to 1 for
            // active texts.
            text.DOFade(0.0f, 1.0f).From().SetDelay(1.5f);
        }

        foreach(Image image in m_imageChildren)
        {
            image.DOFade(1.0f, 1.0f).SetDelay(1.5f);
        }

        foreach(RawImage rawImage in m_rawImageChildren)
        {
            rawImage.DOFade(0.0f, 1.0f).From().SetDelay(1.5f);
        }

        foreach(MeshRenderer mesh in m_meshes)
        {
            mesh.transform.DOScale(0f, 1.0f).From().SetDelay(1.5f);
        }

        foreach(SkinnedMeshRenderer skinMesh in m_skinnedMeshes)
        {
            // Skinned meshes are scaled through the transform of the Animator on them or above
            // them, so each needs one.
            skinMesh.gameObject.GetComponentInParent<Animator>().transform.DOScale(0f, 1.0f).From().SetDelay(1.5f);
        }

        // The true argument makes the delay ignore time scale, so buttons unlock after one real
        // second.
        DOVirtual.DelayedCall(1.0f, () => 
        {
            SetButtons(true);
        }, true);
    }

    private void Reset()
    {
        // The engine also calls Reset when the component is added or reset in the editor, where
        // the panel must keep its saved look.
        if(!Application.isPlaying)
        {
            return;
        }

        m_textChildren = GetComponentsInChildren<Text>();
        m_imageChildren = GetComponentsInChildren<Image>();
        m_rawImageChildren = GetComponentsInChildren<RawImage>();
        m_meshes = GetComponentsInChildren<MeshRenderer>();
        m_skinnedMeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        m_buttons = GetComponentsInChildren<Button>();

        transform.localScale = Vector3.one * 1.3f;
        m_background.color = new Color(1f, 1f, 1f, 0f);

        foreach(Text text in m_textChildren)
        {
            // Inactive children keep their colour, and only active ones get the start alpha.
            if(text.gameObject.activeInHierarchy)
            {
                text.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }

        foreach(Image image in m_imageChildren)
        {
            if(image.gameObject.activeInHierarchy)
            {
                image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            }
        }

        foreach(RawImage rawImage in m_rawImageChildren)
        {
            if (rawImage.gameObject.activeInHierarchy)
            {
                rawImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }

        foreach(MeshRenderer mesh in m_meshes)
        {
            mesh.transform.localScale = Vector3.one;
        }

        foreach(SkinnedMeshRenderer skinMesh in m_skinnedMeshes)
        {
            skinMesh.gameObject.GetComponentInParent<Animator>().transform.localScale = Vector3.one;
        }

        // This runs last because m_buttons is filled above.
        SetButtons(false);
    }

    private void SetButtons(bool active)
    {
        foreach(Button button in m_buttons)
        {
            button.interactable = active;
        }
    }
}
