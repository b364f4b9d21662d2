/*
 * Sets a sprite's colour on each ChangeColor call, either random or the next entry of a cycling
 * hex list, then rescales it towards a target brightness when MeanValue210 is positive. iList
 * carries the list position from one call to the next.
 */
using UnityEngine;


public class RandomColorProcess : MonoBehaviour
{
     public bool IsRandom;
    public bool IsList;

    public SpriteRenderer mySprite;
    private string[] ColorList = new string[] {"#739A9C" , "#F2B07B" , "#0D2B45" , "#4A1A1A" , "#3C2F2F" , "#2F3E46" , "#DED7B1" , "#1A2A40" , "#3B2F2F" , "#2F4F4F" , "#5C1A1B" , "#355E6B" , "#F5F5DC" , "#ADD8E6" , "#C1DAB2" , "#FFFACD" , "#EAEAEA" , "#A7C7E7" , "#C9D9C1" , "#EAD8C0" , "#F2E8B8" , "#D5DEE4" , "#FFF5D7"  };
    public float MeanValue210 = 210f;
    public int iList = 0;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ChangeColor()
    {

        if (IsRandom)
        {
            Color myRColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1f);
            mySprite.color = myRColor;
        }
        else if (IsList)
        {
                
            Color ColorParse;
            ColorUtility.TryParseHtmlString(ColorList[iList], out ColorParse);
             mySprite.color = ColorParse;
            iList++;
            // Wraps back to 0 after the last entry, so with these 23 colours and iList starting at
            // 0 the 24th call shows the first colour again.
            if (iList >= ColorList.Length)iList = 0;
        }

        // Multiplying RGB by MeanValue210/gray/256 moves the grayscale to MeanValue210/256, about
        // 0.82 for 210: a gray of 0.5 gives a factor of 1.64. Clamping can leave it lower, and
        // alpha, which the multiply scales too, is reset to 1.
        if (MeanValue210 > 0)
        {
                Color myc = mySprite.color;
                float gray = myc.grayscale;
                myc = myc * MeanValue210 / gray / 256;
                if (myc.r > 1) myc.r = 1;
                if (myc.g > 1) myc.g = 1;
                if (myc.b > 1) myc.b = 1;
                if (myc.r < 0) myc.r = 0;
                if (myc.g < 0) myc.g = 0;
                if (myc.b < 0) myc.b = 0;
                myc.a = 1;
                mySprite.color = myc;
        }
    }



}
