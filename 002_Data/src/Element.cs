/*
 * Awake looks up a direct child named "shadow-square" and keeps it so enableShadow can switch it
 * on and off. While not playing, Update pins the piece's x and y to a stored position every frame
 * and leaves z free; subclasses set that position and supply lane and level.
 */
using UnityEngine;

[ExecuteInEditMode]
public abstract class Element : MonoBehaviour
{
    //현재는 여기에 그림자까지 포함시키고 있음.

    public const float LEVEL_SIZE = 1.2f;
    public const float LEVEL_0 = 0;
    public const int NUMBER_OF_LEVELS = 8;
    /// <summary>
    /// Starts at zero, so until SetActualPosition runs, edit-mode frames pin x and y to 0.
    /// </summary>
    Vector3 m_actualPosition = new Vector3();

    protected bool m_enableShadow = true;
    public bool enableShadow
    {
        get{ return m_enableShadow; }
        set{ 
            this.m_enableShadow = value;
            if(this.m_shadow != null)
            {
                this.m_shadow.SetActive (this.m_enableShadow);
            }
        }
    }

    public bool m_saveRotation;
    public bool m_saveScale;

    protected int m_level = 0;

    protected Vector2 m_unityUnit;

    //backlight shadow
    protected GameObject m_shadow = null;

    public abstract int Lane { get; set; }
    public abstract string RailString { get; }
    public abstract int Level { get; set; }
    public abstract Vector2 GetLevelRange();
    public abstract Vector2 GetPosRange();


    void Update()
    {
        if(!Application.isPlaying)
        {
            LimitTransform();
        }
    }

    protected virtual void InitPosition()
    {
        // Assigning each property to itself runs the subclass setters on the stored values.
        Lane = Lane;
        Level = Level;
        LimitTransform ();//For Initial Setting
    }

    protected virtual void LimitTransform()
    {
        Vector3 position = transform.position;
        position.x = m_actualPosition.x;
        position.y = m_actualPosition.y;
        transform.position = position;
    }

    protected virtual void SetActualPosition(Vector3 pos)
    {
        m_actualPosition = pos;
    }
        
    public virtual bool CheckShadow()
    {
        // Only direct children are searched; without a match the shadow field keeps its previous
        // value.
        Transform shadowTransform = transform.Find ("shadow-square");
        if (shadowTransform == null)
            return false;

        m_shadow = shadowTransform.gameObject;
        return true;
    }

    void Awake()
    {
        this.CheckShadow ();
        this.m_unityUnit = new Vector2 (2, 2.5f);
    }
}
