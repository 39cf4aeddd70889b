/*
 * Turns a press-and-drag into an aim. CheckMouseInput measures the drag from the press point back
 * to the pointer. Once the drag is long enough and points upward, it enters focus mode, shows the
 * arrow sprite and lays out the aiming dots. Releasing in focus mode fires the Ball.
 * EnableFocusMode and DisableFocusMode share the focus-mode flag, and every release passes through
 * DisableFocusMode, which resets the arrow, the dots and the power animation state. Cannon reads
 * the public diffVector3 each frame to turn, and GetPower maps its length to a shot strength.
 * Aiming runs only while GameManager reports the player loaded and a ball reloaded.
 */
using UnityEngine;

public class ArrowManager : MonoBehaviour
{
    [SerializeField] private SpriteRenderer ArrowSprite;
    [SerializeField] private GameObject DotsParent1;
    [SerializeField] private GameObject[] Dots1;
    [SerializeField] private GameObject DotsParent2;
    [SerializeField] private GameObject[] Dots2;
    [SerializeField] private GameObject DotsParent3;
    [SerializeField] private GameObject[] Dots3;
    /// <summary>
    /// Arrow size restored whenever focus mode ends; ModifyPowerArrow scales only its height.
    /// </summary>
    private Vector2 OriginArrowSpriteSize;

    private bool isMouseDown;
    private Vector3 clickVector3;
    /// <summary>
    /// Drag vector in screen pixels, from the current pointer back to the press point, with x
    /// scaled by 0.75 and length capped at 240. Cannon reads it every frame to set its rotation.
    /// </summary>
    public Vector3 diffVector3;
    private bool isFocusMode;
    private Vector3 lastPosition;
    bool DotsOpened = false;
    float PowerSpriteSize = 0;
    bool FirstPowerOpen = false;

    float dotsOpenTimer = 0;

    /// <summary>
    /// Per-step change of PowerSpriteSize in ModifyPowerArrow; its sign decides whether the arrow
    /// is growing or shrinking.
    /// </summary>
    private float direction = 0.01f;

    void Start()
    {
        OriginArrowSpriteSize = new Vector2(22, 32);
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.isPlayerLoaded)
        {
            CheckMouseInput();
        }
    }

    public void CheckMouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isMouseDown = true;
            // The press point is kept for the whole drag, so the aim follows the total drag
            // distance, not the latest motion.
            clickVector3 = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Every release leaves focus mode. The shot happens first, and only if the drag had
            // reached focus mode and a ball is loaded.
            isMouseDown = false;
            if (isFocusMode && GameManager.Instance.IsReloaded)
            {
                FindObjectOfType<Ball>().Fire();
            }
            DisableFocusMode();
        }

        if (isMouseDown && GameManager.Instance.IsReloaded)
        {
            Vector3 nowPosition = Input.mousePosition;
            // The aim is recomputed only when the pointer moved more than 0.01 pixels since the
            // last aiming frame. lastPosition advances only here, so the first frame of a new drag
            // compares against where the previous drag was last seen.
            Vector3 diff = nowPosition - lastPosition;
            lastPosition = nowPosition;
            if (diff.magnitude > 0.01f)
            {
                diffVector3 = clickVector3 - Input.mousePosition;
                diffVector3.x = diffVector3.x * 0.75f;
                // Example: press at (500, 600), pointer at (400, 300) gives (100, 300). The x
                // scale makes it (75, 300), about 309 long, and the clamp cuts it to about (58,
                // 233) with length 240.
                if (diffVector3.magnitude > 240)
                {
                    diffVector3 = Vector3.ClampMagnitude(diffVector3, 240);
                }
                // Drags shorter than 80 pixels are a dead zone that leaves focus mode. Longer
                // drags that point down or level (y <= 0) also leave it.
                if (diffVector3.magnitude > 80)
                {
                    if (diffVector3.y > 0)
                    {
                        EnableFocusMode();
                        SetDotsPosition();
                    }
                    else
                    {
                        DisableFocusMode();
                    }
                }
                else
                {
                    if (isFocusMode)
                    {
                        DisableFocusMode();
                    }
                }
            }
        }
    }

    public void CheckMouseInput2()
    {
        // Here the aim comes from the Cannon's offset to its Focus object, not from drag distance,
        // and there is no dead zone.
        diffVector3 = FindObjectOfType<Cannon>().GetFocusRotationVector2();
        if (Input.GetMouseButtonDown(0))
        {
            bool IsOverGameObject = false;
            // Presses over UI are ignored on Android (first touch), the macOS editor and iPhone.
            // On any other platform IsOverGameObject stays false, so every press counts.
            if (Application.platform == RuntimePlatform.Android)
            {
                IsOverGameObject = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
            }
            else if (Application.platform == RuntimePlatform.OSXEditor)
            {
                IsOverGameObject = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IsOverGameObject = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
            }
            if (!IsOverGameObject)
            {
                isMouseDown = true;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            isMouseDown = false;
            if (isFocusMode && GameManager.Instance.IsReloaded)
            {
                FindObjectOfType<Ball>().Fire();
            }
            DisableFocusMode();
        }

        if (isMouseDown && GameManager.Instance.IsReloaded)
        {
            // Any upward aim vector while held enters focus mode, with no minimum length.
            if (diffVector3.y > 0)
            {
                EnableFocusMode();
                SetDotsPosition();
            }
            else
            {
                DisableFocusMode();
            }
        }
    }

    private void EnableFocusMode()
    {
        // The Focus animation starts only on the transition into focus mode, so holding the drag
        // does not restart it every frame.
        if (!isFocusMode)
        {
            FindObjectOfType<Focus>().EnableAnimation();
            Debug.Log("FocusMode");
        }
        ArrowSprite.enabled = true;
        isFocusMode = true;
    }

    private void DisableFocusMode()
    {
        // The disable animation plays only when leaving focus mode, but the reset below runs on
        // every call, including releases that never aimed.
        if (isFocusMode)
        {
            FindObjectOfType<Focus>().DisableAnimation();
        }
        dotsOpenTimer = 0;
        DotsOpened = false;
        isFocusMode = false;
        ArrowSprite.enabled = false;
        ArrowSprite.size = OriginArrowSpriteSize;
        DotsParent1.SetActive(false);
        DotsParent2.SetActive(false);
        DotsParent3.SetActive(false);
        PowerSpriteSize = 0;
        direction = 0.01f;
        FirstPowerOpen = false;
    }

    private void OpenDots2()
    {
        this.GetComponent<Animator>().enabled = false;
    }

    /// <summary>
    /// Power arrow animation. First it grows PowerSpriteSize by 0.15 per step until it reaches
    /// 0.75, and each step takes two frames because of the extra yield. After a 0.4 s pause it
    /// oscillates between 0.75 and 1.5 at 0.01 per frame, pausing 0.4 s at each end.
    /// DisableFocusMode clears FirstPowerOpen and PowerSpriteSize, so a fresh run starts from zero.
    /// </summary>
    System.Collections.IEnumerator ModifyPowerArrow()
    {
        while (true)
        {
            if (!FirstPowerOpen)
            {
                direction = 0.15f;
                PowerSpriteSize += direction;
                if (PowerSpriteSize >= 0.75f)
                {
                    FirstPowerOpen = true;
                    direction = 0.01f;
                    yield return new WaitForSeconds(0.4f);
                }
                yield return null;

            }
            else
            {

                PowerSpriteSize += direction;
                // Reversing at the bounds makes the size ping-pong; it may overshoot a bound by
                // one step before turning.
                if (PowerSpriteSize >= 1.5f)
                {
                    direction = -0.01f;
                    yield return new WaitForSeconds(0.4f);
                }
                else if (PowerSpriteSize <= 0.75f)
                {
                    direction = 0.01f;
                    yield return new WaitForSeconds(0.4f);
                }

            }
            // Width stays 22 and height scales: PowerSpriteSize 1.5 gives 22 by 48.
            ArrowSprite.size = new Vector2(OriginArrowSpriteSize.x, OriginArrowSpriteSize.y * PowerSpriteSize);
            yield return null;
        }
    }

    private void CloseDots()
    {
        this.GetComponent<Animator>().enabled = true;
        DotsParent1.SetActive(false);
        DotsParent2.SetActive(false);
        DotsParent3.SetActive(false);
    }

    private void SetDotsPosition()
    {
        DotsParent1.SetActive(true);
        int i = 0;
        // The negated atan2 angle of an upward vector lies between -180 and 0. Below -165 means
        // within 15 degrees of pointing horizontally left, so the vector is replaced by a fixed,
        // steeper direction with the same length.
        if (Mathf.Atan2(diffVector3.y, diffVector3.x) * Mathf.Rad2Deg * -1f < -165)
        {
            diffVector3 = new Vector2(-2, 0.5358984f).normalized * diffVector3.magnitude;

        }

        // Mirror case: at or above -15 means within 15 degrees of horizontal right.
        if (-15 <= Mathf.Atan2(diffVector3.y, diffVector3.x) * Mathf.Rad2Deg * -1f)
        {
            diffVector3 = new Vector2(2, 0.5358984f).normalized * diffVector3.magnitude;

        }

        foreach (var obj in Dots1)
        {
            // Dot size and spacing both grow with drag length. At length 240, each dot is scaled
            // 0.4, and with a straight-up drag, dot 3 sits 1.2 units above the parent.
            obj.transform.localScale = Vector2.one * diffVector3.magnitude / 600;
            obj.transform.position = DotsParent1.transform.position + new Vector3(diffVector3.x / 600 * i, diffVector3.y / 600 * i, DotsParent1.transform.position.z);
            i++;
        }
    }

    private void SetDotsPosition3()
    {
        DotsParent1.SetActive(true);
        int i = 0;
        if (Mathf.Atan2(diffVector3.y, diffVector3.x) * Mathf.Rad2Deg * -1f < -165)
        {
            // Only the direction of these fixed vectors matters, because the placement below
            // normalizes them.
            diffVector3 = new Vector2(-2, 0.5358984f);

        }

        if (-15 <= Mathf.Atan2(diffVector3.y, diffVector3.x) * Mathf.Rad2Deg * -1f)
        {
            diffVector3 = new Vector2(2, 0.5358984f);
        }

        foreach (var obj in Dots1)
        {
            // Size and spacing follow the power animation, not the drag length. At PowerSpriteSize
            // 1.5, each dot is scaled 0.285768 and spaced 0.375 units apart.
            obj.transform.localScale = Vector2.one * (PowerSpriteSize / 1.5f) * 0.285768f;
            obj.transform.position = DotsParent1.transform.position +
            new Vector3(diffVector3.normalized.x / 4 * i * PowerSpriteSize, diffVector3.normalized.y / 4 * i * PowerSpriteSize, DotsParent1.transform.position.z);
            i++;
        }
    }

    private void SetDotsPosition2()
    {
        int dotsCount = 0;
        Vector3 reflectDirection = new Vector3();
        Vector3 reflectPosition = new Vector3();
        Vector3 reflect2Direction = new Vector3();
        Vector3 reflect2Position = new Vector3();
        Debug.DrawRay(transform.position, transform.up * 50, Color.gray);
        // A ray from this transform along its up axis, then up to two reflections, give the hit
        // points and directions used to place the three dot groups.
        RaycastHit2D raycast1 = Physics2D.Raycast(transform.position, transform.up, Mathf.Infinity);
        if (raycast1)
        {
            Vector3 reflectV3 = Vector3.Reflect(transform.up, raycast1.normal);
            reflectDirection = reflectV3;
            reflectPosition = raycast1.point;
            dotsCount = 1;
            Debug.DrawRay(raycast1.point, reflectV3 * 100, Color.red);
            // The origin is nudged 0.01 along the surface normal so the reflected ray does not
            // start exactly on the surface it just hit.
            RaycastHit2D raycast2 = Physics2D.Raycast(raycast1.point + raycast1.normal * 0.01f, reflectV3, Mathf.Infinity);
            if (raycast2)
            {
                reflectV3 = Vector3.Reflect(reflectV3, raycast2.normal);
                reflect2Direction = reflectV3;
                reflect2Position = raycast2.point;
                dotsCount = 2;
                Debug.DrawRay(raycast2.point, reflectV3 * 100, Color.green);
            }
        }

        Debug.Log("HitCount:" + dotsCount);
        Debug.Log("FirstHit:" + reflectDirection);
        Debug.Log("FirstHitPoint:" + reflectPosition);
        Debug.Log("SecondHit:" + reflect2Direction);
        Debug.Log("SecondHitPoint:" + reflect2Position);

        // Each group is spaced half a unit along its own direction. The first group follows
        // diffVector3, not the ray's transform.up.
        Vector3 first = diffVector3.normalized / 2;
        Vector3 second = reflectDirection.normalized / 2;
        Vector3 third = reflect2Direction.normalized / 2;
        // dotsCount is never negative, so the first group is always shown. Each group also hides
        // the groups after it, so leftover groups disappear when there are fewer hits.
        if (dotsCount >= 0)
        {
            Debug.Log("show 1");
            DotsParent1.SetActive(true);
            DotsParent2.SetActive(false);
            DotsParent3.SetActive(false);
            int i = 0;
            foreach (var obj in Dots1)
            {
                Debug.Log("dot" + i + ":" + diffVector3.x / 600 * i + "," + diffVector3.y / 600 * i);
                // All groups share the scale diffVector3.magnitude / 300, for example 0.8 at
                // length 240.
                obj.transform.localScale = Vector2.one * diffVector3.magnitude / 300;
                obj.transform.position = DotsParent1.transform.position + new Vector3(first.x * i, first.y * i, DotsParent1.transform.position.z);
                i++;
            }
        }
        if (dotsCount >= 1)
        {
            Debug.Log("show 2");
            DotsParent2.SetActive(true);
            DotsParent3.SetActive(false);
            int i = 0;
            DotsParent2.transform.position = reflectPosition;
            foreach (var obj in Dots2)
            {
                obj.transform.localScale = Vector2.one * diffVector3.magnitude / 300;
                obj.transform.position = DotsParent2.transform.position + new Vector3(second.x * i, second.y * i, DotsParent2.transform.position.z);
                i++;
            }
        }
        if (dotsCount >= 2)
        {
            Debug.Log("show 3");
            DotsParent3.SetActive(true);
            int i = 0;
            DotsParent3.transform.position = reflect2Position;
            foreach (var obj in Dots3)
            {
                obj.transform.localScale = Vector2.one * diffVector3.magnitude / 300;
                obj.transform.position = DotsParent3.transform.position + new Vector3(third.x * i, third.y * i, DotsParent3.transform.position.z);
                i++;
            }
        }
    }

    private Vector3 GetPosition()
    {
        var pos = Input.mousePosition;
        // A z of 10 makes ScreenToWorldPoint return the point 10 units in front of the main
        // camera.
        pos.z = 10f;
        pos = Camera.main.ScreenToWorldPoint(pos);
        Debug.Log(pos);
        return pos;
    }

    public float GetPower()
    {
        Debug.Log(PowerSpriteSize);
        // Drag length is clamped to 80..240 and scaled by 0.00625, giving 0.5 at or below 80, 1.0
        // at 160 and 1.5 at or above 240.
        return Mathf.Clamp(diffVector3.magnitude, 80, 240) * 0.00625f;
    }
}
