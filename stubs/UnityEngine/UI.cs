// Stand-in for the Unity engine's UnityEvent and its UI components (Text, Image, Button, Toggle, InputField): they keep their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		// What the engine's event system calls on a click.
		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}

	public abstract class UnityEvent<T0>
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray())
				call(arg0);
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		/// <summary>The texture drawn: Unity's white texture unless a kind of graphic has its own.</summary>
		public virtual Texture mainTexture
		{
			get { return Texture2D.whiteTexture; }
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill_amount = 1f;

		/// <summary>Kept between 0 and 1.</summary>
		public float fillAmount
		{
			get { return fill_amount; }
			set { fill_amount = Mathf.Clamp01(value); }
		}

		/// <summary>The sprite's texture, or the white texture when there is no sprite.</summary>
		public override Texture mainTexture
		{
			get { return sprite != null ? sprite.texture : Texture2D.whiteTexture; }
		}
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	/// <summary>Setting isOn to a new value raises onValueChanged.</summary>
	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool is_on = true;

		public bool isOn
		{
			get { return is_on; }
			set
			{
				if (is_on == value)
					return;
				is_on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	/// <summary>onEndEdit is raised with the text when the player finishes typing.</summary>
	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string>
		{
		}

		public string text = "";
		public SubmitEvent onEndEdit = new SubmitEvent();
	}
}
