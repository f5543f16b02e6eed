/*
 * Eraser button that passes clicks on through OnClick and shows one of two visuals. Clicking does
 * not change the selection; the listener sets it through ToggleSelected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PaintEraser : MonoBehaviour
{
	[SerializeField] private Button _button;

	[SerializeField] private GameObject _selectedVisual;
	[SerializeField] private GameObject _unselectedVisual;

	/// <summary>
	/// Read by PaintGame1 so colour changes do not override the eraser's white.
	/// </summary>
	private bool _selected = false;

	public event Action OnClick;

	public bool Selected
	{
		get
		{
			return _selected;
		}
	}

	public void ToggleSelected(bool selected)
	{
		_selectedVisual.SetActive(selected);
		_unselectedVisual.SetActive(!selected);

		_selected = selected;
	}

	private void Awake()
	{
		// The button must be assigned before Awake, or this fails.
		_button.onClick.AddListener(HandleOnClick);
	}

	private void HandleOnClick()
	{
		OnClick?.Invoke();
	}
}
