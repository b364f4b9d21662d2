/*
 * Empty component: Start and Speak(string) have no body.
 */
using UnityEngine;

public class SpeechController : MonoBehaviour
{
    void Start()
    {
    }

    public void Speak(string text)
    {
    }
}
