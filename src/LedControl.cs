/*
 * Shows a row of LED sprites as a countdown of remaining proposals. InitLeds rebuilds nLeds lit
 * copies of refLed, spaced evenly across the container. Each tap during a proposal round turns off
 * the highest-index lit LED and updates the counter text, and a tap with none left switches to the
 * score window and ends the round. Changes are followed by CS1.myLD.StartUpdate so that a redraw
 * is requested.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LedControl : MonoBehaviour
{
    public Sprite[] LedColor;           // 0:No   1:Yes
    public GameObject refLed;
    public Transform myLedContainer;
    public List<SpriteRenderer> mySprites;
    public float panelSize = 200;
    public int nLeds;
    public rtlTextAdjust myText;
    public float b;
    public float a = 1;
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
        for (int i = 0; i < mySprites.Count; i++)
        {
            Destroy(mySprites[i].gameObject);
        }
        mySprites.Clear();
        nLeds = myNLeds;
        // Each LED gets an equal 1/n slice and sits at its centre: with 4 LEDs, a = 0.25 and b =
        // 0.125, so the margins are 0.125, 0.375, 0.625 and 0.875.
        a = 1.0f / nLeds;
        b = a / 2;
        for (int i = 0; i < nLeds; i++)
        {
            GameObject go = Instantiate(refLed, Vector3.zero, Quaternion.identity, myLedContainer);
            go.GetComponent<meshAdjustNew>().myMargin.x = a * i+b;
            go.SetActive(true);
            SpriteRenderer g = go.GetComponent<SpriteRenderer>();
            g.sprite = LedColor[1];
            mySprites.Add(g);
        }
        myText.TextDico = nLeds.ToString();
        CS1.myLD.StartUpdate();
    }
    public void OnClickLedPanel()
    {
        // Taps outside a running proposal round are ignored.
        if (!CS1.myWC.myQuestions.IsProposalRunning) return;
        if (nLeds > 0)
        {
            // LEDs go out from the last index down: after the decrement, nLeds is the index of the
            // highest LED still lit.
            nLeds--;
            myText.TextDico = nLeds.ToString();
            mySprites[nLeds].sprite = LedColor[0];
            CS1.myWC.PlayProposalSound();
            myText.TextDico = nLeds.ToString();
            CS1.myLD.StartUpdate();
        }
        else
        {
            // Reaching zero does not end the round by itself; the next tap, made with no LED left,
            // does.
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
