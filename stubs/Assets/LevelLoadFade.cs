// Stand-in for the LevelLoadFade script (outside code): nothing is drawn; the fade object removes itself.
using UnityEngine;

public class LevelLoadFade : MonoBehaviour
{
    public void FadeAndLoadLevel(Color color, float fadeLength, bool destroyTexture)
    {
        Destroy(gameObject, fadeLength);
    }
}
