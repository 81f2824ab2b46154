/*
 * A text-only menu button whose background either grows with its label (resize on) or keeps its
 * width while the label is shrunk to fit. refresh reapplies _fontSize first so the width is
 * measured at the intended size, with a margin of 36 on each side.
 */
using UnityEngine;

public class ButtonLabel : MenuButton {
    public bool resize = true;

    private int _marginW = 36;

	protected override void Start() {
    }

    protected override void Update() {
	}

    public override void setLabel(string str)
    {
		text = str;
        refresh ();
    }

    public int width
    {
        get { return sprite.width; }
        set { sprite.width = value; }
    }

	protected override void refresh() {
        float w;
        int m = _marginW*2;

        label.fontSize = _fontSize;
        Vector2 size = label.printedSize;
        
        // The label width is multiplied by its x scale to compare it in the button's units, e.g.
        // 200 at scale 0.5 counts as 100.
        float wReal = label.width * label.transform.localScale.x;

        if (resize)
        {
            w = wReal + m;

            if (w > MAX_WIDTH)
            {
                w = MAX_WIDTH;
                resizeLabel(MAX_WIDTH - m);
            }

            sprite.width = (int)w;
            resizeCollider(w);
        }
        else {
            // With a fixed sprite the room for text is its width minus 72, and the label is shrunk
            // only when it overflows that.
            w = sprite.width - m;

            if (wReal > w)
            {
                resizeLabel((int)w);
            }
        }
	}
}
