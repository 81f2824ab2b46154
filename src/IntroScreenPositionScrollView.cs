using UnityEngine;

/// <summary>
/// No behaviour: Start is empty.
/// </summary>
public class IntroScreenPositionScrollView : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }
}
