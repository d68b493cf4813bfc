using UnityEngine;

/// <summary>
/// The player's car, on the prefab root beside RCC_CarControllerV3, a Rigidbody and a collider.
/// It counts drift and air time from the Rigidbody's velocity and the wheels' ground contact,
/// fires nitros and takes boosts. The garage switches it off, so Start runs only in a race.
/// </summary>
public class Car : MonoBehaviour
{
    [Header("DRIFT      ===================")]
    [SerializeField] float minDriftSpeed = 5f;          // m/s
    [SerializeField] float minDriftAngle = 15f;         // degrees between heading and velocity
    [SerializeField] float driftScoreRate = 10f;        // points per metre drifted
    [SerializeField] float driftMultiTime = 2f;         // seconds of drift that fill the multiplier bar
    [Header("AIR TIME   ===================")]
    [SerializeField] float airTimeScoreRate = 100f;     // points per second with no wheel on the ground
    [Header("COLLISIONS ===================")]
    [SerializeField] float crashSpeed = 20f;            // m/s; slower hits are scratches
    [Header("NITRO/BOOST ==================")]
    [SerializeField] float nitroAcceleration = 10f;     // m/s per second along the heading
    [SerializeField] float nitroTime = 3f;              // seconds one nitro burns
    [SerializeField] float boostSpeed = 10f;            // m/s added at once by a boost field

    RCC_CarControllerV3 rcc;
    Rigidbody rigid;
    WheelCollider[] wheels;
    GameManager gameManager;
    UIManager uiManager;

    bool sessionRunning;

    float driftScore;
    int driftMulti = 1;
    float driftMultiProgress;
    float airTimeScore;

    int nitros;
    float nitroLeft;

    void Start()
    {
        rcc = GetComponent<RCC_CarControllerV3>();
        rigid = GetComponent<Rigidbody>();
        wheels = GetComponentsInChildren<WheelCollider>();
        gameManager = FindObjectOfType<GameManager>();
        uiManager = FindObjectOfType<UIManager>();

        // The suspension and camber stored for this car in the garage.
        CarCustomization.InitCustomization(rcc);

        // No driver input until the session starts.
        rcc.canControl = false;

        uiManager.btn_Nitro.onClick.AddListener(FireNitro);
        uiManager.txt_NitrosCount.text = nitros.ToString();
        uiManager.img_NitroBar.fillAmount = 0f;
    }

    void Update()
    {
        // A burning nitro pushes along the heading and empties the bar.
        if (nitroLeft > 0f)
        {
            rigid.AddForce(transform.forward * nitroAcceleration * Time.deltaTime, ForceMode.VelocityChange);
            nitroLeft -= Time.deltaTime;
            uiManager.img_NitroBar.fillAmount = Mathf.Clamp01(nitroLeft / nitroTime);
        }

        if (!sessionRunning)
            return;

        Vector3 velocity = rigid.velocity;
        float speed = velocity.magnitude;

        // Drifting: fast enough and moving more than minDriftAngle off the heading. Each full
        // bar raises the multiplier by one; the bar empties when the drift ends.
        if (speed > minDriftSpeed && Vector3.Angle(transform.forward, velocity) > minDriftAngle)
        {
            driftScore += speed * Time.deltaTime * driftScoreRate;
            driftMultiProgress += Time.deltaTime / driftMultiTime;

            if (driftMultiProgress >= 1f)
            {
                driftMulti++;
                driftMultiProgress = 0f;
            }
        }
        else
        {
            driftMultiProgress = 0f;
        }

        if (!IsGrounded())
        {
            airTimeScore += Time.deltaTime * airTimeScoreRate;
        }
    }

    bool IsGrounded()
    {
        foreach (WheelCollider wheel in wheels)
        {
            if (wheel.isGrounded)
                return true;
        }
        return false;
    }

    /// <summary>
    /// A hit at crashSpeed or more ends the session; a slower one is a scratch that starts the
    /// drift score, multiplier and air time again. Hits outside the session do nothing.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (!sessionRunning)
            return;

        if (collision.relativeVelocity.magnitude >= crashSpeed)
        {
            gameManager.Crashed();
        }
        else
        {
            driftScore = 0f;
            driftMulti = 1;
            driftMultiProgress = 0f;
            airTimeScore = 0f;
            gameManager.CarScratched();
        }
    }

    public void SessionStarts()
    {
        sessionRunning = true;
        rcc.canControl = true;
    }

    public void Complete()
    {
        sessionRunning = false;
        rcc.canControl = false;
    }

    public void NitroCollected()
    {
        nitros++;
        uiManager.txt_NitrosCount.text = nitros.ToString();
    }

    /// <summary>
    /// btn_Nitro: spends one nitro and burns it for nitroTime seconds; firing during a burn
    /// starts it again.
    /// </summary>
    void FireNitro()
    {
        if (nitros <= 0)
            return;

        nitros--;
        nitroLeft = nitroTime;
        uiManager.txt_NitrosCount.text = nitros.ToString();
        uiManager.img_NitroBar.fillAmount = 1f;
    }

    public void OverBoostField(Vector3 direction)
    {
        rigid.AddForce(direction * boostSpeed, ForceMode.VelocityChange);
    }

    public int DriftScore
    {
        get { return (int)driftScore; }
    }

    public int DriftMulti
    {
        get { return driftMulti; }
    }

    /// <summary>
    /// 0..1, how full the multiplier bar is.
    /// </summary>
    public float DriftMultiProgress
    {
        get { return driftMultiProgress; }
    }

    public int AirTimeScore
    {
        get { return (int)airTimeScore; }
    }
}
