/*
 * Connects the brush state, the size and colour button groups and the eraser button to the paint
 * controller. Button clicks go to PaintBrush setters, whose change events set the controller's
 * brush size and colour. The eraser button resets the size to -1, and any size of zero or less
 * switches to a white 0.4 brush. ClonePaintTexture copies the painted image into a new readable
 * texture.
 */
using UnityEngine;
using XDPaint.Controllers;
using XDPaint.Core;
using XDPaint.Tools;

using UnityEngine.UI;

public class PaintGame1 : MonoBehaviour
{
	[SerializeField] private PaintBrush _paintBrush;
	[SerializeField] private PaintController _paintController;

	[SerializeField] private PaintUIBrushGroup _brushGroup;
	[SerializeField] private PaintUIColorGroup _colorGroup;

	[SerializeField] private RawImage _paintImage;
	[SerializeField] private PaintEraser _eraser;

	/// <summary>
	/// The source texture may not be readable on the CPU, so it is drawn into a render texture and
	/// read back; the previously active render texture is restored afterwards.
	/// </summary>
	public Texture2D ClonePaintTexture()
	{
		Texture originTexture = _paintImage.texture;

		Texture2D _tempTexture = new Texture2D(originTexture.width, originTexture.height, TextureFormat.RGBA32, false);
		RenderTexture _currentActiveRT = RenderTexture.active;

		RenderTexture _renderRT = new RenderTexture(originTexture.width, originTexture.height, 32 /* depth */);
		Graphics.Blit(originTexture, _renderRT);
		RenderTexture.active = _renderRT;

		_tempTexture.ReadPixels(new Rect(0, 0, _renderRT.width, _renderRT.height), 0, 0);
		_tempTexture.Apply();

		RenderTexture.active = _currentActiveRT;

		return _tempTexture;
	}

	public Material ClonePaintMaterial()
	{
		// Returns a separate copy, so changes to it do not affect the image's material.
		return new Material(_paintImage.material);
	}

	/// <summary>
	/// Subscribing in Awake ensures the initial selections made in Start reach the handlers.
	/// </summary>
	void Awake()
    {
		_paintBrush.OnBrushSizeChanged += HandleOnBrushSizeChanged;
		_paintBrush.OnBrushColorChanged += HandleOnBrushColorChanged;

		_brushGroup.OnBrushSizeChanged += HandleOnBrushUIClicked;
		_colorGroup.OnBrushColorChanged += HandleOnBrushUIColorChanged;

		_eraser.OnClick += HandleOnEraserClicked;
	}

	void Start()
	{
		// The size is still -1, so this raises an event; the handler sets the size and applies the
		// current colour, which is still the default until the next line sets colour 0.
		_paintBrush.SetPaintBrushSize(0);
		_paintBrush.SetPaintBrushColor(0);

		// Select only updates the visuals and raises no events, so the brush is not set twice.
		_brushGroup.Select(0);
		_colorGroup.Select(0);
	}

	private void HandleOnEraserClicked()
	{
		// Raises a size of -1, which selects eraser mode in HandleOnBrushSizeChanged.
		_paintBrush.ResetBrush();

		_brushGroup.DeselectAll();
	}

	public void HandleOnBrushUIColorChanged(int index)
	{
		_paintBrush.SetPaintBrushColor(index);
	}

	private void HandleOnBrushUIClicked(int index)
	{
		_paintBrush.SetPaintBrushSize(index);
	}

	/// <summary>
	/// Also called directly by the drag tools: 0.05 paints with the stored colour, while 0 or -1
	/// erases with a white 0.4 brush.
	/// </summary>
	public void HandleOnBrushSizeChanged(float obj)
	{
		if (obj > 0f)
		{
			_paintController.Brush.Size = obj;
			_paintController.Brush.SetColor(_paintBrush.CurrentBrushColor);
			_eraser.ToggleSelected(false);
		}
		else
		{
			_eraser.ToggleSelected(true);
			_paintController.Brush.Size = 0.4f;
			_paintController.Brush.SetColor(Color.white);
		}
	}

	/// <summary>
	/// In eraser mode a new colour is only stored in PaintBrush; the next positive size applies it.
	/// </summary>
	void HandleOnBrushColorChanged(Color obj)
	{
		if (!_eraser.Selected)
		{
			_paintController.Brush.SetColor(obj);
		}
	}
}
