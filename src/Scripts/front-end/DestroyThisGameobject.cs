/*
 * Destroys the game object this component sits on whenever DestroyThis is called.
 */
using UnityEngine;

public class DestroyThisGameobject : MonoBehaviour
{
    public void DestroyThis()
    {
        Destroy(gameObject);
    }
}
