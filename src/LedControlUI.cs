/*
 * UI Image version of LedControl with the same countdown and end-of-round rules. Here the LEDs are
 * placed in local pixel coordinates derived from the panel's RectTransform width, and the count
 * goes to a TextMeshProUGUI without any redraw request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LedControlUI : MonoBehaviour
{
    public Sprite[] LedColor;           // 0:No   1:Yes
    public GameObject refLed;
    public Transform myLedContainer;
    public List<Image> mySprites;
    public float panelSize=200;
    private int nLeds;
    public TextMeshProUGUI myText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void InitLeds(int myNLeds)
    {
        for(int i=0;i<mySprites.Count;i++)
        {
            Destroy(mySprites[i].gameObject);
        }
        mySprites.Clear();
        nLeds = myNLeds;
        // LEDs run right to left: with width 200 and 4 LEDs, shift is 50 and startX is 75, so x =
        // 75, 25, -25, -75. Index 0 is rightmost, so taps darken LEDs starting from the left end.
        panelSize = GetComponent<RectTransform>().rect.width;
        float shift = panelSize /myNLeds;
        float startX = panelSize / 2-panelSize/myNLeds/2;
        for (int i = 0; i < nLeds; i++)
        {
            GameObject go=Instantiate(refLed, Vector3.zero, Quaternion.identity, myLedContainer);
            go.transform.localPosition = new Vector3(-shift*i+startX, 0, 0);
            go.SetActive(true);
            Image g = go.GetComponent<Image>();
            g.sprite = LedColor[1];
            mySprites.Add(g);
        }
        myText.text = nLeds.ToString();
    }
    public void OnClickLedPanel()
    {
        // Taps outside a running proposal round are ignored.
        if (!CS1.myWC.myQuestions.IsProposalRunning) return;
        if (nLeds > 0)
        {
            nLeds--;
            myText.text = nLeds.ToString();
            mySprites[nLeds].sprite = LedColor[0];
            CS1.myWC.PlayProposalSound();
        }
        else
        {            
            // Reached only on a tap after the count is already 0.
            CS1.myWC.SetWindow(WindowsController.TypeWindows.Score);
            CS1.myWC.myScore.InitScore();
            CS1.myWC.PlayEndSound();
            CS1.myWC.myQuestions.IsProposalRunning = false;
        }
    }
    public bool IsRemaining()
    {
        return nLeds > 0;
    }
}
