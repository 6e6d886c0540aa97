/*
 * Runs a dolly-zoom on the attached camera. While a tracked distance eases from a start value to
 * an end value, the field of view is recomputed so that the frustum height measured at the start
 * distance stays constant. StartFx begins the ease. StopFx eases back to the start distance for
 * two seconds and then snaps to the defaults captured in Awake, while ResetFx snaps back at once.
 * The distance is only read back through DzDistance; this component itself writes just the field
 * of view.
 */
using UnityEngine;

public class CameraDollyZoomFx : MonoBehaviour
{
    private bool fxActive;
    public bool FxActive { get 
    { 
        return fxActive; 
    } }

    private bool fxStopping;
    public bool FxStopping { get 
    { 
        return fxStopping; 
    } }

    private float initHeightAtDist;

    private float defaultFOV;
    private float defaultFollowZ;

    private float dzDistance;
    public float DzDistance { get 
    { 
        return dzDistance; 
    } }

    private float dzStart;
    private float dzEnd;
    private float dzSmoothTime;
    private float dzDistanceSmoothVelocity;

    private float time;

    private Camera cam;
    private CameraFollowPlayer camFollowPlayer;

    public void Awake()
    {
        cam = GetComponent<Camera>();
        camFollowPlayer = GetComponent<CameraFollowPlayer>();

        defaultFOV = cam.fieldOfView;
        defaultFollowZ = camFollowPlayer.FollowDelta.z;
    }

    public void StartFx(float startDistance, float endDistance, float smoothTime)
    {
        // A call while the effect is running is ignored; a call during the stop phase restarts it
        // and keeps the current distance.
        if (!fxActive)
        {
            fxActive = true;
            fxStopping = false;
            dzDistanceSmoothVelocity = 0;
            time = 0;

            dzStart = startDistance;
            dzEnd = endDistance;
            dzSmoothTime = smoothTime;

            // only immediately set it when the distance doesn't yet make sense
            if (dzDistance == defaultFollowZ || dzDistance == 0)
                dzDistance = dzStart;

            // Calculate the initial height at the camera distance
            initHeightAtDist = FrustumHeightAtDistance(dzStart, defaultFOV);
        }
    }

    public void StopFx()
    {
        if (fxActive && !fxStopping)
        {
            fxActive = false;
            fxStopping = true;
            dzDistanceSmoothVelocity = 0;
            time = 0;
        }
    }

    public void ResetFx()
    {
        fxActive = false;
        fxStopping = false;
        dzDistance = defaultFollowZ;
        cam.fieldOfView = defaultFOV;
    }

    public void Update()
    {
        if (fxActive || fxStopping)
        {
            if (!fxStopping)
            {
                dzDistance = MathUtils.SmoothDamp(dzDistance, dzEnd,
                    ref dzDistanceSmoothVelocity, dzSmoothTime);
                cam.fieldOfView = FOVForHeightAndDistance(initHeightAtDist, dzDistance);
            }
            else
            {
                // time was reset by StopFx, so the return ease runs for two seconds with a fixed
                // 0.4 s smoothing before the defaults are restored.
                if (time < 2)
                {
                    dzDistance = MathUtils.SmoothDamp(dzDistance, dzStart,
                        ref dzDistanceSmoothVelocity, 0.4f);
                    cam.fieldOfView = FOVForHeightAndDistance(initHeightAtDist, dzDistance);
                }
                else
                {
                    fxStopping = false;
                    dzDistance = defaultFollowZ;
                    cam.fieldOfView = defaultFOV;
                }
            }
            time += Time.deltaTime;
        }
    }

    // Helpers ----------------------------------------------------------------------------------

    static float FrustumHeightAtDistance(float distance, float fov)
    {
        return 2 * distance * Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad);
    }

    static float FOVForHeightAndDistance(float height, float distance)
    {
        // Inverse of the helper above, capped at CameraFollow.MaxFOV: with a 60° default FOV and a
        // start distance of 10, the kept height is about 11.55, so at distance 20 the FOV becomes
        // about 32.2°.
        return Mathf.Min(CameraFollow.Instance.MaxFOV, 2 * Mathf.Atan(height * 0.5f / distance) * Mathf.Rad2Deg);
    }
}
