using UnityEngine;

/// <summary>
/// The scene's look: the fonts and colours that ApplyTemplateSettings puts on the UI.
/// </summary>
public class TemplateManager : MonoBehaviour {

	public Font regularFont;
	public Font boldFont;
	public Font heavyFont;
	public Color mainColor;
	public Color secondaryColor;
	public Color backgroundColor;
}
