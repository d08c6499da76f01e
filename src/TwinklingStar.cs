/*
 * Triggers the animator's twink animation at random intervals of m_min_time to m_max_time seconds,
 * with each run starting the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TwinklingStar : MonoBehaviour {

    private Animator m_animator;

    public float m_min_time = 5;
    public float m_max_time = 20;

    void Awake()
    {
        m_animator = GetComponent<Animator>();
    }

    void Start () {
        StartCoroutine(Twink());
    }

    private IEnumerator Twink()
    {
        float time = Random.Range(m_min_time, m_max_time);
        yield return new WaitForSeconds(time);

        m_animator.SetTrigger("twink");
        
        StartCoroutine(Twink());
    }
}
