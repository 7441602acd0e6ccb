/*
 * Rotates sprite about its z axis by speed degrees per second, scaled by the frame time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StarController : MonoBehaviour
{
    public GameObject sprite;
    public float speed;

    void Update()
    {
        sprite.transform.Rotate(0f, 0f, Time.deltaTime * speed);
    }
}
