/*
 * Holds the current brush size and colour, picked by index from lists set in the inspector. It
 * raises a change event only when the chosen value differs from the current one, and ResetBrush
 * returns the size to its unset value.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class PaintBrush : MonoBehaviour
{
	[SerializeField] private List<float> _brushSizeList;
	[SerializeField] private List<Color> _brushColorList;

	/// <summary>
	/// -1 marks no size chosen; PaintGame1 treats any size of zero or less as the eraser.
	/// </summary>
	private float _currentBrushSize = -1;
	private int _currentBrushSizeIndex = -1;
	/// <summary>
	/// Starts as the default colour (0,0,0,0), so a list entry of that value would raise no event.
	/// </summary>
	private Color _currentBrushColor;
	private int _currentBrushColorIndex = -1;

	public event Action<float> OnBrushSizeChanged;
	public event Action<Color> OnBrushColorChanged;

	public Color CurrentBrushColor
	{
		get
		{
			return _currentBrushColor;
		}
	}

	public void ResetBrush()
	{
		_currentBrushSizeIndex = -1;
		_currentBrushSize = -1;
		// Raised every time, even when the size is already -1, so listeners always switch to the
		// eraser.
		OnBrushSizeChanged?.Invoke(_currentBrushSize);
	}

	public void SetPaintBrushSize(int index)
	{
		// Floats are compared with a tolerance; choosing an index with the same size raises no
		// event.
		if (Math.Abs(_brushSizeList[index] - _currentBrushSize) > 0.0001f)
		{
			_currentBrushSizeIndex = index;
			_currentBrushSize = _brushSizeList[index];

			OnBrushSizeChanged?.Invoke(_currentBrushSize);
		}
	}

	public void SetPaintBrushColor(int index)
	{
		// An index outside the list throws here before any state changes.
		if (_brushColorList[index] != _currentBrushColor)
		{
			_currentBrushColorIndex = index;
			_currentBrushColor = _brushColorList[index];

			OnBrushColorChanged?.Invoke(_currentBrushColor);
		}
	}
}
