using UnityEngine;

/// <summary>
/// Shrinks the viewport by viewportOffset and moves the image by the same amount the other way, so
/// an overlay follows a panned picture (FakeOrbitController sets it to minus the pan).
/// </summary>
public class CamScript : MonoBehaviour {

	public bool bStop;

	public Vector2 viewportOffset;
	void OnPreCull(){
		if(bStop)
			return;

		// A positive offset trims the top or right; a negative one trims the bottom or left. An
		// offset of 0.25 gives a 0.75 viewport.
		Rect offsetCameraRect = new Rect(0f, 0f, 1f, 1f);
		Vector2 projectionOffset = Vector2.one;
		if(viewportOffset.y >= 0f){
			offsetCameraRect.height = 1f - viewportOffset.y;
			projectionOffset.y = 1f;
		}else{
			offsetCameraRect.y = -viewportOffset.y;
			offsetCameraRect.height = 1f + viewportOffset.y;
			projectionOffset.y = -1f;
		}
		
		if(viewportOffset.x >= 0f){
			offsetCameraRect.width = 1f - viewportOffset.x;
			projectionOffset.x= 1f;
		}else{
			offsetCameraRect.x = -viewportOffset.x;
			offsetCameraRect.width = 1f + viewportOffset.x;
			projectionOffset.x = -1f;
		}
		
		// A zero size would divide by zero in the scale below.
		if(offsetCameraRect.width == 0f){
			offsetCameraRect.width = 0.001f;
		}
		
		if(offsetCameraRect.height == 0f){
			offsetCameraRect.height = 0.001f;
		}
		
		// The plain projection is taken at full-screen rect, so the aspect ratio is unchanged by
		// the offset.
		camera.rect = new Rect(0f, 0f, 1f, 1f);
		camera.ResetProjectionMatrix();
		Matrix4x4 normalProjectionMatrix = camera.projectionMatrix;
		camera.rect = offsetCameraRect;
		// The scale is 1/size, and the move of ±(1 − 1/size) lines up one edge. A width of 0.75
		// gives a scale of 1.333 and a move of −0.333.
		Matrix4x4 offsetProjectionMatrix = Matrix4x4.TRS(
			new Vector3(
			projectionOffset.x * (-1f / offsetCameraRect.width + 1f), 
			projectionOffset.y * (-1f / offsetCameraRect.height + 1f), 
			0f), 
			Quaternion.identity,
			new Vector3(1f / offsetCameraRect.width, 1f / offsetCameraRect.height, 1f));
		camera.projectionMatrix = offsetProjectionMatrix * normalProjectionMatrix;
	}
}
