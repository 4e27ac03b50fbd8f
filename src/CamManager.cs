/*
 * Switches the view among five camera rigs by activating exactly one GameObject, hidden behind a
 * fade overlay that is loaded from Resources. Public setters write cameraMode and start
 * SwicthCameraModeCor unless a fade is running, and bisFading guards that window. After a switch,
 * FacadeB and FacadeC are stored back as Facade, so the double-tap cycle treats all facade views
 * alike. Start applies the initial mode without a fade and records the pedestrian camera pose that
 * switches reset to. The facade and minimap panels are slid in and out by tweens, with bools
 * tracking their state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Maptoolkit;

public class CamManager : MonoBehaviour
{
	public ThreeDLevelManager threeDLevelManager;

	public List<InfoManager> InfoManagerToSetAtCameraSwitches;

	public GameObject OrbitalCam;

	public GameObject FacadeCam;

	public GameObject FacadeCamB;

	public GameObject FacadeCamC;

	public GameObject PietonCam;

	public TweenPosition facadePanelTween;

	public TweenPosition MinimapPanelTween;

	public bool bFacadePanelShown;

	public bool bMinimapShown;

	public CameraMode cameraMode;

	public GameObject Boussole;

	/// <summary>
	/// True for the whole coroutine. While it is set, the setters still write cameraMode but start
	/// nothing. A mode written during the first fade is still applied, because the switch reads
	/// cameraMode only after that wait.
	/// </summary>
	private bool bisFading;



	/// <summary>
	/// Captured in Start and restored whenever a switch runs with resetpos true.
	/// </summary>
	private Vector3 m_FPBasePos;

	private Quaternion m_FPBaseRot;



	public enum CameraMode
	{
		Facade,		
		FacadeB,
		FacadeC,
		Orbital,
		Pieton
	}



	// Use this for initialization
	void Start ()
	{
		// At launch, remember the initial transform of the FP camera (which was previously set in the scene).
		if(PietonCam)
		{
			m_FPBasePos = PietonCam.transform.position;
			m_FPBaseRot = PietonCam.transform.rotation;
		}

		Application.targetFrameRate = 60;
		
		switch(cameraMode)
		{
		case CameraMode.Facade:
			this.OrbitalCam.SetActive(false);
			this.PietonCam.SetActive(false);
			this.FacadeCam.SetActive(true);
			this.FacadeCamB.SetActive(false);
			this.FacadeCamC.SetActive(false);
			cameraMode = CameraMode.Facade;
			break;
			
			
		case CameraMode.FacadeB:
			this.OrbitalCam.SetActive(false);
			this.PietonCam.SetActive(false);	
			this.FacadeCam.SetActive(false);
			this.FacadeCamB.SetActive(true);
			this.FacadeCamC.SetActive(false);
			// The facade variants are stored back as Facade after their camera is activated. The
			// same happens in the coroutine.
			cameraMode = CameraMode.Facade;
			break;
		
		case CameraMode.FacadeC:
			this.OrbitalCam.SetActive(false);
			this.PietonCam.SetActive(false);	
			this.FacadeCam.SetActive(false);
			this.FacadeCamB.SetActive(false);
			this.FacadeCamC.SetActive(true);
			cameraMode = CameraMode.Facade;
			break;

		case CameraMode.Orbital:
			this.OrbitalCam.SetActive(true);
			this.PietonCam.SetActive(false);
			this.FacadeCam.SetActive(false);
			this.FacadeCamB.SetActive(false);
			this.FacadeCamC.SetActive(false);
			cameraMode = CameraMode.Orbital;
			break;
			
		case CameraMode.Pieton:
			this.OrbitalCam.SetActive(false);
			this.PietonCam.SetActive(true);
			this.FacadeCam.SetActive(false);
			this.FacadeCamB.SetActive(false);
			this.FacadeCamC.SetActive(false);
			cameraMode = CameraMode.Pieton;
			break;
		}
	}
	
	/// <summary>
	/// The mobile double tap: goes to the next mode, Facade → Orbital → Pieton → Facade.
	/// </summary>
	public void SwicthCameraMode()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
			return;
		if(Input.GetTouch(0).tapCount != 2)
			return;
		if(bisFading)
			return;

		// The facade views are stored as Facade, so all three go on to Orbital.
		if(cameraMode == CameraMode.Facade)
			cameraMode = CameraMode.Orbital;
		else if(cameraMode == CameraMode.Orbital)
			cameraMode = CameraMode.Pieton;
		else
			cameraMode = CameraMode.Facade;
		StartCoroutine(SwicthCameraModeCor());
	}
	
	public void SetFacadeCam()
	{
		cameraMode = CameraMode.Facade;
		if(!bisFading)
		{
			StartCoroutine(SwicthCameraModeCor());
		}
	}

	/// <summary>
	/// The default here is false, while the coroutine's default is true. So SetPietonCam keeps the
	/// pedestrian pose unless asked, and every other setter resets it.
	/// </summary>
	public void SetPietonCam(bool resetpos = false)
	{
		cameraMode = CameraMode.Pieton;
		if(!bisFading)
		{
			StartCoroutine(SwicthCameraModeCor(resetpos));
		}
	}
	
	public void SetFacadeBCam()
	{
		cameraMode = CameraMode.FacadeB;
		if(!bisFading)
		{
			StartCoroutine(SwicthCameraModeCor());
		}
	}
	
	public void SetFacadeCCam()
	{
		cameraMode = CameraMode.FacadeC;
		if(!bisFading)
		{
			StartCoroutine(SwicthCameraModeCor());
		}
	}
	
	public void SetOrbitalCam()
	{
		cameraMode = CameraMode.Orbital;
		if(!bisFading)
		{
			StartCoroutine(SwicthCameraModeCor());
		}
	}
	
	public void HideMinimapPanel()
	{
		bMinimapShown = false;
		MinimapPanelTween.PlayReverse();
	}

	public void ShowMinimapPanel()
	{
		bMinimapShown = true;
		MinimapPanelTween.PlayForward();
	}

	public void ToggleMinimapPanel()
	{
		if(bMinimapShown)
		{
			HideMinimapPanel();
		}
		else
		{
			ShowMinimapPanel();
		}
	}






	public void HideFacadePanel()
	{
		bFacadePanelShown = false;
		facadePanelTween.PlayReverse();
	}
	
	
	public void ShowFacadePanel()
	{
		// Showing the facade panel first switches PDV mode off, so the two are never on together
		// through this path.
		if(threeDLevelManager.PDVEnabled)
		{
			threeDLevelManager.TogglePDVMode();
		}

		bFacadePanelShown = true;
		facadePanelTween.PlayForward();
	}
	
	
	public void ToggleFacadePanel()
	{
		if(bFacadePanelShown)
		{
			HideFacadePanel();
		}else{
			ShowFacadePanel();
		}
	}

	/// <summary>
	/// Opens every closed info panel when the camera switches; an InfoManager's bIsOpen is true while
	/// it is closed.
	/// </summary>
	void OpenAllTween()
	{
		foreach(InfoManager myInfo in InfoManagerToSetAtCameraSwitches)
		{
			if(myInfo.bIsOpen)
			{
				myInfo.ToggleInfoPanel();
			}
		}
	}

	void UpdateBoussole()
	{
		if(!Boussole)
			return;

		Boussole.GetComponent<ConnectTransform>().connectedTransform = Camera.main.transform;
	}

	private IEnumerator SwicthCameraModeCor(bool resetpos = true)
	{


		// The facade panel is slid away on every switch, whichever mode is chosen.
		HideFacadePanel();

		this.bisFading = true;
		// Timing: fade in over ta.duration, switch cameras, wait 0.5 s, fade out over ta.duration,
		// then destroy. With a duration of 0.3 s, bisFading stays true for about 1.1 s.
		// DontDestroyOnLoad keeps the overlay alive if a scene loads mid-fade.
		GameObject fade = Instantiate(Resources.Load("Fade")) as GameObject;
		fade.transform.position = Vector3.zero;
		DontDestroyOnLoad(fade);
		TweenAlpha ta = fade.GetComponent<TweenAlpha>();
		ta.to=1f;
		yield return new WaitForSeconds(ta.duration);
		
		switch(cameraMode)
		{
		case CameraMode.Facade:
			this.OrbitalCam.SetActive(false);
			this.PietonCam.SetActive(false);
			this.FacadeCam.SetActive(true);
			this.FacadeCamB.SetActive(false);
			this.FacadeCamC.SetActive(false);
			cameraMode = CameraMode.Facade;
			break;
			
		case CameraMode.FacadeB:
			this.OrbitalCam.SetActive(false);
			this.PietonCam.SetActive(false);	
			this.FacadeCam.SetActive(false);
			this.FacadeCamB.SetActive(true);
			this.FacadeCamC.SetActive(false);
			cameraMode = CameraMode.Facade;
			break;
		
		case CameraMode.FacadeC:
			this.OrbitalCam.SetActive(false);
			this.PietonCam.SetActive(false);	
			this.FacadeCam.SetActive(false);
			this.FacadeCamB.SetActive(false);
			this.FacadeCamC.SetActive(true);
			cameraMode = CameraMode.Facade;
			break;
			
		case CameraMode.Orbital:
			this.OrbitalCam.SetActive(true);
			// Switching to orbital restarts its MouseOrbitCS at its reset position.
			if(OrbitalCam)
				OrbitalCam.GetComponentInChildren<MouseOrbitCS>().ResetPosition();
			this.PietonCam.SetActive(false);
			this.FacadeCam.SetActive(false);
			this.FacadeCamB.SetActive(false);
			this.FacadeCamC.SetActive(false);
			cameraMode = CameraMode.Orbital;
			break;
			
		case CameraMode.Pieton:
			this.OrbitalCam.SetActive(false);
			this.PietonCam.SetActive(true);
			this.FacadeCam.SetActive(false);	
			this.FacadeCamB.SetActive(false);
			this.FacadeCamC.SetActive(false);
			cameraMode = CameraMode.Pieton;
			break;
		}
		yield return new WaitForSeconds(0.5f);

		// Runs after activation, so Camera.main is looked up among the cameras active after the
		// switch.
		UpdateBoussole();

		// The reset applies to the pedestrian camera whatever mode was chosen, including when it
		// has just been deactivated.
		if(resetpos)
		{
			// Reset position of FreeCam.
			PietonCam.transform.position = m_FPBasePos;
			PietonCam.transform.rotation = m_FPBaseRot;
		}

		OpenAllTween();

		ta.PlayReverse();
		yield return new WaitForSeconds(ta.duration);
		Destroy(fade);
		this.bisFading = false;
		
		
		yield return null;
		
	}
}
