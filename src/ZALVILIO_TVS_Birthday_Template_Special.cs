using UnityEngine;

/// <summary>
/// The birthday template's special effects, started by the controller when rendering starts.
/// </summary>
public class ZALVILIO_TVS_Birthday_Template_Special : MonoBehaviour
{
    public ParticleSystem[] particleSystems;

    public void play()
    {
        foreach (ParticleSystem ps in particleSystems)
        {
            ps.Play();
        }
    }
}
