/*
 * Pulsing button that advances from ready to primed to confirmed on each press, skipping primed
 * when hasPrimedState is false, and shows the matching string and material. A press sets the pulse
 * transform to pulseSize and enables the component, so Update eases the scale back toward
 * pulseAnimatorDefault. reset returns the state to ready and refreshes the text.
 */
using UnityEngine;

[System.Serializable]
public class MyButton : MonoBehaviour
{
	public Transform pulseAnimator;
	public float pulseAnimatorDefault = 1.0f;
	public float pulseSize = 1.4f;
	public float pulseSpeed = 10;
	
	public ButtonState state;
	public TextMesh[] myText;
	public Renderer[] myTextRenderer;
	
	public string readyString;
	public string primedString;
	public string confirmedString;
	public Material readyColor;
	public Material primedColor;
	public Material confirmedColor;

	public bool hasPrimedState = true;

	public virtual void Awake ()
	{
		// Update does not run until press enables the component.
		enabled = false;
	}

	public virtual void Update ()
	{
		// Eases toward the default by deltaTime times pulseSpeed of the remaining gap each frame,
		// e.g. 0.016 * 10 closes 16% of the gap.
		var lerpPos = Mathf.Lerp(pulseAnimator.localScale.x, pulseAnimatorDefault, Time.deltaTime * pulseSpeed);
		var tmpScale = pulseAnimator.localScale;
		tmpScale.x = lerpPos;
		tmpScale.y = lerpPos;
		tmpScale.z = lerpPos;
		pulseAnimator.localScale = tmpScale;

	}

	public virtual void press ()
	{
		pulseAnimator.localScale = new Vector3(pulseSize,pulseSize,pulseSize);
		enabled = true;
		if(state == ButtonState.ready)
		{
			if(hasPrimedState)
			{
				state = ButtonState.primed;
			}
			else
			{
				state = ButtonState.confirmed;
			}
		}
		else if(state == ButtonState.primed)
		{
			// A press while already confirmed leaves the state unchanged but still pulses and
			// rewrites the text.
			state = ButtonState.confirmed;
		}
		
		updateText();
	}

	public virtual void reset ()
	{
		state = ButtonState.ready;
		updateText();
	}

	public virtual void updateText ()
	{
		if(state == ButtonState.ready)
		{
			for(var i = 0; i < myText.Length; i++)
			{
				myText[i].text = readyString;
			}
			
			// Only the first text renderer receives the state's material.
			myTextRenderer[0].material = readyColor;
			
		}
		else if(state == ButtonState.primed)
		{
			
			for(var i = 0; i < myText.Length; i++)
			{
				myText[i].text = primedString;
			}
			
			myTextRenderer[0].material = primedColor;
			
		}
		else if(state == ButtonState.confirmed)
		{
			for(var i = 0; i < myText.Length; i++)
			{
				myText[i].text = confirmedString;
			}
			
			myTextRenderer[0].material = confirmedColor;
		}
	}
}
