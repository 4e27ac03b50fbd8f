/*
 * Writes a list of 800 KML-style Placemark fragments to test.xml under Application.dataPath when
 * the object starts. All entries share one location, tilt and range. Only the heading changes,
 * 0.45° per entry, so 800 entries cover 0 to 359.55°, one full turn. The invariant culture keeps
 * the decimal point as a dot. No enclosing document element is written.
 */
using System.Globalization;
using System.IO;
using UnityEngine;



public class GenerateXML : MonoBehaviour 
{

	private string longitude = "3.144657691146817";
	private string latitude = "50.72637145390905";
	private string altitude = "0";
	private string tilt = "56";
	private string range = "90";

	private int nbShot = 800;

	private string text = string.Empty;

	// Use this for initialization
	void Start () 
	{
		for (int i = 0; i <nbShot; i++)
		{
			text +=	"<Placemark>\n" +
				"<name>"+i+"</name>\n" +
				"<LookAt>\n" +
				"<longitude>"+longitude+"</longitude>\n" +
				"<latitude>"+latitude+"</latitude>\n" +
				"<altitude>"+altitude+"</altitude>\n" +
				"<heading>"+(0.45f*i).ToString(CultureInfo.InvariantCulture) + "</heading>\n" +
				"<tilt>"+tilt+"</tilt>\n" +
				"<range>"+range+"</range>\n" +
				"<gx:altitudeMode>relativeToSeaFloor</gx:altitudeMode>\n" +
				"</LookAt>\n" +
				"<styleUrl>#m_ylw-pushpin</styleUrl>\n" +
				"<Point>\n" +
				"<coordinates>"+longitude +","+latitude+","+altitude+"</coordinates>\n" +
				"</Point>\n" +
				"</Placemark>\n";	
		}

		File.WriteAllText(Application.dataPath + "/test.xml", text);
	}
	

	

}
