/*
 * Makes the camera trail the player smoothly and drives three iTween effects: a short shake of
 * cameraObj, a vignette that fades in and out as the static slow-motion event toggles, and a
 * three-second orbit around the player. The orbit narrows the culling mask and raises
 * onCinemaEffectInit. When iTween calls CinemaEffectComplete, it restores the mask and rotation
 * and raises onCinemaEffectEnd. Start caches the camera, the lens component, the starting rotation
 * and the culling mask that these paths rely on.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CinematicEffects;

public class CameraController : MonoBehaviour {

    public GameObject player;
    public GameObject cameraObj;

    public Vector3 offset;
    public float followVelocity = 5f;

    private Quaternion initRotation;
    private SlowmotionEffect slowMotionEffect;
    private LensAberrations lensAberrations;

    private Camera camera;
    private int initCullingMask;

    public delegate void OnCinemaEffectInit();
    public event OnCinemaEffectInit onCinemaEffectInit;

    public delegate void OnCinemaEffectEnd();
    public event OnCinemaEffectEnd onCinemaEffectEnd;

    void Start () {
        SlowmotionEffect.onSlowTimeChanged += SlowmotionEffectOnSlowTimeChanged;
        lensAberrations = GetComponent<LensAberrations > ();
        initRotation = gameObject.transform.rotation;
        camera = GetComponent<Camera > ();
        initCullingMask = camera.cullingMask;
    }

    void OnDestroy () {
        // Unsubscribing from the static event stops it from calling into this component after it
        // is destroyed.
        SlowmotionEffect.onSlowTimeChanged -= SlowmotionEffectOnSlowTimeChanged;
    }

    void FixedUpdate () {
        Vector3 targetPosition = player.transform.position + offset;
        // Each physics step moves a fixed fraction of the remaining gap. With a 0.02 s step and
        // followVelocity 5, t is 0.1, so the camera closes 10% of the distance per step and eases
        // in rather than snapping.
        transform.position = Vector3.Lerp(transform.position, targetPosition, Time.fixedDeltaTime * followVelocity);
    }

    public void ShakeCamera(float strength) {
        Hashtable hash = new Hashtable();
        hash.Add("amount", new Vector3(strength, strength, strength));
        hash.Add("time", 0.3f);
        // iTween sends this method name as a message to oncompletetarget when the 0.3 s shake
        // ends, and the handler does nothing.
        hash.Add("oncomplete", "OnCameraShaked");
        hash.Add("oncompletetarget", gameObject);
        iTween.ShakePosition(cameraObj, hash);
    }

    void OnCameraShaked() {
        
    }

    /// <summary>
    /// When slow motion starts, the vignette intensity rises from 0 to 1.3 over 0.3 s. When it
    /// ends, the intensity falls back to 0 over 0.5 s. iTween passes each interpolated value to
    /// SetSlowTimeImageEffect.
    /// </summary>
    void SlowmotionEffectOnSlowTimeChanged(bool isSlowMotion) {
        if(isSlowMotion) {
            Hashtable hash = new Hashtable();
            hash.Add("from", 0f);
            hash.Add("to", 1.3f);
            hash.Add("time", 0.3f);
            hash.Add("onupdate", "SetSlowTimeImageEffect");
            iTween.ValueTo(gameObject, hash);
        } else {
            Hashtable hash = new Hashtable();
            hash.Add("from", 1.3f);
            hash.Add("to", 0f);
            hash.Add("time", 0.5f);
            hash.Add("onupdate", "SetSlowTimeImageEffect");
            iTween.ValueTo(gameObject, hash);
        }
    }

    void SetSlowTimeImageEffect(float value) {
        lensAberrations.vignette.intensity = value;
    }

    public void CinemaEffect() {
        // Rotation is cleared first, though CinemaEffectUpdate re-aims the camera on every tween
        // update.
        this.gameObject.transform.rotation = Quaternion.identity;
        // These are four points 5 units above the player and 10 units to its front, right, back
        // and left, in the player's own axes. The path visits right, front, left and back, so the
        // orbit ends behind the player.
        Vector3 pos1 = player.transform.position + (player.transform.up * 5) + (player.transform.forward * 10);
        Vector3 pos2 = player.transform.position + (player.transform.up * 5) + (player.transform.right * 10);
        Vector3 pos3 = player.transform.position + (player.transform.up * 5) + (player.transform.forward * -1 * 10);
        Vector3 pos4 = player.transform.position + (player.transform.up * 5) + (player.transform.right * -1 * 10);
        Hashtable hash = new Hashtable();
        hash.Add("path", new Vector3[] { pos2, pos1, pos4, pos3 });
        hash.Add("time", 3f);
        hash.Add("easetype", iTween.EaseType.linear);
        // Unscaled time lets the 3 s orbit run at normal speed even when Time.timeScale is
        // lowered.
        hash.Add("ignoretimescale", true);
        hash.Add("onupdate", "CinemaEffectUpdate");
        hash.Add("oncomplete", "CinemaEffectComplete");
        iTween.MoveTo(gameObject, hash);
        // Every layer except layer 5 is rendered until CinemaEffectComplete restores the mask
        // saved in Start.
        camera.cullingMask = ~(1 << 5);
        if(onCinemaEffectInit != null) {
            onCinemaEffectInit();
        }
    }

    void CinemaEffectUpdate() {
        this.gameObject.transform.LookAt(player.transform.position);
    }

    void CinemaEffectComplete() {
        camera.cullingMask = initCullingMask;
        // Only rotation is restored here, while FixedUpdate pulls the position back toward player
        // plus offset.
        this.gameObject.transform.rotation = initRotation;
        if(onCinemaEffectEnd != null) {
            onCinemaEffectEnd();
        }
    }
}
