/*
 * Animated on/off switch bound to one of the Has flags in CS1.myDW, chosen by theParam. Start
 * reads the flag into refpos as 1 or 0. ToogleSelect flips refpos, writes the flag and calls
 * CS1.myWC.SaveConf. Update then moves pos toward refpos, and SetPos redraws the sprite positions,
 * the track colour and the crossfade between the on and off sprites.
 */
using UnityEngine;

public class ToogleControl : MonoBehaviour
{
    public enum myParam
    {
        Null,
        Adjectif,
        Adverb,
        Conjonction,
        Determiner,
        Interjection,
        Noun,
        Preposition,
        Verb
    }

    public float xspeed = 3.0f;
    public int allGroupSize = -1;
    public float refpos = 0f;
    public SpriteRenderer Toogle, ToogleOn, ToogleOff;
    public myParam theParam = myParam.Noun;
    public rtlTextAdjust myText;

    private float pos;
    public Color OnColor, OffColor;
    public string refDico;
    
    void Start()
    {
        CS1.myWC.Start();

        myText.TextDico = refDico;
        myText.GroupSize = allGroupSize;
        // pos starts at 0, so a flag that is already true animates from off to on when the scene
        // opens.
        pos = 0f;
        refpos = GetParam() ? 1f : 0f;
        SetPos();
    }

    void Update()
    {
        if (refpos != pos)
        {
            if (pos > refpos)
            {
                // At xspeed 3, a full move from 0 to 1 takes about a third of a second; the clamp
                // stops pos exactly at refpos so Update goes idle.
                pos-=Time.deltaTime*xspeed;
                if (pos<refpos) {pos = refpos;}
                SetPos();
            }
            else
            {
                pos+=Time.deltaTime*xspeed;
                if (pos>refpos) {pos = refpos;}
                SetPos();
            }
        }
    }

    public void SetPos()
    {
        // pos 0 puts both sprites at x 0.5 and pos 1 at x -0.5; the track colour is OffColor at
        // pos 0 and OnColor at pos 1.
        Vector3 newLocalPos = new Vector3(-pos+0.5f, 0, 0f);
        ToogleOn.transform.localPosition = newLocalPos;
        ToogleOff.transform.localPosition = newLocalPos;
        
        Color c = Color.Lerp(OnColor, OffColor, 1-pos);
        Toogle.color = c;
        Color vOn = Color.white;
        // ToogleOn fades from alpha 1 to 0 over the first half of the move while ToogleOff rises
        // from 0 to 1, so at pos 0.5 only ToogleOff shows.
        vOn.a = 1f-pos*2;
        ToogleOn.color = vOn;

        Color vOff = Color.white;
        vOff.a = (pos*2);
        ToogleOff.color = vOff;
    }

    public void ToogleSelect()
    {
        // With theParam Null no flag is written, but refpos still flips and the configuration is
        // still saved.
        refpos = 1f-refpos;
        switch(theParam)
        {
            case myParam.Adjectif:
            CS1.myDW.HasAdjective = (refpos == 0f ? false:true);
            break;
            case myParam.Adverb:
            CS1.myDW.HasAdverb = (refpos == 0f ? false:true);
            break;
            case myParam.Conjonction:
            CS1.myDW.HasCondition = (refpos == 0f ? false:true);
            break;
            case myParam.Determiner:
            CS1.myDW.HasDeterminer = (refpos == 0f ? false:true);
            break;
            case myParam.Interjection:
            CS1.myDW.HasInterjection = (refpos == 0f ? false:true);
            break;
            case myParam.Noun:
            CS1.myDW.HasNoun = (refpos == 0f ? false:true);
            break;
            case myParam.Preposition:
            CS1.myDW.HasPreposition = (refpos == 0f ? false:true);
            break;
            case myParam.Verb:
            CS1.myDW.HasVerb = (refpos == 0f ? false:true);
            break;
        }
        CS1.myWC.SaveConf();
    }

    public bool GetParam()
    {
        switch(theParam)
        {
            case myParam.Adjectif:
            return CS1.myDW.HasAdjective;
            case myParam.Adverb:
            return CS1.myDW.HasAdverb;
            case myParam.Conjonction:
            return CS1.myDW.HasCondition;
            case myParam.Determiner:
            return CS1.myDW.HasDeterminer;
            case myParam.Interjection:
            return CS1.myDW.HasInterjection;
            case myParam.Noun:
            return CS1.myDW.HasNoun;
            case myParam.Preposition:
            return CS1.myDW.HasPreposition;
            case myParam.Verb:
            return CS1.myDW.HasVerb;
            // Null reads as off.
            default:
            return false;
        }
    }
}
