using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one colour swatch selected and reports a newly chosen swatch's position in the list. Only
/// clicks raise the event; Select changes just the visuals and the current selection.
/// </summary>
public class PaintUIColorGroup : MonoBehaviour
{
	[SerializeField] private List<PaintUIColor> _colorList;
	private PaintUIColor _currentSelectedColor;

	public event Action<int> OnBrushColorChanged;

	public void Select(int index)
	{
		DeselectAll();
		_colorList[index].ToggleSelected(true);
		_currentSelectedColor = _colorList[index];
	}

	private void Awake()
	{
		foreach (PaintUIColor color in _colorList)
		{
			color.Initialize(HandleOnBrushClicked);
		}
	}

	private void HandleOnBrushClicked(PaintUIColor color)
	{
		// Clicks are ignored until Select has set a current swatch; clicking the current swatch
		// also does nothing.
		if (_currentSelectedColor != null && _currentSelectedColor != color)
		{
			Util.PlaySoundName("button switch");

			DeselectAll();
			color.ToggleSelected(true);
			_currentSelectedColor = color;

			// Used as an index into PaintBrush's colour list, so both lists must be in the same
			// order.
			OnBrushColorChanged?.Invoke(_colorList.IndexOf(color));
		}
	}

	/// <summary>
	/// Only hides the markers; the current swatch is replaced by the caller right after.
	/// </summary>
	private void DeselectAll()
	{
		foreach (var color in _colorList)
		{
			color.ToggleSelected(false);
		}
	}
}
