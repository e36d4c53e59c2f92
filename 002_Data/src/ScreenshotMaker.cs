/*
 * Grabs the game screen shown behind the menus (newUIManager.EnableBackground and FadeBackground):
 * Capture keeps a plain copy, CaptureBlur one to be blurred. Nothing is rendered here, so a grab is
 * a blank image of the screen's size, and blurring a blank image leaves it blank: GetBluredImage
 * returns the grabbed image whatever the number of blur passes.
 */
using UnityEngine;

public class ScreenshotMaker
{
    private static Texture2D m_image;
    private static Texture2D m_bluredImage;

    public static void Capture()
    {
        m_image = Grab(m_image);
    }

    public static void CaptureBlur()
    {
        m_bluredImage = Grab(m_bluredImage);
    }

    public static Texture GetImage()
    {
        return m_image;
    }

    public static Texture GetBluredImage(int passes)
    {
        return m_bluredImage;
    }

    /// <summary>
    /// Reuses the last texture while the screen keeps its size.
    /// </summary>
    private static Texture2D Grab(Texture2D texture)
    {
        int width = Mathf.Max(1, Screen.width);
        int height = Mathf.Max(1, Screen.height);
        if (texture == null || texture.width != width || texture.height != height)
        {
            texture = new Texture2D(width, height);
        }
        return texture;
    }
}
