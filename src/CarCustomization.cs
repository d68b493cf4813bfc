/*
 * Applies tuning and cosmetic choices to an RCC_CarControllerV3. InitCustomization reads
 * CarData.Current and passes its suspension distance, spring force, damper and camber values to
 * the per-axle setters below. Those setters write directly into each wheel's Unity WheelCollider
 * or RCC_WheelCollider. The material methods swap textures on CarData.CarMaterial, and
 * ChangeWheels swaps rim meshes taken from CarWheels. All methods are static and keep no state;
 * each change lives on the objects passed in, except that the spring-force and damper setters copy
 * the left wheel's whole spring onto the right wheel.
 */
using UnityEngine;

public class CarCustomization : MonoBehaviour {

    /// <summary>
    /// Front and rear get the same distance, spring and damper values; only camber differs per
    /// axle. The target-position setters are not part of this sequence.
    /// </summary>
    public static void InitCustomization(RCC_CarControllerV3 rcc_Car)
    {
        SetFrontSuspensionsDistances(rcc_Car, CarData.Current.SuspensionDistance);      //Specifies the inital downward direction, relative to the car
        SetRearSuspensionsDistances(rcc_Car, CarData.Current.SuspensionDistance);       //Specifies the inital downward direction, relative to the car

        SetFrontSuspensionsSpringForce(rcc_Car, CarData.Current.SuspensionSpringForce);       //Specifies the spring force in relation to car weight
        SetRearSuspensionsSpringForce(rcc_Car, CarData.Current.SuspensionSpringForce);        //Specifies the spring force in relation to car weight

        SetFrontSuspensionsSpringDamper(rcc_Car, CarData.Current.SuspensionSpringDamper);
        SetRearSuspensionsSpringDamper(rcc_Car, CarData.Current.SuspensionSpringDamper);

        SetFrontCambers(rcc_Car, CarData.Current.CamberFront);
        SetRearCambers(rcc_Car, CarData.Current.CamberRear);
    }

    public static void UpdateCarColor(CarData car, Texture2D matCapTexture)
    {
        // Writes the texture into the material's "_Matcap" property, so every renderer sharing
        // CarMaterial changes with it.
        car.CarMaterial.SetTexture("_Matcap", matCapTexture);
    }

    public static void UpdateCarPaint(CarData car, Texture2D carPaintTexture)
    {
        car.CarMaterial.SetTexture("_Texture", carPaintTexture);
    }

    public static void ChangeWheels(RCC_CarControllerV3 car, int _wheelID)
    {
        for (int v = 0; v < car.allWheelColliders.Length; v++)
        {
            // Takes the wheel model's second child as the rim, so each wheelModel needs at least
            // two children or GetChild throws.
            Transform rim = car.allWheelColliders[v].wheelModel.GetChild(1);

            MeshFilter mesh = rim.GetComponent<MeshFilter>();
            // Assigning sharedMesh points the filter at the mesh returned for _wheelID without
            // making a per-object copy.
            mesh.sharedMesh = CarWheels.GetRimMesh(_wheelID);
        }

        car.sleepingRigid = false;
    }

    public static void SetFrontCambers(RCC_CarControllerV3 car, float camberAngle)
    {
        // Searches all child wheel colliders and matches them by reference against the two front
        // wheels.
        RCC_WheelCollider[] wheels = car.GetComponentsInChildren<RCC_WheelCollider>();
        foreach (RCC_WheelCollider wheel in wheels)
        {
            if (wheel == car.FrontLeftWheelCollider || wheel == car.FrontRightWheelCollider)
            {
                wheel.camber = camberAngle;
            }
        }

        car.sleepingRigid = false;
    }

    public static void SetRearCambers(RCC_CarControllerV3 car, float camberAngle)
    {
        RCC_WheelCollider[] wheels = car.GetComponentsInChildren<RCC_WheelCollider>();
        foreach (RCC_WheelCollider wheel in wheels)
        {
            // Anything that is not one of the two front wheels counts as rear, so extra wheels
            // under the car also get the rear camber.
            if (wheel != car.FrontLeftWheelCollider && wheel != car.FrontRightWheelCollider)
            {
                wheel.camber = camberAngle;
            }
        }

        car.sleepingRigid = false;
    }
    
    public static void SetFrontSuspensionsTargetPos(RCC_CarControllerV3 car, float targetPosition)
    {
        JointSpring spring = car.FrontLeftWheelCollider.wheelCollider.suspensionSpring;
        // JointSpring is a struct, so it is copied out, edited and written back. The value is
        // inverted: for example, 0.3 is stored as 0.7.
        spring.targetPosition = 1f - targetPosition;
        car.FrontLeftWheelCollider.wheelCollider.suspensionSpring = spring;

        JointSpring spring2 = car.FrontRightWheelCollider.wheelCollider.suspensionSpring;
        spring2.targetPosition = 1f - targetPosition;
        car.FrontRightWheelCollider.wheelCollider.suspensionSpring = spring2;
    }

    public static void SetRearSuspensionsTargetPos(RCC_CarControllerV3 car, float targetPosition)
    {
        JointSpring spring = car.RearLeftWheelCollider.wheelCollider.suspensionSpring;
        spring.targetPosition = 1f - targetPosition;
        car.RearLeftWheelCollider.wheelCollider.suspensionSpring = spring;

        JointSpring spring2 = car.RearRightWheelCollider.wheelCollider.suspensionSpring;
        spring2.targetPosition = 1f - targetPosition;
        car.RearRightWheelCollider.wheelCollider.suspensionSpring = spring2;
    }


    public static void SetFrontSuspensionsDistances(RCC_CarControllerV3 car, float distance)
    {
        // Zero or negative distances are replaced by 0.05 rather than written to the colliders.
        if (distance <= 0f)
        {
            distance = 0.05f;
        }

        car.FrontLeftWheelCollider.wheelCollider.suspensionDistance = distance;
        car.FrontRightWheelCollider.wheelCollider.suspensionDistance = distance;
    }

    public static void SetRearSuspensionsDistances(RCC_CarControllerV3 car, float distance)
    {
        if (distance <= 0f)
        {
            distance = 0.05f;
        }

        car.RearLeftWheelCollider.wheelCollider.suspensionDistance = distance;
        car.RearRightWheelCollider.wheelCollider.suspensionDistance = distance;

        // Extra rear wheels, when present, follow the rear distance; the spring and damper setters
        // leave them alone.
        if (car.ExtraRearWheelsCollider != null && car.ExtraRearWheelsCollider.Length > 0)
        {
            foreach (RCC_WheelCollider extraRearWheelCollider in car.ExtraRearWheelsCollider)
            {
                extraRearWheelCollider.wheelCollider.suspensionDistance = distance;
            }
        }
    }

    public static void SetFrontSuspensionsSpringForce(RCC_CarControllerV3 car, float targetValue)
    {
        // Reads the front-left wheel's whole spring, so front-right also gets front-left's damper
        // and target position, not just the new spring value.
        JointSpring spring =  car.FrontLeftWheelCollider.GetComponent<WheelCollider>().suspensionSpring;

        spring.spring = targetValue;

        car.FrontLeftWheelCollider.GetComponent<WheelCollider>().suspensionSpring = spring;
        car.FrontRightWheelCollider.GetComponent<WheelCollider>().suspensionSpring = spring;
    }

    public static void SetRearSuspensionsSpringForce(RCC_CarControllerV3  car, float targetValue)
    {
        JointSpring spring = car.RearLeftWheelCollider.GetComponent<WheelCollider>().suspensionSpring;

        spring.spring = targetValue;

        car.RearLeftWheelCollider.GetComponent<WheelCollider>().suspensionSpring = spring;
        car.RearRightWheelCollider.GetComponent<WheelCollider>().suspensionSpring = spring;
    }

    public static void SetFrontSuspensionsSpringDamper(RCC_CarControllerV3 car, float targetValue)
    {
        JointSpring spring = car.FrontLeftWheelCollider.GetComponent<WheelCollider>().suspensionSpring;

        // Mirrors the spring-force setter: only damper changes, and the rest of front-left's
        // spring is copied to front-right.
        spring.damper = targetValue;

        car.FrontLeftWheelCollider.GetComponent<WheelCollider>().suspensionSpring = spring;
        car.FrontRightWheelCollider.GetComponent<WheelCollider>().suspensionSpring = spring;
    }

    public static void SetRearSuspensionsSpringDamper(RCC_CarControllerV3 car, float targetValue)
    {
        JointSpring spring = car.RearLeftWheelCollider.GetComponent<WheelCollider>().suspensionSpring;

        // Rear counterpart: rear-right inherits rear-left's spring and target position along with
        // the new damper.
        spring.damper = targetValue;

        car.RearLeftWheelCollider.GetComponent<WheelCollider>().suspensionSpring = spring;
        car.RearRightWheelCollider.GetComponent<WheelCollider>().suspensionSpring = spring;
    }
}
