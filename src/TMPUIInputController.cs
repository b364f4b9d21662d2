/*
 * At start, passes refDico and allGroupSize to the linked textAdjust as TextDico and GroupSize;
 * Update does nothing.
 */
using UnityEngine;
using TMPro;

public class TMPUIInputController : MonoBehaviour
{
    public string refDico;
    public textAdjust myText;
    public TMP_InputField myTMPInput;

    void Start()
    {
        myText.TextDico = refDico;
        myText.GroupSize = allGroupSize;
    }

    void Update()
    {
        
    }

    public int allGroupSize = -1;
}
