/*
 * Shows one of three slider objects according to selPage, re-checked every frame, so setting
 * selPage to 0, 1 or 2 switches the visible page and any other value hides all three.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class SliderController : MonoBehaviour
{
    public GameObject Slider1;
    public GameObject Slider2;
    public GameObject Slider3;
    public GameObject Tab;

    public GameObject Left;
    public GameObject Right;

    public int selPage;

    // Use this for initialization
    void Start()
    {
        selPage = 0;
    }

    // Update is called once per frame
    void Update()
    {
        Slider1.SetActive(selPage == 0);
        Slider2.SetActive(selPage == 1);
        Slider3.SetActive(selPage == 2);

    }

};
