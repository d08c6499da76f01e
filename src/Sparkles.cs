/*
 * Plays a sparkle hop at random spots over a UI image. After a random delay of m_min to m_max
 * seconds, it repeatedly moves to a random point within 25 units and triggers Hop, but only while
 * the parent Image is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// всплеск блёсток на экране
public class Sparkles : MonoBehaviour
{
    private Animator m_animator;
    private Vector3 m_position;
    private Image m_image_parent;

    public float m_min = 2f;
    public float m_max = 30f;

    void Awake()
    {
        m_animator = transform.GetComponent<Animator>();
        m_image_parent = transform.parent.GetComponent<Image>();
    }

    void OnEnable ()
    {
        // Started by name so that the string-based StopCoroutine in OnDisable can stop it.
        StartCoroutine("PlayAnim");
    }

    void OnDisable()
    {
        StopCoroutine("PlayAnim");
    }

    private IEnumerator PlayAnim()
    {
        yield return new WaitForSeconds(Random.Range(m_min, m_max));

        while (true)
        {
            // With a hidden or missing parent the tick is skipped, but the loop keeps waiting.
            if (m_image_parent != null && m_image_parent.IsActive())
            {
                // задает только х и y
                m_position = Random.insideUnitCircle * 25;
                transform.localPosition = m_position;
                m_animator.SetTrigger("Hop");
            }
            yield return new WaitForSeconds(Random.Range(m_min, m_max));
        }
    }
}
