/*
 * Tracks whether a tractor beam is pulling this object. OnTractorBeamPull sets the flag,
 * OnTractorBeamRelease clears it, and PulledByTractorBeam exposes it read-only.
 */
using UnityEngine;

[AddComponentMenu("Gameplay/Tractor Beam Affected")]
public class TractorBeamAffected : MonoBehaviour {
    private bool pulledByTractorBeam;
    public bool PulledByTractorBeam {
        get { return pulledByTractorBeam; } 
    }

    public bool useSimpleTractor;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnTractorBeamPull() {
        pulledByTractorBeam = true;
    }

    void OnTractorBeamRelease() {
        pulledByTractorBeam = false;
    }
}
