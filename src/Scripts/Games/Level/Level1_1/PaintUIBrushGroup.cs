/*
 * Keeps at most one brush button selected and reports each newly chosen button's position in the
 * list. Clicks play a sound and raise OnBrushSizeChanged, while Select and DeselectAll change only
 * the visuals and the current selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaintUIBrushGroup : MonoBehaviour
{
	[SerializeField] private List<PaintUIBrush> _brushList;
	private PaintUIBrush _currentSelectedBrush;

	public bool HasSelectedBrush
	{
		get
		{
			return _currentSelectedBrush != null;
		}
	}

	public event Action<int> OnBrushSizeChanged;

	private void Awake()
	{
		foreach (PaintUIBrush brush in _brushList)
		{
			brush.Initialize(HandleOnBrushClicked);
		}
	}

	private void HandleOnBrushClicked(PaintUIBrush brush)
	{
		// Clicking the selected button again does nothing; after DeselectAll any click counts as a
		// change.
		if (_currentSelectedBrush != brush)
		{
			Util.PlaySoundName("Press keyboard");

			DeselectAll();
			brush.ToggleSelected(true);
			_currentSelectedBrush = brush;

			// PaintGame1 uses this position as an index into PaintBrush's size list, so both lists
			// must be in the same order.
			OnBrushSizeChanged?.Invoke(_brushList.IndexOf(brush));
		}
	}

	public void DeselectAll()
	{
		foreach (var brush in _brushList)
		{
			brush.ToggleSelected(false);
		}

		// With nothing selected, HasSelectedBrush is false.
		_currentSelectedBrush = null;
	}

	public void Select(int index)
	{
		DeselectAll();
		_brushList[index].ToggleSelected(true);
		_currentSelectedBrush = _brushList[index];
	}
}
