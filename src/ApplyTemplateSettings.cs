/*
 * Copies fonts and colors from the scene's TemplateManager onto the UI components on this
 * GameObject, once, when Start runs. fontType picks which of the manager's three fonts is used,
 * and colorType picks the palette entry. Each supported component type is checked on its own, so
 * an object that carries several of them (for example a UILabel and a UIButton) gets each
 * treatment in turn. Later changes to the manager or to these enums are not picked up.
 */
using UnityEngine;

public class ApplyTemplateSettings : MonoBehaviour {

	/// <summary>
	/// Used only by the UILabel and UIPopupList branches. The other components ignore it.
	/// </summary>
	public FontType fontType;

	/// <summary>
	/// Each component maps this value in its own way. Some use the chosen color directly, and
	/// others pick a contrasting one (see the UIInput and UIButton branches).
	/// </summary>
	public ColorType colorType;
	public enum FontType
	{
		Regular,
		Bold,
		Heavy
	}
	public enum ColorType
	{
		Main,
		Secondary,
		Background
	}
	// Use this for initialization
	void Start () {
		// This scene scan runs once per object that carries this script. If no manager exists, the
		// method logs and returns before touching any component.
		TemplateManager tm = FindObjectOfType(typeof(TemplateManager)) as TemplateManager;
		if(!tm)
		{
			Debug.Log("Can't find TemplateManager");
			return;
		}


		//Managing UILabel type objects
		if(this.GetComponent<UILabel>() != null)
		{
			// The default case is reached only when fontType holds a value outside the three named
			// ones, for example one cast from an int. It then falls back to the regular font.
			switch(fontType)
			{
			case FontType.Regular :
				this.GetComponent<UILabel>().trueTypeFont = tm.regularFont;
				break;
			case FontType.Bold :
				this.GetComponent<UILabel>().trueTypeFont = tm.boldFont;
				break;
			case FontType.Heavy :
				this.GetComponent<UILabel>().trueTypeFont = tm.heavyFont;
				break;
			default:
				this.GetComponent<UILabel>().trueTypeFont = tm.regularFont;
				break;
			}

			// Labels take the palette color with its own alpha. The sprite, Selectable and mesh
			// branches below keep the component's current alpha instead.
			switch(colorType)
			{
			case ColorType.Main:
				this.GetComponent<UILabel>().color = tm.mainColor;
				break;
			case ColorType.Secondary:
				this.GetComponent<UILabel>().color = tm.secondaryColor;
				break;
			case ColorType.Background:
				this.GetComponent<UILabel>().color = tm.backgroundColor;
				break;
			default:
				this.GetComponent<UILabel>().color = tm.mainColor;
				break;
			}

		}
		
		//Managing UISprite type objects
		if(this.GetComponent<UISprite>() != null)
		{
			switch(colorType)
			{
			case ColorType.Main:
				// Only RGB comes from the palette. For example, a sprite at alpha 0.5 with
				// mainColor (1,0,0,1) ends up as (1,0,0,0.5).
				this.GetComponent<UISprite>().color = new Color(tm.mainColor.r,tm.mainColor.g,tm.mainColor.b,this.GetComponent<UISprite>().color.a);
				break;
			case ColorType.Secondary:
				this.GetComponent<UISprite>().color = new Color(tm.secondaryColor.r,tm.secondaryColor.g,tm.secondaryColor.b,this.GetComponent<UISprite>().color.a);
				break;
			case ColorType.Background:
				this.GetComponent<UISprite>().color = new Color(tm.backgroundColor.r,tm.backgroundColor.g,tm.backgroundColor.b,this.GetComponent<UISprite>().color.a);
				break;
			default:
				this.GetComponent<UISprite>().color = new Color(tm.mainColor.r,tm.mainColor.g,tm.mainColor.b,this.GetComponent<UISprite>().color.a);
				break;
			}
		}

		if(this.GetComponent<UnityEngine.UI.Selectable>() != null)
		{

			UnityEngine.UI.Selectable b = GetComponent<UnityEngine.UI.Selectable>();
			// ColorBlock is a struct, so myCB is a copy. Edits reach the Selectable only through
			// the b.colors assignment at the end of each case.
			UnityEngine.UI.ColorBlock myCB = b.colors;

			// All four states get the same RGB, so the Selectable keeps one hue across normal,
			// highlighted, pressed and disabled. Only the per-state alphas from the inspector
			// still differ.
			switch(colorType)
			{
			case ColorType.Main:
				myCB.pressedColor = new Color(tm.mainColor.r,tm.mainColor.g,tm.mainColor.b,myCB.pressedColor.a);
				myCB.highlightedColor = new Color(tm.mainColor.r,tm.mainColor.g,tm.mainColor.b,myCB.highlightedColor.a);
				myCB.disabledColor = new Color(tm.mainColor.r,tm.mainColor.g,tm.mainColor.b,myCB.disabledColor.a);
				myCB.normalColor = new Color(tm.mainColor.r,tm.mainColor.g,tm.mainColor.b,myCB.normalColor.a);
				b.colors=myCB;
				break;
			case ColorType.Secondary:
				myCB.normalColor = new Color(tm.secondaryColor.r,tm.secondaryColor.g,tm.secondaryColor.b,myCB.normalColor.a);
				myCB.disabledColor = new Color(tm.secondaryColor.r,tm.secondaryColor.g,tm.secondaryColor.b,myCB.disabledColor.a);
				myCB.highlightedColor = new Color(tm.secondaryColor.r,tm.secondaryColor.g,tm.secondaryColor.b,myCB.highlightedColor.a);
				myCB.pressedColor = new Color(tm.secondaryColor.r,tm.secondaryColor.g,tm.secondaryColor.b,myCB.pressedColor.a);
				b.colors=myCB;
				break;
			case ColorType.Background:
				myCB.normalColor = new Color(tm.backgroundColor.r,tm.backgroundColor.g,tm.backgroundColor.b,myCB.normalColor.a);
				myCB.disabledColor = new Color(tm.backgroundColor.r,tm.backgroundColor.g,tm.backgroundColor.b,myCB.disabledColor.a);
				myCB.highlightedColor = new Color(tm.backgroundColor.r,tm.backgroundColor.g,tm.backgroundColor.b,myCB.highlightedColor.a);
				myCB.pressedColor = new Color(tm.backgroundColor.r,tm.backgroundColor.g,tm.backgroundColor.b,myCB.pressedColor.a);
				b.colors=myCB;
				break;
			default:
				myCB.normalColor = new Color(tm.mainColor.r,tm.mainColor.g,tm.mainColor.b,myCB.normalColor.a);
				myCB.disabledColor = new Color(tm.mainColor.r,tm.mainColor.g,tm.mainColor.b,myCB.disabledColor.a);
				myCB.highlightedColor = new Color(tm.mainColor.r,tm.mainColor.g,tm.mainColor.b,myCB.highlightedColor.a);
				myCB.pressedColor = new Color(tm.mainColor.r,tm.mainColor.g,tm.mainColor.b,myCB.pressedColor.a);
				b.colors=myCB;
				break;
			}
		}
		
		//Managing MeshRenderer type objects
		if(this.GetComponent<MeshRenderer>() != null)
		{
			switch(colorType)
			{
			case ColorType.Main:
				// Reading .material gives this renderer its own material instance, so the tint
				// does not change other objects that share the material.
				this.GetComponent<MeshRenderer>().material.color = new Color(tm.mainColor.r,tm.mainColor.g,tm.mainColor.b,this.GetComponent<MeshRenderer>().material.color.a);
				break;
			case ColorType.Secondary:
				this.GetComponent<MeshRenderer>().material.color = new Color(tm.secondaryColor.r,tm.secondaryColor.g,tm.secondaryColor.b,this.GetComponent<MeshRenderer>().material.color.a);
				break;
			case ColorType.Background:
				this.GetComponent<MeshRenderer>().material.color = new Color(tm.backgroundColor.r,tm.backgroundColor.g,tm.backgroundColor.b,this.GetComponent<MeshRenderer>().material.color.a);
				break;
			default:
				this.GetComponent<MeshRenderer>().material.color = new Color(tm.mainColor.r,tm.mainColor.g,tm.mainColor.b,this.GetComponent<MeshRenderer>().material.color.a);
				break;
			}
		}
		
		//Managing UIPopUpList type objects
		if(this.GetComponent<UIPopupList>() != null)
		{
			// Main and Secondary both put mainColor on text, background and highlight. Background
			// puts secondaryColor on the text and backgroundColor on the other two.
			switch(colorType)
			{
			case ColorType.Main:
				this.GetComponent<UIPopupList>().textColor = tm.mainColor;
				this.GetComponent<UIPopupList>().backgroundColor = tm.mainColor;
				this.GetComponent<UIPopupList>().highlightColor = tm.mainColor;
				break;
			case ColorType.Secondary:
				this.GetComponent<UIPopupList>().textColor = tm.mainColor;
				this.GetComponent<UIPopupList>().backgroundColor = tm.mainColor;
				this.GetComponent<UIPopupList>().highlightColor = tm.mainColor;
				break;
			case ColorType.Background:
				this.GetComponent<UIPopupList>().textColor = tm.secondaryColor;
				this.GetComponent<UIPopupList>().backgroundColor = tm.backgroundColor;
				this.GetComponent<UIPopupList>().highlightColor = tm.backgroundColor;
				break;
			default:
				this.GetComponent<UIPopupList>().textColor = tm.mainColor;
				this.GetComponent<UIPopupList>().backgroundColor = tm.mainColor;
				this.GetComponent<UIPopupList>().highlightColor = tm.mainColor;
				break;
			}
			
			switch(fontType)
			{
			case FontType.Regular :
				this.GetComponent<UIPopupList>().trueTypeFont = tm.regularFont;
				break;
			case FontType.Bold :
				this.GetComponent<UIPopupList>().trueTypeFont = tm.boldFont;
				break;
			case FontType.Heavy :
				this.GetComponent<UIPopupList>().trueTypeFont = tm.heavyFont;
				break;
			default:
				this.GetComponent<UIPopupList>().trueTypeFont = tm.regularFont;
				break;
			}
		}
		
		//Managing UIInput type objects
		if(this.GetComponent<UIInput>() != null)
		{
			// Text and caret take the chosen color, and the selection takes a contrasting one. The
			// object's UISprite is set to backgroundColor in every case, overwriting the
			// alpha-preserving tint from the UISprite branch. This branch needs a UISprite on the
			// same object.
			switch(colorType)
			{
			case ColorType.Main:
				this.GetComponent<UIInput>().activeTextColor = tm.mainColor;
				this.GetComponent<UIInput>().caretColor = tm.mainColor;
				this.GetComponent<UIInput>().selectionColor = tm.backgroundColor;
				this.GetComponent<UISprite>().color = tm.backgroundColor;
				break;
			case ColorType.Secondary:
				this.GetComponent<UIInput>().activeTextColor = tm.secondaryColor;
				this.GetComponent<UIInput>().caretColor = tm.secondaryColor;
				this.GetComponent<UIInput>().selectionColor = tm.mainColor;
				this.GetComponent<UISprite>().color = tm.backgroundColor;
				break;
			case ColorType.Background:
				this.GetComponent<UIInput>().activeTextColor = tm.backgroundColor;
				this.GetComponent<UIInput>().caretColor = tm.backgroundColor;
				this.GetComponent<UIInput>().selectionColor = tm.mainColor;
				this.GetComponent<UISprite>().color = tm.backgroundColor;
				break;
			default:
				this.GetComponent<UIInput>().activeTextColor = tm.mainColor;
				this.GetComponent<UIInput>().caretColor = tm.mainColor;
				this.GetComponent<UIInput>().selectionColor = tm.backgroundColor;
				this.GetComponent<UISprite>().color = tm.backgroundColor;
				break;
			}
		}
		
		//Managing UIButtons type objects
		foreach( UIButton b in GetComponents<UIButton>())
		{
			// Every UIButton on the object is handled, and each is classified by what its
			// tweenTarget carries. The label check comes first, so a target with both a UILabel
			// and a UISprite is treated as a label.
			if(b.tweenTarget.GetComponent<UILabel>() != null)
			{
				// Label targets use the chosen color for default and hover, and a contrasting one
				// when pressed. For example, Main gives default/hover mainColor and pressed
				// backgroundColor.
				switch(colorType)
				{
				case ColorType.Main:
					b.defaultColor = tm.mainColor;
					b.hover = tm.mainColor;
					b.pressed = tm.backgroundColor;
					break;
				case ColorType.Secondary:
					b.defaultColor = tm.secondaryColor;
					b.hover = tm.secondaryColor;
					b.pressed = tm.backgroundColor;
					break;
				case ColorType.Background:
					b.defaultColor = tm.backgroundColor;
					b.hover = tm.backgroundColor;
					b.pressed = tm.secondaryColor;
					break;
				// Reached only for an out-of-range colorType. It uses background for default/hover
				// and main when pressed.
				default:
					b.defaultColor = tm.backgroundColor;
					b.hover = tm.backgroundColor;
					b.pressed = tm.mainColor;
					break;
				}
			}else if(b.tweenTarget.GetComponent<UISprite>() != null)
			{
				// Sprite targets get the inverse of the label mapping. Main gives default/hover
				// backgroundColor and pressed mainColor, so a sprite behind a label contrasts with
				// the label's text.
				switch(colorType)
				{
				case ColorType.Main:
					b.defaultColor = tm.backgroundColor;
					b.hover = tm.backgroundColor;
					b.pressed = tm.mainColor;
					break;
				case ColorType.Secondary:
					b.defaultColor = tm.backgroundColor;
					b.hover = tm.backgroundColor;
					b.pressed = tm.mainColor;
					break;
				case ColorType.Background:
					b.defaultColor = tm.mainColor;
					b.hover = tm.mainColor;
					b.pressed = tm.backgroundColor;
					break;
				default:
					b.defaultColor = tm.mainColor;
					b.hover = tm.mainColor;
					b.pressed = tm.backgroundColor;
					break;
				}
			}

		}

	}
}
