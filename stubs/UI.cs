// Stand-in for Unity's UI: events, UIBehaviour, Graphic, Image, Text, Selectable, Button, Toggle and Canvas, and
// for the TextMeshPro text components. Nothing is drawn; StandIn.Tap is the finger that presses the controls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase clone();
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> m_calls = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			m_calls.Add(call);
		}

		/// <summary>Calls every listener; one that throws is logged as an error and the others still run.</summary>
		public void Invoke()
		{
			foreach (UnityAction call in m_calls.ToArray())
			{
				try
				{
					call();
				}
				catch (Exception e)
				{
					StandIn.exception(e, "UnityEvent");
				}
			}
		}

		internal override UnityEventBase clone()
		{
			UnityEvent copy = (UnityEvent)MemberwiseClone();
			copy.m_calls = new List<UnityAction>(m_calls);
			return copy;
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			m_calls.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in m_calls.ToArray())
			{
				try
				{
					call(arg0);
				}
				catch (Exception e)
				{
					StandIn.exception(e, "UnityEvent");
				}
			}
		}

		internal override UnityEventBase clone()
		{
			UnityEvent<T0> copy = (UnityEvent<T0>)MemberwiseClone();
			copy.m_calls = new List<UnityAction<T0>>(m_calls);
			return copy;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}
}

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Color m_color = Color.white;

		public virtual Color color { get { return m_color; } set { m_color = value; } }

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : MaskableGraphic
	{
		string m_text = "";

		/// <summary>
		/// A null value stays null in this stub, whereas Unity's Text setter stores an empty string
		/// for null.
		/// </summary>
		public virtual string text { get { return m_text; } set { m_text = value; } }
	}

	public class Selectable : UIBehaviour
	{
		Image m_image;

		public bool interactable { get; set; } = true;

		/// <summary>The control's target graphic: the Image on its object unless one was set.</summary>
		public Image image { get { return m_image != null ? m_image : GetComponent<Image>(); } set { m_image = value; } }

		/// <summary>
		/// Reads only interactable in this stub; Unity's Selectable also returns false when a
		/// parent CanvasGroup disallows interaction.
		/// </summary>
		public virtual bool IsInteractable()
		{
			return interactable;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();

		bool m_is_on = true;

		/// <summary>A change calls onValueChanged with the new value.</summary>
		public bool isOn
		{
			get { return m_is_on; }
			set
			{
				if (m_is_on == value)
					return;
				m_is_on = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}

namespace TMPro
{
	public enum TextAlignmentOptions
	{
		TopLeft = 257,
		Top = 258,
		Left = 513,
		Center = 514,
		Right = 516,
	}

	public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
	{
		string m_text = "";

		public virtual string text { get { return m_text; } set { m_text = value; } }

		public float fontSize { get; set; } = 36f;

		public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	public class TextMeshPro : TMP_Text
	{
	}
}
