/*
 * Turns on-screen buttons and touches into InputManager button states for the ASkater on the same
 * object. Each frame the accelerate state first mirrors the accelerate button. Then any touch
 * still in progress on the lower-left half of the screen sets accelerate, and one on the
 * lower-right half sets jump. Pressing the jump button also sets jump. Without an ASkater, Init
 * wires nothing and Update does nothing.
 */
using UnityEngine;

using Obdalio;
using Obdalio.GUI;

public class PlayerInputButtons : APresenter {
	
	ASkater skater;
	
	public Button accelerateButton;
	public Button jumpButton;
	
	protected override void Init () {
		base.Init ();
		
		skater = GetComponent <ASkater>();
		
		if (skater == null)
			return;

		jumpButton.Down += (sender, args) => {
			Platform.Instance.Log ("jump button event handler called");
			InputManager.Instance.buttons[skater.jumpButton] = true;
		};
		
		// Both rects are computed once, from the screen size at the time Init runs.
		accelerate_rect = new Rect (
				Screen.width * 	0.0f,
				Screen.height * 0.5f,
				Screen.width * 	0.5f,
				Screen.height * 0.5f);
		
		jump_rect = new Rect (
				Screen.width * 	0.5f,
				Screen.height * 0.5f,
				Screen.width * 	0.5f,
				Screen.height * 0.5f);

	}
	
	Rect accelerate_rect;
	Rect jump_rect;
	
	public void Update () {
		
		if (skater == null)
			return;
		
		InputManager.Instance.buttons[skater.accelerateButton] = accelerateButton.Active;
		jumpButton.color = accelerateButton.color = new Color (1, 1, 1, 0.5f);
		foreach (Touch t in Input.touches) {
			if (t.phase != TouchPhase.Canceled && t.phase != TouchPhase.Ended) {
				// Touch positions count y from the bottom. Flipping y puts them in GUI
				// coordinates, so rects starting at half the height cover the lower half.
				Vector2 touchPos = new Vector2 (t.position.x, Screen.height - t.position.y);
				
				if (accelerate_rect.Contains(touchPos)) {
					InputManager.Instance.buttons[skater.accelerateButton] = true;
				}
				
				if (jump_rect.Contains(touchPos)) {
					InputManager.Instance.buttons[skater.jumpButton] = true;
				}
			}
		}
	}
}
