// Stand-ins for the Maptoolkit map component (the map is a server's), the IndieYP PDF reader
// plug-in and the Check1 touch-frame driver (a device): only the members src/ calls.
using UnityEngine;

// src/ names the Maptoolkit namespace (CamManager) and uses Manager without it (MapManagerAccess).
namespace Maptoolkit
{
	/// <summary>The map types by the index ChangeType takes.</summary>
	public enum MapType { Road, Satellite, Hybrid, Terrain }
}

/// <summary>The map component: keeps the map type and "redraws" by printing it.</summary>
public class Manager : MonoBehaviour
{
	public int type;
	public void ChangeType(int type) => this.type = type;
	public void RefreshMap() => Debug.Log("Map refreshed with type " + (Maptoolkit.MapType)type);
}

namespace IndieYP
{
	public static class PDFReader
	{
		/// <summary>The app's data folder.</summary>
		public static string AppDataPath => Application.persistentDataPath;
	}
}

/// <summary>The touch frame's state; the host sets its values.</summary>
public class Check1 : MonoBehaviour
{
	public bool m_Initialised;
	public int touchCount;
	public TouchPoint TouchData = new TouchPoint();

	public class TouchPoint
	{
		public float m_x, m_y;
	}
}
