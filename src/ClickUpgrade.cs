using UnityEngine;

public class ClickUpgrade : MonoBehaviour
{
    /// <summary>
    /// The component this object stands for. The class holds no other behaviour.
    /// </summary>
    public CarComponentsEnum Component;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
