/*
 * Waits for the GPS_manager singleton to report successful authentication, then switches on the
 * ButtonActive on this object.
 */
using System.Collections;
using UnityEngine;

public class SocialButtonCheckLoggin : MonoBehaviour
{
    private ButtonActive m_button_active;

    void Start () 
    {
        m_button_active = GetComponent<ButtonActive> ();
        if (m_button_active != null)
            StartCoroutine (CheckLoggin ());
    }

    private IEnumerator CheckLoggin()
    {
        yield return new WaitForSeconds (2f);
        // Each failed check starts a new coroutine, so polling continues every two seconds until
        // authentication succeeds.
        if (Singleton<GPS_manager>.Instance.IsSuccessAuthenticate)
        {
            m_button_active.set_button_on(true);
        }
        else
        {
            StartCoroutine (CheckLoggin());
        }
    }
}
