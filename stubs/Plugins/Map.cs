// Stand-in for the mini-map plug-in: the map canvas follows playerTransform; markers show NPCs.
using UnityEngine;

public class MapCanvasController : MonoBehaviour
{
    public static MapCanvasController Instance;
    public Transform playerTransform;

    void Awake() { Instance = this; }
}

public class MapMarker : MonoBehaviour { }
