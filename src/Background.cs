/*
 * Runs the menu backdrop: the camera clear colour plus a set of strip textures tinted from a pair
 * of entries in COLORS, cross-faded over about one second when a stage asks for a new pair. The
 * type property switches between the strip look (strips, jump items and bubbles on) and the sunny
 * look, whose sun rotates every frame. fadeToStage starts or reverses a fade that Update advances,
 * and setColor jumps straight to a pair. Both share _current, so a later fade starts from
 * whichever pair was set last.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	public const int TYPE_STRIPS= 0;
	public const int TYPE_SHINNY= 1;
	public const int WAVE= TYPE_STRIPS;
	public const int FLAT= 2;

	// Colour pairs of COLORS.
	public const int BLUE= 1;
	public const int GREEN= 3;
	
	private const float SPEED_FADE = 1;
	private const float SPEED_ROT = 16;

	public UIRoot root;

	public Camera cam;
	public BubblesPanel bubbles;
	public UITexture[] cols;
	public GameObject sunny;
	public GameObject sun;
	public UITexture gradient;
	public JumpPanel jumpItems;

	/// <summary>
	/// Pair i uses entry i*2 for the camera and i*2+1 for the strips, so pair 1 (BLUE) reads
	/// entries 2 and 3 and pair 3 (GREEN) entries 6 and 7; pairs 0, 4 and 5 are black.
	/// </summary>
	private readonly Color32[] COLORS = new Color32[] {
		Color.black,
		Color.black,
		new Color32(230, 239, 245, 255),
		new Color32(189, 208, 238, 255),
		new Color32(246, 228, 221, 255),
		new Color32(238, 188, 186, 255),
		new Color32(221, 245, 233, 255),
		new Color32(167, 226, 197, 255),
		Color.black, Color.black, Color.black, Color.black
	};
	
	private bool _fading;
	private int _type;
    private int _current = 1;
	private int _fadeTo;
	private float _f;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(_fading) {
			_f+= SPEED_FADE * Time.deltaTime;

			// _f can pass 1 on the last frame, but Color32.Lerp clamps its factor, so the colours
			// settle exactly on the target pair.
			Color32 co1= Color32.Lerp(COLORS[_current*2], COLORS[_fadeTo*2], _f);
			Color32 co2= Color32.Lerp(COLORS[_current*2+1], COLORS[_fadeTo*2+1], _f);
			setColors(co1, co2);

			if(_f >= 1) {
				_fading= false;
				_current= _fadeTo;
			}
		}
		
		if(_type == TYPE_SHINNY) {
			sun.transform.Rotate(Vector3.forward, SPEED_ROT * Time.deltaTime);
		}
	}
	
	public int type {
		get { return _type; }
		set {
			// _type starts as TYPE_STRIPS, so assigning TYPE_STRIPS first returns here and leaves
			// the objects in their scene state.
			if(_type == value) return;
			
			_type= value;
			
			foreach(UITexture col in cols) {
				col.gameObject.SetActive(_type == TYPE_STRIPS);
			}
			
			sunny.SetActive(_type == TYPE_SHINNY);
			jumpItems.gameObject.SetActive(_type == TYPE_STRIPS);
			bubbles.gameObject.SetActive(_type == TYPE_STRIPS);
		}
	}
	
	public void fadeToStage(int stage) {
		if(_current == stage && !_fading) return;
		// Reversing mid-fade mirrors _f so the colour does not jump: fading from pair 1 to 2 at _f
		// 0.3, a call for pair 1 sets _current 2, _fadeTo 1 and _f 0.7, which is the same blend.
		if(_fading) {
			_current = _fadeTo;
			_f = 1f - _f;
		}
		else {
			_f= 0f;
		}

		_fadeTo= stage;
		_fading = true;
	}
	
	/// <summary>
	/// A fade already in progress is not stopped, so its next Update overwrites these colours.
	/// </summary>
	public void setColor(int index) {
        _current = index;
		index*= 2;

        setColors(COLORS[index], COLORS[index + 1]);
	}

    private void setColors(Color32 color1, Color32 color2) {
        cam.backgroundColor = color1;
        foreach (UITexture col in cols)
        {
            col.color = color2;
        }
    }

	public void hide() {
        root.gameObject.SetActive (false);
	}
	
	public void show() {
        root.gameObject.SetActive(true);
	}
}
