/*
 * Represents one colour swatch button: a click passes the swatch to the callback given by
 * Initialize, and the group decides the selection. ToggleSelected shows or hides the selection
 * marker.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using DG.Tweening;

public class PaintUIColor : MonoBehaviour
{
	[SerializeField] private Button _button;

	[SerializeField] private GameObject _selectedVisual;

	private Action<PaintUIColor> _onClicked;

	public void Initialize(Action<PaintUIColor> onClicked)
	{
		_onClicked = onClicked;
	}

	public void ToggleSelected(bool selected)
	{
		_selectedVisual.SetActive(selected);
	}

	private void Awake()
	{
		_button.onClick.AddListener(HandleOnClick);
	}

	private void HandleOnClick()
	{
		// Does nothing until the group has called Initialize.
		_onClicked?.Invoke(this);
	}
}
