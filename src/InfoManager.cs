using UnityEngine;
using System.Collections;

public class InfoManager : MonoBehaviour {

	public GameObject infoPanel;

	/// <summary>
	/// Despite its name, true here means the panel is closed: CloseInfoPanel sets it and
	/// OpenInfoPanel clears it.
	/// </summary>
	public bool bIsOpen;

	public bool IsScaleOffAfterTween = false;
	public float DownScaleYOffset;//pour fermer en général

	public TweenRotation arrowTween;

	private Vector3 baseScale; //Scale initiale
	private Vector3 OffScale;//Scale à 0.01


	private Vector3 basePos; //position à t0 pour ouverture des InfoPanel

	// Use this for initialization
	void Start () 
	{
		//Vérification rapide
		if(!infoPanel) return;
		//On garde la position et les echelles initialles en mémoire
		basePos = infoPanel.transform.localPosition;
		baseScale = infoPanel.transform.localScale;
		// Squashes the panel on Y only, keeping the width.
		OffScale = new Vector3(1,0.01f,1);

	}

	//méthode pour rétrécir la boite d'Info
	public void ToggleScale()
	{
		//Si la Position du InfoPanel reste identique et qu'on ferme pas, ce n'est pas la peine de bouger
		//autant return directement
		if(basePos == infoPanel.transform.localPosition || !IsScaleOffAfterTween) return;


		//Scale du InfoPanel réduite
		infoPanel.transform.localScale = OffScale;
		//Position du InfoPanel +  offset
		infoPanel.transform.localPosition = basePos + new Vector3(0,DownScaleYOffset,0);
	}


	IEnumerator EnableCollider()
	{
		// Waits for the slide to finish, plus 0.1 s, before colliders follow the final state.
		yield return new WaitForSeconds(infoPanel.GetComponent<TweenPosition>().duration + 0.1f);
		foreach(Collider col in infoPanel.GetComponentsInChildren<Collider>())
		{
			col.enabled = (!bIsOpen);
		}
	}

	public void OpenInfoPanel()
	{

		//Boite ouverte ? On ne fait rien
		if(!bIsOpen) return;
		bIsOpen = false;
		
		if (!IsScaleOffAfterTween)
		{
			foreach(Collider col in infoPanel.GetComponentsInChildren<Collider>())
			{
				col.enabled = false;
			}
		}
		
		
		//Scale de la boîte initiale
		infoPanel.transform.localScale = baseScale;
				
		//lance l'animation, qui remonte la boite vers sa position initiale
		infoPanel.GetComponent<TweenPosition>().PlayReverse();
		
		//Si IsScaleOffAfterTween
		if (IsScaleOffAfterTween)
			StartCoroutine(EnableCollider());
	}


	public void CloseInfoPanel()
	{
		//Boite déjà fermée ? On ne fait rien
		if(bIsOpen) return;
		bIsOpen = true;
		//réactive les collider, NE fonctionne pas en coroutine car dès la première frame le
		//collider n'est plus pickable
		if (!IsScaleOffAfterTween)
		{
			foreach(Collider col in infoPanel.GetComponentsInChildren<Collider>())
			{
				col.enabled = true;
			}
		}
		
		// The first child's alpha tween is removed and its sprite made fully opaque, which stops
		// that fade for good.
		if (transform.GetChild(0).GetComponent<TweenAlpha>() != null)
		{
			if (transform.GetChild(0).GetComponent<UISprite >())
			{
				Color col = transform.GetChild(0).GetComponent<UISprite>().color;
				transform.GetChild(0).GetComponent<UISprite>().color = new Color(col.r,col.g,col.b,1);
			}

			Destroy(transform.GetChild(0).GetComponent<TweenAlpha>());
		}

		//lance l'animation de la boite
		infoPanel.GetComponent<TweenPosition>().PlayForward();
		//Si Scale à 0
		if (IsScaleOffAfterTween)
		{
			// In scale-off mode, colliders are turned off as soon as closing starts.
			foreach(Collider col in infoPanel.GetComponentsInChildren<Collider>())
			{
				col.enabled = false;
			}
			infoPanel.transform.localScale = baseScale;
		}
	}

	public void ToggleInfoPanel()
	{
		//Si y a une animation de fleche
		if (arrowTween)
			arrowTween.Toggle();

		//Si bIsOpen == true ouvrir la boite, sinon fermer la boite
		if (bIsOpen)
			OpenInfoPanel();
		else
			CloseInfoPanel();

	}
}
