using UnityEngine;

/// <summary>
/// Wheels script. Swings the wheels back and forth around the vertical axis.
/// </summary>
public class Wheels : MonoBehaviour
{
    public float _Angle;
    public float _Period;

    private float _Time;

    private void Update()
    {
        _Time += Time.deltaTime;

        // The sine argument is in radians, so one full swing takes 2π × _Period seconds. For
        // example, _Period = 1 gives about 6.28 s.
        float _Sine = Mathf.Sin(_Time / _Period);

        // Yaw swings between -_Angle and +_Angle degrees.
        transform.localRotation = Quaternion.Euler(new Vector3(0.0f, _Sine * _Angle, 0.0f));
    }
}
