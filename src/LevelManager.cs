/*
 * Sorts apartment objects by their AppartType number, shows or hides them by level and by filter
 * toggles, and opens PDF files named after the selected apartment. Start fills AllT1 to AllT5 and
 * deactivates every object tagged with a levelList entry, keeping these objects in disabledGo. It
 * then reactivates only those tagged "Plan de masse". ActiveLevel later switches disabledGo to
 * another tag. ShowToolPDF stores the chosen name in currentLabel, which the PDF methods use to
 * build a file path.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {

	public ThreeDLevelManager threeDLevelManager;
	/// <summary>
	/// Filled in Start on top of whatever the inspector assigned. Objects whose type falls outside
	/// 1 to 5 are kept in none of these lists.
	/// </summary>
	public List<GameObject> AllT1;
	public List<GameObject> AllT2;
	public List<GameObject> AllT3;
	public List<GameObject> AllT4;
	public List<GameObject> AllT5;

	public List<string> levelList;
	/// <summary>
	/// Holds every object found through a levelList tag in Start. ActiveLevel and the end of Start
	/// switch only these objects.
	/// </summary>
	public List<GameObject> disabledGo;
	public UILabel appartLabel;
	public TweenPosition tweenTooltip;
	public UIToggle ToggleT1;
	public UIToggle ToggleT2;
	public UIToggle ToggleT3;
	public UIToggle ToggleT4;
	public UIToggle ToggleT5;

	private string currentLabel = string.Empty;
	/// <summary>
	/// Prefix placed before the label in the PDF file name. It is "3D" only during Show3DPDF and
	/// Diffuse3DPDF.
	/// </summary>
	private string pdfmode = string.Empty;

	void Awake() {

	}

	// Use this for initialization
	void Start () {

		AppartType[] appTypes = GameObject.FindObjectsOfType<AppartType>();
		foreach(AppartType curType in appTypes) {
			if(curType.appartType == 1 )
				AllT1.Add(curType.gameObject);
			if(curType.appartType == 2 )
				AllT2.Add(curType.gameObject);
			if(curType.appartType == 3 )
				AllT3.Add(curType.gameObject);
			if(curType.appartType == 4 )
				AllT4.Add(curType.gameObject);
			if(curType.appartType == 5 )
				AllT5.Add(curType.gameObject);
		}

		// Each entry must be a tag defined in the project. FindGameObjectsWithTag returns only
		// active objects, and matches are deactivated at once, so a repeated entry adds nothing
		// twice.
		foreach(string curLevel in levelList)
		{
			foreach( GameObject curAppart in GameObject.FindGameObjectsWithTag( curLevel ) )
			{
				disabledGo.Add( curAppart );
				curAppart.SetActive(false);
			}
		}

		// Of the stored objects, only those tagged "Plan de masse" end up active, which is the
		// same rule ActiveLevel applies with that tag.
		foreach(GameObject curAppart in disabledGo)
		{
			curAppart.SetActive(curAppart.tag == "Plan de masse");
		}

	}
	
	public void refreshAppartFilter()
	{
		// Calls during the first second after the level loads leave Start's activation untouched.
		if(Time.timeSinceLevelLoad < 1.0f)return;

		// An object stays active only if its type toggle is on and it is in the R list whose
		// number equals currentLvl. For example, with currentLvl 2, a type-2 object in R2GoEx is
		// shown only while ToggleT2 is on. A currentLvl outside 0 to 5 hides every object in these
		// lists. The four loops below apply the same rule to the other types.
		foreach(GameObject curAppart in AllT2)
		{
			curAppart.SetActive(ToggleT2.value && (threeDLevelManager.R0GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 0 ||
			                                      threeDLevelManager.R1GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 1 ||
			                                      threeDLevelManager.R2GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 2 ||
			                                      threeDLevelManager.R3GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 3 ||
			                                      threeDLevelManager.R4GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 4 ||
			                                      threeDLevelManager.R5GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 5 ));

		}
		
		foreach(GameObject curAppart in AllT3)
		{
			curAppart.SetActive(ToggleT3.value && (threeDLevelManager.R0GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 0 ||
			                                      threeDLevelManager.R1GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 1 ||
			                                      threeDLevelManager.R2GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 2 ||
			                                      threeDLevelManager.R3GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 3 ||
			                                      threeDLevelManager.R4GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 4 ||
			                                      threeDLevelManager.R5GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 5 ));
			
		}
		
		foreach(GameObject curAppart in AllT4)
		{
			curAppart.SetActive(ToggleT4.value && (threeDLevelManager.R0GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 0 ||
			                                      threeDLevelManager.R1GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 1 ||
			                                      threeDLevelManager.R2GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 2 ||
			                                      threeDLevelManager.R3GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 3 ||
			                                      threeDLevelManager.R4GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 4 ||
			                                      threeDLevelManager.R5GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 5 ));
			
		}
		
		foreach(GameObject curAppart in AllT1)
		{
			curAppart.SetActive(ToggleT1.value && (threeDLevelManager.R0GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 0 ||
			                                      threeDLevelManager.R1GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 1 ||
			                                      threeDLevelManager.R2GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 2 ||
			                                      threeDLevelManager.R3GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 3 ||
			                                      threeDLevelManager.R4GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 4 ||
			                                      threeDLevelManager.R5GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 5 ));
		}
		
		foreach(GameObject curAppart in AllT5)
		{
			curAppart.SetActive(ToggleT5.value &&  (threeDLevelManager.R0GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 0 ||
			                                      threeDLevelManager.R1GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 1 ||
			                                      threeDLevelManager.R2GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 2 ||
			                                      threeDLevelManager.R3GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 3 ||
			                                      threeDLevelManager.R4GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 4 ||
			                                      threeDLevelManager.R5GoEx.Contains(curAppart) && threeDLevelManager.currentLvl == 5 ));			
		}
	}

	/// <summary>
	/// Objects not collected in Start are unaffected. For example, passing a tag no stored object
	/// has hides them all.
	/// </summary>
	public void ActiveLevel(string value)
	{
		foreach(GameObject curAppart in disabledGo)
		{
			curAppart.SetActive(curAppart.tag == value);
		}
	}

	public void ShowToolPDF(string value, bool forceOpen = false ) 
	{

		// Returns while the pointer is over a UI collider, unless forceOpen is set or the loaded
		// scene is "Main".
		if(UICamera.hoveredObject != null && 
			UICamera.hoveredObject.collider != null &&
			!forceOpen && 
			Application.loadedLevelName != "Main"
			)
			return;
		#region SetappartLabel


		tweenTooltip.PlayForward();
		// Outside "Main", the camera also focuses the object whose name is value, at zoom 1.
		if(Application.loadedLevelName != "Main")
			FindObjectOfType<FakeOrbitController>().FocusObjectNamedAtZoom( value, 1.0f);
		else {

		}

		appartLabel.text = value;
		// This label is the file name that later ShowPDF and DiffusePDF calls open.
		currentLabel = value;
		#endregion
	}

	public void HideToolPDF()
	{
		tweenTooltip.PlayReverse();
	}

	public void Show3DPDF()
	{
		// The prefix is set only around this call. For example, the label "A12" opens
		// streamingAssetsPath + "/3DA12.pdf", and the next plain ShowPDF opens "A12.pdf" again.
		pdfmode = "3D";
		ShowPDF();
		pdfmode = string.Empty;
	}

	public void ShowPDF()
	{
		// Builds a file URL inside StreamingAssets. With no label chosen yet, the name is just
		// ".pdf" or "3D.pdf".
		Application.OpenURL("file://" + Application.streamingAssetsPath + "/" + pdfmode + currentLabel + ".pdf");
	}
	
	public void Diffuse3DPDF ()
	{
		pdfmode = "3D";
		DiffusePDF();
		pdfmode = string.Empty;
	}
	
	public void DiffusePDF ()
	{
		// Builds the same path as ShowPDF.
		Application.OpenURL("file://" + Application.streamingAssetsPath + "/" + pdfmode + currentLabel + ".pdf");
	}
}
