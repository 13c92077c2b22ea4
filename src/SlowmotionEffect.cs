using UnityEngine;

/// <summary>
/// Drives slow motion from a countdown measured in real time.
/// </summary>
public class SlowmotionEffect : MonoBehaviour
{
    public delegate void OnSlowTimeChanged(bool isSlowMotion);
    public static event OnSlowTimeChanged onSlowTimeChanged;

    private bool canSlowTime = true;

    private bool _isSlowTime;

    private float slowmotionEffectDuration;

    public AudioSource soundOn;
    public AudioSource soundOff;

    private CameraController cameraController;

    bool isSlowTime
    {
        get
        {
            return _isSlowTime;
        }
        set
        {
            // Raised only on a real change, so each sound plays once per transition and not every
            // frame.
            if (_isSlowTime != value)
            {
                _isSlowTime = value;
                if (onSlowTimeChanged != null)
                {
                    onSlowTimeChanged(_isSlowTime);
                }
            }
        }
    }


    void Start()
    {
        onSlowTimeChanged += SlowmotionEffectOnSlowTimeChanged;
        cameraController = FindObjectOfType<CameraController>();
        cameraController.onCinemaEffectInit += CameraControllerOnCinemaEffectInit;
        cameraController.onCinemaEffectEnd += CameraControllerOnCinemaEffectEnd;
    }

    void OnDestroy()
    {
        onSlowTimeChanged -= SlowmotionEffectOnSlowTimeChanged;
    }

    private void CameraControllerOnCinemaEffectInit()
    {
        canSlowTime = false;
    }

    private void CameraControllerOnCinemaEffectEnd()
    {
        canSlowTime = true;
    }

    void Update()
    {
        // While the cinema effect runs, this returns early so it does not write timeScale over the
        // freeze.
        if (!canSlowTime)
        {
            return;
        }

        //Se o slow mostion seja maior que zero
        if (slowmotionEffectDuration > 0)
        {
            //o tempo do slow motion comeca a diminuir
            slowmotionEffectDuration -= Time.unscaledDeltaTime;
            //o tempo de jogo diminui, slow motion
            Time.timeScale = 0.5f;
            //ta em slow motion
            isSlowTime = true;
        }
        else
        {
            //o tempo do slow motion eh igual a zero
            slowmotionEffectDuration = 0;
            //o tempo de jogo comecou
            Time.timeScale = 1f;
            //nao ta em slow motion
            isSlowTime = false;
        }
    }

    //tempo do slow motion e resetado o contador
    public void AddSlowMotionTime(float time)
    {
        // Replaces the remaining time instead of adding to it, so repeated hits keep it at 1
        // second rather than stacking.
        slowmotionEffectDuration = time;
    }

    void SlowmotionEffectOnSlowTimeChanged(bool isSlowMotion)
    {	//Se for slow motion toca o som da lentidão
        if (isSlowMotion)
        {
            soundOn.Play();
        }
        //Se for o joguinho normal coca som de joguinho normal
        else
        {
            soundOff.Play();
        }
    }
}
