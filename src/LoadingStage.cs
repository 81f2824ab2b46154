/*
 * Shows a localized loading label with animated dots while the Game scene loads, scaling the group
 * down when it is too wide.
 */
using UnityEngine;

public class LoadingStage : MonoBehaviour 
{
    private const int DOTS_W = 82;
    private const int MAX_WIDTH = 580;
    private const int COUNT = 60;

    public GameObject contener;
    public UILabel label;
    public GameObject dotsContener;
    public GameObject[] dots;
    private int _dotCount;
    private int _count = COUNT;

    void Start() {
        label.text = TextManager.GetText(GText.RES_LOADING);
        // w is the label plus dot width, and both are placed at label.width - w/2 with integer
        // division. A label of 300 gives w 382 and x 109. Above 580, the container scales by
        // 580/w.
        int w = label.width + DOTS_W;

        Vector3 pos = Vector3.zero;
        contener.transform.localPosition = pos;

        pos.x = label.width-w/2;
        label.transform.localPosition = pos;
        dotsContener.transform.localPosition = pos;

        if (w>MAX_WIDTH)
        {
            float coef = (float)MAX_WIDTH/w;
            contener.transform.localScale = Vector3.one*coef;
        }
        Application.LoadLevel("Game");
        _count = COUNT;
    }

    void Update () {
        _count --;
        if (_count == 0)
        {
            _count = COUNT;
            _dotCount++;
            // Every 60 frames the step cycles from 0 to 5, and the visible dot count goes 3, 2, 1,
            // 0, 1, 2.
            _dotCount %= 6;
            dots[0].SetActive(!(_dotCount >0 && _dotCount < 4));
            dots[1].SetActive(!(_dotCount >1 && _dotCount < 5));
            dots[2].SetActive(_dotCount < 3);
        }
    }
}
