using UnityEngine;

/// <summary>
/// Spawns tyre marks on each wheel child while drifting and plays the skid sound.
/// </summary>
public class TrailController : MonoBehaviour
{
    //Markzinho
    public GameObject trailRoadPrefab;
    public ParticleSystem tireSmokeParticleSystem;

    private CarController carController;

    //Som de derrapagem
    private AudioSource audioSource;

    void Start()
    {
        carController = FindObjectOfType<CarController>();
        carController.onDie += CarControllerOnDie;
        carController.onDrift += CarControllerOnDrift;
        audioSource = GetComponent<AudioSource>();
    }

    void CarControllerOnDie()
    {
        RemoveRoadTrail();
        //Para o som da derrapagem
        audioSource.Stop();
    }

    void CarControllerOnDrift(bool isDrifting)
    {	//Se o carro estiver derrapando!
        if (isDrifting)
        {	//Mark recebe as marcas de pneu
            AddRoadTrail();
            //Comeca o som de derrapagem
            audioSource.pitch = Random.Range(1f, 1.5f);
            // A random pitch between 1 and 1.5 varies each skid.
            audioSource.Play();
        }	//Se estiver normal sem derrapar, para as marcas e o som de derrapagem
        else
        {
            RemoveRoadTrail();
            audioSource.Stop();
        }
    }

    void AddRoadTrail()
    {	//Pega as rodas do carro utilizando os childs
        // Assumes every child of this object is a wheel. Each one gets a fresh trail instance.
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            GameObject child = gameObject.transform.GetChild(i).gameObject;

            //instancia o pre fab do markzinho na filha das rodas
            var roadTrailInstance = Instantiate(trailRoadPrefab);
            roadTrailInstance.transform.parent = child.transform;
            // Local position is set after parenting, so the trail sits exactly on the wheel.
            roadTrailInstance.transform.position = Vector3.zero;
            roadTrailInstance.transform.localPosition = Vector3.zero;

            //destroi o markzinho depois que tiver 3 segundos
            Destroy(roadTrailInstance, 3);
        }
    }

    /// <summary>
    /// Unparents the trails so the marks stay on the road where they were laid instead of following
    /// the car.
    /// </summary>
    void RemoveRoadTrail()
    {
        // This moves every child of each wheel, not only the trail objects.
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            GameObject child = gameObject.transform.GetChild(i).gameObject;

            for (int l = child.transform.childCount - 1; l >= 0; l--)
            {
                GameObject roadTrail = child.transform.GetChild(l).gameObject;
                //Remove o objeto caso o carrinho pare de derrapar
                roadTrail.transform.parent = null;
            }

        }
    }
}
