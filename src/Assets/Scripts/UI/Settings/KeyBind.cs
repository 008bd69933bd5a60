/*
 * A settings-menu button that shows or rebinds one input key, restores the audio sliders, or calls
 * Settings.ClosePartial, depending on keyType and buttonID. On enable it clears its highlight,
 * subscribes UnSelect to EventManager.focus, refreshes its label and may take default focus after
 * a short delay. Select records buttonID in Settings, and Update handles navigation only on the
 * button whose ID matches.
 */
using UnityEngine;
using System.Collections;
using InputSources;
using TelriTor;

public class KeyBind : OgreButton 
{
	[SerializeField] [Header("Hover")]		UISprite 	hoverSprite;
	[SerializeField] [Header("Button")] 	UILabel		keyLabel;
	[SerializeField] 						Key			keyType;
	[SerializeField] 						UISprite	texture;
	
	[SerializeField] [Header("Special Buttons")]	OgreButton 	left;
	[SerializeField] 							OgreButton	right;
	[SerializeField] 							OgreButton	up;
	[SerializeField] 							OgreButton	down;
	
	[SerializeField] [Header("Sliders")]		UISlider 	sfx;
	[SerializeField] 							UISlider	bgm;
	
	[SerializeField] [Header("Desp")]			Transform 	despPos;
	[SerializeField]							GameObject 	despGo;
	
	public override void EnableMore()
	{
		UnSelect();
		StartCoroutine(DelayFocus());
		EventManager.focus += UnSelect;
		Reload(true);
	}
	
	/// <summary>
	/// Waits 0.05 s, then selects only if this is the default-focus button and the input manager
	/// allows highlighting.
	/// </summary>
	IEnumerator DelayFocus()
	{
		yield return StartCoroutine(PauseForSecs(0.05f));
		
		if(defaultFocus && InputManager.input.CanHighlightButton())
			Select();
	}
	
	public override void Reload(bool open = false)
	{
		// Preset shows Custom or the saved preset name. Other keys show either a glyph sprite or
		// text, never both, and a missing texture leaves the label untouched.
		if(keyType == Key.Preset)
		{
			if(InputManager.input.IsCustom())
			{
				keyLabel.text = "Custom";
			}
			else
			{
				keyLabel.text = GameSave.LoadStrData(GameSave.DataType.ControlPreset);
			}
		}
		else
		{
			if(texture == null)
				return;
				
			string texName = InputManager.input.GetTextureName(keyType);
			
			if(texName == string.Empty)
			{
				keyLabel.text = InputManager.input.GetKeyNameStr(keyType);
				texture.alpha = 0;
			}
			else
			{
				texture.spriteName = texName;
				texture.alpha = 1;
				keyLabel.text = string.Empty;
			}
		}
	}
	
	public override void Select()
	{
		base.Select();
		
		if(buttonLabel != null && keyType != Key.None)
			buttonLabel.color = Color.white;
			
		if(hoverSprite != null)
		{
			hoverSprite.color = Color.white;
		}
		
		// Making this the current ID routes Update's input handling to this button.
		Settings.set.SetCurrentID(buttonID);
		Settings.set.SetDesp(keyType);
		
		if(despGo != null)
		{
			if(keyType == Key.None)
			{
				despGo.SetActive(false);
			}
			else
			{
				despGo.SetActive(true);
				
				if(despPos != null)
				{
					despGo.transform.position = despPos.position;
				}
			}
		}
	}
	
	public override void UnSelect()
	{
		base.UnSelect();
		
		if(buttonLabel != null && keyType != Key.None)
			buttonLabel.color = OgreUltis.OgreColor(180f, 180f, 180f, 255f);
		
		if(hoverSprite != null)
		{
			hoverSprite.color = OgreUltis.OgreColor(180f, 180f, 180f, 255f);
		}
		
		if(despGo != null)
		{
			despGo.SetActive(false);
		}
	}
	
	public override void Event()
	{
		// IDs above 90 do nothing, 33 closes part of settings, and 34 restores default volumes.
		// Any other non-Preset key starts capturing a new binding.
		if(buttonID > 90)
			return;
		
		if(buttonID == 33)
		{
			ButtonSelect(false);
			Settings.set.ClosePartial();
		}
		else if(buttonID == 34)
		{
			sfx.value = 0.65f;	
			bgm.value = 0.75f;
		}
		else if(keyType != Key.Preset)
		{
			InputManager.input.NewKey(keyType);
			InputManager.input.EnterKey(true);
		}
	}
	
	public override void Update()
	{
		// Navigation is frozen while a new key is being captured.
		if(InputManager.input.IsReplacKeyActive() || !Settings.set.CanTakeInput())
			return;	
		
		if(Settings.set.GetCurrentID() == buttonID)
		{
			ProcessInput();
		}
	}
	
	override protected void ProcessInput()
	{
		if(!InputManager.input.CanTakeInput())
			return;
		
		float movX = InputManager.input.GetAxis().GetHorizontal();
		float movY = InputManager.input.GetAxis().GetVertical();
		
		float dpadX = InputManager.input.GetAxis().GetDpadX();
		float dpadY = InputManager.input.GetAxis().GetDpadY();
		
		// Explicit neighbours win and are checked right, left, up, down. The first match returns,
		// so stick right plus up picks right when both are set.
		if(left != null || right != null || up != null || down != null)
		{
			if(right != null)
			{
				if(movX > 0 || dpadX > 0)
				{
					right.Select();
					return;
				}
			}
			
			if(left != null)
			{
				if(movX < 0 || dpadX < 0)
				{
					left.Select();
					return;
				}
			}
			
			if(up != null)
			{
				if(movY > 0 || dpadY > 0)
				{
					up.Select();
					return;
				}
			}
			
			if(down != null)
			{
				if(movY < 0 || dpadY < 0)
				{
					down.Select();
					return;
				}
			}
		}
		
		
		// The fallback uses only the vertical part, stick before d-pad. With purely horizontal
		// input the direction is zero, every candidate passes the angle test, and the nearest
		// button in any direction is chosen.
		if(movX != 0 || movY != 0 || dpadX != 0 || dpadY != 0)
		{
			OgreButton node = null;
			
			if(movX != 0 || movY != 0)
			{
				node = NearestNode(new Vector3(0, movY, 0));
			}
			else if(dpadX != 0 || dpadY != 0)
			{
				node = NearestNode(new Vector3(0, dpadY, 0));
			}
			
			if(node != null)
			{
				node.Select();	
			}
		}
	}
	
	/// <summary>
	/// Picks the closest object tagged OgreButton within 90 degrees of input, skipping itself.
	/// Candidates 999 or more units away are never picked, and null is returned if none qualify.
	/// </summary>
	override protected OgreButton NearestNode(Vector3 input)
	{
		GameObject[] nodeList = GameObject.FindGameObjectsWithTag(Tags.Tag.OgreButton.ToString());
		
		float leastDis 	= 999;
		OgreButton closest = null;
		
		for(int i=0; i<nodeList.Length; i++)
		{	
			Vector3 relativePos = nodeList[i].transform.position - transform.position;
			float angle 		= Vector3.Angle(relativePos, input);
			float dis 			= Vector3.Distance(transform.position, nodeList[i].transform.position);
			
			if(dis < leastDis && angle <= 90 && nodeList[i] != gameObject)
			{	
				leastDis = dis;
				closest	= nodeList[i].GetComponent<OgreButton>();
			}
		}
			
		return closest;
	}
}
