using UnityEngine;

/// <summary>
/// Fits the 640x960 design to the screen. A screen taller than 2:3 keeps the 640 width and gains
/// height; a wider one keeps the 960 height and is forced to fit. Ad sizes are in UI units, for a
/// phone 320 ad units wide: at 640 wide a banner of 50 is 100 high and the square of 250 is 500.
/// </summary>
public static class ScreenManager {
	private const float DESIGN_WIDTH = 640f;
	private const float DESIGN_HEIGHT = 960f;
	private const float AD_UNITS_WIDE = 320f;
	private const float BANNER = 50f;
	private const float SQUARE = 250f;

	public static bool forceResize;
	public static float height;
	public static int mHeight;
	public static int mWidth;
	public static float mScreenWidth;
	public static float mScreenHeight;
	public static Vector3 scale;
	public static Vector3 scaleForced;
	public static Vector3 scaleMiddle;
	public static float adsBannerHeight;
	public static float adsSquareHeight;

	public static void init() {
		float ratio = (float)Screen.width / Screen.height;
		forceResize = ratio > DESIGN_WIDTH / DESIGN_HEIGHT;
		float width = forceResize ? DESIGN_HEIGHT * ratio : DESIGN_WIDTH;
		height = forceResize ? DESIGN_HEIGHT : DESIGN_WIDTH / ratio;

		mWidth = (int)(DESIGN_WIDTH / 2f);
		mHeight = (int)(height / 2f);
		mScreenWidth = width / 2f;
		mScreenHeight = height / 2f;

		scale = Vector3.one * (forceResize ? width / DESIGN_WIDTH : height / DESIGN_HEIGHT);
		scaleForced = Vector3.one * (DESIGN_HEIGHT / height);
		scaleMiddle = (scale + scaleForced) * 0.5f;

		float unit = DESIGN_WIDTH / AD_UNITS_WIDE;
		adsBannerHeight = BANNER * unit;
		adsSquareHeight = SQUARE * unit;
	}
}
