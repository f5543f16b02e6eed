/*
 * Represents one brush size button: a click passes the button to the callback given by Initialize,
 * and the group decides the selection. ToggleSelected switches between its selected and unselected
 * visuals.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using DG.Tweening;

public class PaintUIBrush : MonoBehaviour
{
	[SerializeField] private Button _button;

	[SerializeField] private GameObject _selectedVisual;
	[SerializeField] private GameObject _unselectedVisual;

	private Action<PaintUIBrush> _onClicked;

	public void Initialize(Action<PaintUIBrush> onClicked)
	{
		_onClicked = onClicked;
	}

	public void ToggleSelected(bool selected)
	{
		_selectedVisual.SetActive(selected);
		_unselectedVisual.SetActive(!selected);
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
