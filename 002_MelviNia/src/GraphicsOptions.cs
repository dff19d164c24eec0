/*
 * A two-choice graphics quality section. Pressing low or high sets SelectedOption, which shows the
 * chosen button's stroke and gradient at borderSize, shrinks the other pair to zero size, and
 * writes 0 or 1 to GlobalParams GfxQualityLevel. Initialize wires the buttons, resets the pulse
 * state and selects the option matching the stored level. Each frame, Update pulses the alpha of
 * the selected gradient.
 */
using UnityEngine;


public class GraphicsOptions : GameOptionsBase {
	
	public enum GraphicsSelectedOption {
		High,
		Low
	}
	
	public UISSSButton lowBtn;
	public UISSSButton highBtn;
	
	public SimpleSprite lowStroke;
	public SimpleSprite lowGradient;
	
	public SimpleSprite highStroke;
	public SimpleSprite highGradient;
	
	public SpriteText lowLabel;
	public SpriteText highLabel;
	
	public Vector2 borderSize;
	
	/// <summary>
	/// Setting this also records which gradient Update pulses. Every sprite is reset to opaque
	/// white, so a pulse left on the previously chosen gradient is cleared.
	/// </summary>
	public GraphicsSelectedOption SelectedOption {
		get { return selectedOption;}
		set {
			selectedOption = value;
			if (selectedOption == GraphicsSelectedOption.High) {
				selectedSprite = highGradient;
				
				lowStroke.SetSize(0, 0);
				lowStroke.SetColor(new Color(1f,1f,1f, 1f));
				lowStroke.UpdateUVs();
				
				lowGradient.SetSize(0,0);
				lowGradient.SetColor(new Color(1f,1f,1f, 1f));
				lowGradient.UpdateUVs();
				
				highStroke.SetSize(borderSize.x, borderSize.y);
				highStroke.SetColor(new Color(1f,1f,1f, 1f));
				highStroke.UpdateUVs();
				highGradient.SetSize(borderSize.x, borderSize.y);
				highGradient.SetColor(new Color(1f,1f,1f, 1f));
				highGradient.UpdateUVs();
			}
			else {
				selectedSprite = lowGradient;
				lowStroke.SetSize(borderSize.x, borderSize.y);
				lowStroke.SetColor(new Color(1f,1f,1f, 1f));
				lowStroke.UpdateUVs();
				lowGradient.SetSize(borderSize.x, borderSize.y);
				lowGradient.SetColor(new Color(1f,1f,1f, 1f));
				lowGradient.UpdateUVs();
				
				highStroke.SetSize(0, 0);
				highStroke.SetColor(new Color(1f,1f,1f, 1f));
				highStroke.UpdateUVs();
				
				highGradient.SetSize(0, 0);
				highGradient.SetColor(new Color(1f,1f,1f, 1f));
				highGradient.UpdateUVs();
			}
		}
	}
	
	
	private float alphaSpeed = 1.1f;
	private float minAlpha = 0.3f;
	private float currentAlpha = 1f;
	private bool increasing = false;
	
	private Color currentColor;
	
	
	private GraphicsSelectedOption selectedOption;
	
	private SimpleSprite selectedSprite;
	
	public void Update() {
		if (selectedSprite == null) {
			return;
		}
		
		if (increasing) {
			// Alpha ping-pongs between minAlpha and 1 at alphaSpeed per second. At 1.1, fading
			// from 1 down to 0.3 takes about 0.64 s. The clamp is what lets the exact equality
			// checks become true.
			currentAlpha = Mathf.Clamp(currentAlpha+(alphaSpeed*Time.deltaTime), minAlpha, 1f);
			if (currentAlpha == 1f) {
				increasing = false;
			}
		}
		else {
			currentAlpha = Mathf.Clamp(currentAlpha-(alphaSpeed*Time.deltaTime), minAlpha, 1f);
			if (currentAlpha == minAlpha) {
				increasing = true;
			}
		}
		
		currentColor.a = currentAlpha;
		selectedSprite.SetColor(currentColor);
		selectedSprite.UpdateUVs();
	}
	
	public override void Initialize() {
		lowBtn.OnPressDelegate = OnLowPressed;
		highBtn.OnPressDelegate = OnHighPressed;
		currentColor = new Color(1f, 1f, 1f, 1f);
		currentAlpha = 1f;
		increasing = false;
		SetInitValue();
	}
	
	
	private void SetInitValue() {
		// Any level other than 0 counts as high, and selecting it then writes 1 back.
		if (GlobalParams.Instance.GfxQualityLevel == 0){
			OnLowPressed();
		}
		else {
			OnHighPressed();
		}
	}
	
	
	
	private void OnLowPressed() {
		SelectedOption = GraphicsSelectedOption.Low;
		GlobalParams.Instance.GfxQualityLevel = 0;
	}
	
	
	private void OnHighPressed() {
		SelectedOption = GraphicsSelectedOption.High;
		GlobalParams.Instance.GfxQualityLevel = 1;
	}
	
	
	
	
}
