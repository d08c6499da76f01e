/*
 * Switches its Image between an on sprite and an off sprite. If either sprite is unassigned, SetOn
 * only logs an error and leaves the sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class ConcreteToken : MonoBehaviour {
    public Sprite m_sprite_on;
    public Sprite m_sprite_off;

	private Image m_image;

	void Awake()
	{
		m_image = GetComponent<Image>();
	}

    void Start()
	{
	}

    public void SetOn(bool value)
	{
        if(m_sprite_on == null) 
		{
			Debug.Log("Error: ConcreteToken m_sprite_on == null");
			return;
		}
        if(m_sprite_off == null) 
		{
			Debug.Log("Error: ConcreteToken m_sprite_off == null");
			return;
		}

        // true shows m_sprite_on and false shows m_sprite_off.
        if(value)
		{
			m_image.sprite = m_sprite_on;
        }
        else 
		{
            m_image.sprite = m_sprite_off;
        }
	}
}
