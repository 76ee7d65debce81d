/*
 * Applies SimulationSpeed to the attached ParticleSystem's playback speed once, at Start.
 */
using UnityEngine;
using Vexe.Runtime.Types;

public class ParticleSimulationSpeed : MonoBehaviour
{
    public float SimulationSpeed;

    void Start()
    {
        GetComponent<ParticleSystem>().playbackSpeed = SimulationSpeed;
        
    }

   
}
