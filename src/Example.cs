/*
 * Holds a remote PDF address and, when the component starts, builds paths for a test PDF and a
 * main HTML file under PDFReader.AppDataPath.
 */
using UnityEngine;
using IndieYP;

/// <summary>
/// PDF reader example.
/// </summary>
public class Example : MonoBehaviour 
{	
	public string remotePdf = "http://gradcollege.okstate.edu/sites/default/files/PDF_linking.pdf";
	private string streamingPdf = string.Empty;
	private string localHTML = string.Empty;

	void Start() 
	{
		#region HACK
		streamingPdf = PDFReader.AppDataPath + "/test.pdf";
		localHTML = PDFReader.AppDataPath + "/main.html";
		#endregion
	}

	void OnGUI()
	{
	}
}
