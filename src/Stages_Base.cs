/*
 * A minimal stage that hands its buttons an empty click handler, so clicks do nothing, sets
 * _previousStage to 2 and shows itself on Start.
 */
using UnityEngine;

public class Stages_Base : Stages, MenuButton.ButtonEvent {

	void MenuButton.ButtonEvent.OnClick (MenuButton button) {

	}

	public override void Start() {
		base.Start();

        foreach (MenuButton button in buttons) {
			if(button == null) continue;
			button.handler = this;
		}

		_previousStage = 2;
		show();
	}
	
	public override void Update () {
		base.Update();
	}

}
