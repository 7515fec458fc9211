using UnityEngine;

public class RotateUIImage : MonoBehaviour
{
    public RectTransform rectTransform;

    public float speed;

    // Update is called once per frame
    void Update()
    {
        rectTransform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
    }
}
