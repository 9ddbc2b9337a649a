using UnityEngine;
using UnityEngine.SocialPlatforms;
/// <summary>
/// Start has no body, so this component does nothing once added.
/// </summary>
public class PlayServiceStartup : MonoBehaviour {

    // Use this for initialization
    void Start() {
        
    }
}
