/*
 * Shows a count from zero to three by switching three child tokens on or off; Awake finds the
 * children by name and Start turns them all off.
 */
using UnityEngine;

public class BathTokenManager : MonoBehaviour {
	private ConcreteToken m_token_1;
	private ConcreteToken m_token_2;
	private ConcreteToken m_token_3;

	private void Awake() {
		m_token_1 = transform.Find("Token1").GetComponent<ConcreteToken>();
		m_token_2 = transform.Find("Token2").GetComponent<ConcreteToken>();
		m_token_3 = transform.Find("Token3").GetComponent<ConcreteToken>();
	}

	private void Start() {
		m_token_1.SetOn(false);
		m_token_2.SetOn(false);
		m_token_3.SetOn(false);
	}

	/// <summary>
	/// Clears all three first, then lights the first min(value, 3): 2 lights tokens 1 and 2, 7
	/// lights all three, and 0 or a negative lights none.
	/// </summary>
	public void set_token(int value) {
		m_token_1.SetOn(false);
		m_token_2.SetOn(false);
		m_token_3.SetOn(false);

		if (value <= 0) {
			return;
		}

		if (value == 1) {
			m_token_1.SetOn(true);
		}

		if (value == 2) {
			m_token_1.SetOn(true);
			m_token_2.SetOn(true);
		}

		if (value >= 3) {
			m_token_1.SetOn(true);
			m_token_2.SetOn(true);
			m_token_3.SetOn(true);
		}
	}
}
