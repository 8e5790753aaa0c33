using UnityEngine;

/// <summary>
/// Shakes the camera it sits on when sent "Shake", and stops and puts it back when sent
/// "CancelShake".
/// </summary>
public class CameraShake : MonoBehaviour {
	
	public Vector3 shakeAmount = new Vector3(0.2f, 0.2f, 0f);
	public float shakeTime = 0.5f;
	private Vector3 restPosition;
	
	void Awake()
	{
		restPosition = transform.localPosition;
	}
	
	public void Shake(int strength)
	{
		CancelShake();
		iTween.ShakePosition(gameObject, iTween.Hash("amount", shakeAmount * strength, "time", shakeTime * Time.timeScale, "islocal", true, "oncomplete", "CancelShake"));
	}
	
	public void CancelShake()
	{
		iTween.Stop(gameObject);
		transform.localPosition = restPosition;
	}
}
