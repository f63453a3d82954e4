// Stand-ins for the asset-store scripts that the race uses (RCC_CarControllerV3, RCC_AICarController,
// RCC_Customization, RG_RotateAround): no driving, only the members that the game calls.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour { public float brakeInput; }

public class RCC_AICarController : MonoBehaviour { }

public static class RCC_Customization
{
    /// <summary>In customization mode the car is no longer driven: its controller is switched off.</summary>
    public static void SetCustomizationMode(RCC_CarControllerV3 car, bool state) => car.enabled = !state;
}

/// <summary>The orbit camera: turns around the up axis by rotationSpeed degrees a second while enabled.</summary>
public class RG_RotateAround : MonoBehaviour
{
    public float rotationSpeed;
    void Update() => transform.Rotate(new Vector3(0, rotationSpeed * Time.deltaTime, 0));
}
