using UnityEngine;
using UnityEngine.PostProcessing;

public class VignetteIntensityController : MonoBehaviour
{
    public PostProcessingProfile profile;
    public VignetteModel.Settings settings;
    HitManager hm;
    // Start is called before the first frame update
    void Start()
    {
        settings = profile.vignette.settings;
        hm = GetComponent<HitManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Health 100 gives intensity 0, health 25 gives 0.75, and health 0 or below gives 1.
        settings.intensity = -Mathf.Clamp(Mathf.Clamp(hm.hp, 0f, 100f) / 100.0f, 0, 1) + 1;
        profile.vignette.settings = settings;
    }
}
