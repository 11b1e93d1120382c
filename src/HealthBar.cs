/*
 * Scales a health bar's fill along x by a percentage and turns the bar every frame to face the
 * main camera.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public Transform PercentHealth;
    private float m_CurrentPercent = 1;
    private float m_OffsetScaleX;
    private Transform m_Transform;
    private Transform m_TransformCamera;

    bool m_IsFirstCall = true;
    // Use this for initialization
    void Start()
    {
        m_IsFirstCall = false;
        Init();
    }

    void Init()
    {
        m_Transform = transform;
        m_TransformCamera = Camera.main.transform;
    }

    /// <summary>
    /// OnEnable runs before Start on the first activation, so the fill's original x scale is
    /// captured once as full width; Start then clears the flag so later re-enables keep that value.
    /// </summary>
    void OnEnable()
    {
        if (m_IsFirstCall)
        {
            m_OffsetScaleX = PercentHealth.localScale.x;
        }
        
        Init();
    }
    
    /// <summary>
    /// With a full width of 2, a percent of 0.25 gives x 0.5; a NaN product becomes 0.
    /// </summary>
    public void SetCurrentPercent(float currentPercent)
    {
        m_CurrentPercent = currentPercent;
        float x = m_CurrentPercent * m_OffsetScaleX;
        if(float.IsNaN(x))
        {
            x = 0; 
        }
        Vector3 localScale = new Vector3(x, PercentHealth.localScale.y, PercentHealth.localScale.z);
        PercentHealth.localScale = localScale;
    }

    public float GetPercent()
    {
        return m_CurrentPercent;
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.back,
            Camera.main.transform.rotation * Vector3.up);
    }
}
