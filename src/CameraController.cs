/*
 * Makes the camera follow the main player. One frame after Start it stores its own starting world
 * position as the offset. After that, each frame it eases toward the player's position plus that
 * offset.
 */
using UnityEngine;
using System.Collections;
public class CameraController : MonoBehaviour
{
    private Transform target; // the target that should be followed
    private Vector3 m_OffsetPosCam;

    private bool m_DidInit;
    void Start()
    {
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        yield return new WaitForEndOfFrame();
        m_OffsetPosCam = transform.position;
        target = GameManager.Instance.mainPlayer.transform;
    }

    void Update()
    {
        // Nothing moves until Init has run.
        if (target != null)
        {
            Vector3 currentVelocity = Vector3.zero;
            Vector3 newviewPos = target.position + m_OffsetPosCam;
            transform.position = Vector3.SmoothDamp(transform.position, newviewPos, ref currentVelocity, 0.06f);
        } 
    }
}
