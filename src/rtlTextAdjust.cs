/*
 * Lays out a 3D right-to-left TextMeshPro label inside a full-screen layout, a parent mesh or a
 * parent text block, fills its text from a dictionary key, and invokes myEvent when the selected
 * CS1.myIC input flag is set while the pointer is inside myTransform. Update does the layout on
 * the first frame and whenever CS1.myS1.DoRedrawAll is set, unless CS1.IsMeshUpdateBlocked.
 * LateUpdate then applies the group font size. Labels sharing a GroupSize index each auto-size,
 * keep the smallest result in the shared CS1.myLD.textGroupSize slot, then all take that size
 * times GroupFactor, so the group ends with one common size. Helper methods reorder Hebrew text by
 * word and line.
 */
using RTLTMPro;
using TMPro;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class rtlTextAdjust : MonoBehaviour
{
	public spriteAdjust.imagePos theTextPos;
	public spriteAdjust.imageParent theParent;
	/// <summary>
	/// Margin and size are fractions of the parent's full extent: with halfScreenSize.x = 400,
	/// mySize.x = 0.5 gives a width of 400, and myMargin.x = 0.05 puts the anchor point 40 units in
	/// from the left edge (400 * (0.05 - 0.5) * 2 = -360); myMargin.y is measured down from the
	/// top.
	/// </summary>
	public Vector2 myMargin = new Vector2(0.05f,0.05f);
	public Vector2 mySize = new Vector2(0.5f,0.1f);
	public string TextFr;
	public string TextEn;
	public string TextDico;
	/// <summary>
	/// -1 means the label belongs to no group; any other value indexes CS1.myLD.textGroupSize.
	/// </summary>
	public int GroupSize = -1;
	public bool GroupAdjust = true;
	public float GroupFactor = 1f;
	private RTLTextMeshPro3D myText;
	public RectTransform myTransform;
	public CRect myRect;
	private Vector3 halfScreenSize;
	private float zpos;
	private bool FirstRedrawAllDone;
	public bool DoAdjust;
	public bool IsThisAdjust;
	public UnityEvent myEvent;
	public bool DoUpdating;
	public bool IsDropDown;
	public bool IsOption;
	public bool IsIndicator;
	public bool IsBonus;
	/// <summary>
	/// -100 marks that no countdown is running; with IsTimeOut set, each text assignment in Update
	/// restarts it at 3 seconds.
	/// </summary>
	public float TimeOut = -100f;

	public bool IsOneDone;
	public bool IsStarted;
	public bool IsTimeOut;
	public bool YRatioScreen;

	
	public void Start()
	{
		// SetTextPos calls Start, so this guard keeps repeated calls from clearing
		// FirstRedrawAllDone and DoUpdating again.
		if(IsStarted)
		return;
		
		IsStarted = true;
		
		myText = this.GetComponentInChildren<RTLTextMeshPro3D>();
		myTransform = this.GetComponentInChildren<RectTransform>();
		
		FirstRedrawAllDone = false;
		DoUpdating = false;
	}
	int nkh;
	public void Update()
	{
		// DoAdjust is a one-shot request: it is cleared here and forwarded to
		// CS1.myLD.StartUpdate(false).
		if(DoAdjust)
		{
			DoAdjust = false;
			if(IsThisAdjust)
			IsThisAdjust = true;
			CS1.myLD.StartUpdate(false);
		}
		
		if(CS1.myS1.DoRedrawAll || !FirstRedrawAllDone)
		{
			if(!CS1.IsMeshUpdateBlocked)
			{
			if(IsThisAdjust)
			IsThisAdjust = true;
			DoUpdating = true;
			if(myText == null)
			return;
			// Text is replaced only for a non-empty TextDico; a leading '$' marks a key resolved
			// through GetLangDico, and any other value is shown as written.
			if(TextDico != "")
			if(TextDico != null)
			{
				if(TextDico.Length>0 && TextDico[0] == '$')
				{
					myText.text = CS1.myLD.GetLangDico(TextDico);
				}	
				else
				myText.text = TextDico;
				if(IsTimeOut)
				TimeOut = 3;
				
			}
			
			SetTextPos();

			if(GroupSize>-1)
			{
				// An empty key becomes a single space, so later redraws write " " into the label.
				if(TextDico == null || TextDico == "")
				TextDico = " ";
				myText.enableAutoSizing = true;
				// ForceMeshUpdate runs auto-sizing now so fontSize holds the fitted size; the
				// group slot keeps the minimum, e.g. members fitting at 36 and 28 leave 28.
				// GroupAdjust false lets a label follow the group without lowering it.
				myText.ForceMeshUpdate();
				float x = myText.fontSize;
				if(x < CS1.myLD.textGroupSize[GroupSize] && GroupAdjust)
				CS1.myLD.textGroupSize[GroupSize] = x;
				DoUpdating = true;
			}
			
			FirstRedrawAllDone = true;	
			}
		}

		if(IsTimeOut && TimeOut != -100)
		{
			TimeOut -= Time.deltaTime;
			// Once the countdown goes below zero, the label and its key are cleared and the
			// sentinel is restored, so this runs only once per countdown.
			if(TimeOut > -100 && TimeOut < 0)
			{
				TimeOut = -100;
				myText.text = "";
				TextDico = "";
			}
		}
		
		CS1.myIC.UpdateInput();
		
		// IsDropDown, IsOption, IsIndicator and IsBonus pick which input flag counts, checked in
		// that order; with none set the plain isUp flag is used.
		if((IsDropDown ? CS1.myIC.isUpDropDown : IsOption ? CS1.myIC.isUpOption : IsIndicator ? CS1.myIC.isUpIndicator : IsBonus ? CS1.myIC.isUpBonus : CS1.myIC.isUp) && RectTransformUtility.RectangleContainsScreenPoint(myTransform,CS1.myIC.mousePosObj))
		{
			myEvent.Invoke();
		}
	}
	
	void LateUpdate()
	{
		IsOneDone = false;
		if(DoUpdating)
		{
			DoUpdating = false;
			if(GroupSize>-1)
			if(CS1.myLD.textGroupSize[GroupSize] < 10000 && myText != null)
			{
				myText.enableAutoSizing = false;
				myText.fontSize = CS1.myLD.textGroupSize[GroupSize] * GroupFactor;
			}
		}
	}

	void OnEnable()
	{
	}


	public void SetTextPos()
	{
		Start();
		
		Vector3 offset = Vector3.zero;
		
		// Read before the parent branches because YRatioScreen needs the full screen height.
		Vector3 screenSize = CS1.myLD.RealScreenSize;
		
		if(myText == null)
		{
			Start();
		}
		zpos = myText.transform.position.z;
		// In full-screen mode the extents and offset come from the first mainAdjust ancestor after
		// it recomputes; with none, RealScreenSize is used with no offset.
		if(theParent == spriteAdjust.imageParent.FullScreen)
		{
			halfScreenSize = CS1.myLD.RealScreenSize;
			mainAdjust[] mList = this.GetComponentsInParent<mainAdjust>();
			if(mList.Length>0)
			{
				mList[0].ComputeMainAdjust();
				halfScreenSize = mList[0].theScale ;
				offset = mList[0].theOffset;
			}
		}
		else
		{
			// A parent meshAdjustNew or textAdjust is recomputed first so its rect is current;
			// with neither, the method returns and the label keeps its old position and size.
			meshAdjustNew myParentMesh = this.transform.parent.GetComponent<meshAdjustNew>();
			if(myParentMesh != null)
			{
				myParentMesh.ComputeAdjust();
				offset = myParentMesh.myRect.Center();
				offset.z = 0;
				halfScreenSize = myParentMesh.myRect.Size()/2;
			}
			else
			{
				textAdjust myParentText = this.transform.parent.GetComponent<textAdjust>();
				if(myParentText != null)
				{
					myParentText.SetTextPos();
					offset = myParentText.myTransform.position;
					offset.z = 0;
					halfScreenSize = myParentText.myTransform.sizeDelta / 2;
				}
				else
				return;
				
			}
			// Replaces only the vertical extent with half the real screen height, so height
			// follows the screen while width follows the parent.
			if(YRatioScreen)
			{
				halfScreenSize.y = screenSize.y/2;
			}
		}
		Vector3 mySizePos = new Vector3(halfScreenSize.x * mySize.x *2,halfScreenSize.y * mySize.y*2,1);
		Vector3 myMarginPos = 
			new Vector3(halfScreenSize.x * (myMargin.x-0.5f)*2, halfScreenSize.y  *  (0.5f - myMargin.y) * 2, zpos)+offset;
		
		// The margin point is a corner or edge of the box; each case shifts it by half the size so
		// the center lands inside. E.g. LeftUp with size (400, 80) and margin point (-360, 270)
		// centers the text at (-160, 230).
		switch(theTextPos)
		{
			case (spriteAdjust.imagePos.Center):
			case (spriteAdjust.imagePos.Adjust):
				myText.horizontalAlignment = HorizontalAlignmentOptions.Center;
				myText.verticalAlignment = VerticalAlignmentOptions.Middle;
				break;
			case (spriteAdjust.imagePos.LeftUp):
				myMarginPos.x += (mySizePos.x/2);
				myMarginPos.y -= (mySizePos.y/2);
				
				// For right-to-left text the horizontal alignment is mirrored so the start of
				// reading sits at the anchored edge.
				myText.horizontalAlignment = myText.isRightToLeftText ? HorizontalAlignmentOptions.Right : HorizontalAlignmentOptions.Left;
				myText.verticalAlignment = VerticalAlignmentOptions.Top;
				break;
			case (spriteAdjust.imagePos.Left):
				myMarginPos.x += (mySizePos.x/2);
				myText.horizontalAlignment = myText.isRightToLeftText ? HorizontalAlignmentOptions.Right : HorizontalAlignmentOptions.Left;
				myText.verticalAlignment = VerticalAlignmentOptions.Middle;
				break;
			case (spriteAdjust.imagePos.LeftDown):
				myMarginPos.x += (mySizePos.x/2);
				myMarginPos.y += (mySizePos.y/2);
				myText.horizontalAlignment = myText.isRightToLeftText ? HorizontalAlignmentOptions.Right : HorizontalAlignmentOptions.Left;
				myText.verticalAlignment = VerticalAlignmentOptions.Bottom;
				break;
			case (spriteAdjust.imagePos.RightUp):
				myMarginPos.x -= (mySizePos.x/2);
				myMarginPos.y -= (mySizePos.y/2);
				myText.horizontalAlignment = myText.isRightToLeftText ? HorizontalAlignmentOptions.Left : HorizontalAlignmentOptions.Right;
				myText.verticalAlignment = VerticalAlignmentOptions.Top;
				break;
			case (spriteAdjust.imagePos.Right):
				myMarginPos.x -= (mySizePos.x/2);
				myText.horizontalAlignment = myText.isRightToLeftText ? HorizontalAlignmentOptions.Left : HorizontalAlignmentOptions.Right;
				myText.verticalAlignment = VerticalAlignmentOptions.Middle;
				break;
			case (spriteAdjust.imagePos.RightDown):
				myMarginPos.x -= (mySizePos.x/2);
				myMarginPos.y += mySizePos.y/2;
				myText.horizontalAlignment = myText.isRightToLeftText ? HorizontalAlignmentOptions.Left :HorizontalAlignmentOptions.Right;
				myText.verticalAlignment = VerticalAlignmentOptions.Bottom;
				break;
			case (spriteAdjust.imagePos.Down):
				myMarginPos.y += mySizePos.y/2;
				myText.horizontalAlignment = HorizontalAlignmentOptions.Center;
				myText.verticalAlignment = VerticalAlignmentOptions.Bottom;
				break;
			case (spriteAdjust.imagePos.Up):
				myMarginPos.y -= mySizePos.y/2;
				myText.horizontalAlignment = HorizontalAlignmentOptions.Center;
				myText.verticalAlignment = VerticalAlignmentOptions.Top;
				break;
		}
		
		myText.transform.position = myMarginPos;
		myTransform.sizeDelta = mySizePos;
		myTransform.localScale = Vector3.one;
		
		// After localScale is reset to one, lossyScale is the parents' combined scale; its inverse
		// cancels it so sizeDelta is in world units, and a zero axis keeps scale one to avoid
		// dividing by zero.
		Vector3 lossyScale = myTransform.lossyScale;
		if(lossyScale.x == 0 || lossyScale.y == 0)
		myTransform.localScale = Vector3.one;
		else
		myTransform.localScale = new Vector3(1/lossyScale.x,1/lossyScale.y,1);
			// myRect takes its bottom-left corner from the center minus half the size.
			myRect = new CRect(myMarginPos.x - myTransform.sizeDelta.x/2,myMarginPos.y - myTransform.sizeDelta.y/2,myTransform.sizeDelta.x,myTransform.sizeDelta.y);
	}
	
		
	//RTLTMPro hebrew
	public bool IsHebrewChar(char c)
	{
		int code = (int)c;
		// Hebrew unicode range: 0x0590–0x05FF
		return (code >= 0x0590 && code <= 0x05FF);
	}

	/// <summary>
	/// Requires textInfo to match the current text, because its word and line indices are used on
	/// the string. Words whose direction differs from the dominant one are reversed in place, then
	/// for Hebrew-dominant text each line's span is mirrored.
	/// </summary>
	public void UpdateForHebrew(TextMeshPro myText)
	{
		TMP_TextInfo textInfo = myText.textInfo;
		string original = myText.text;
		bool isHebrewFirst = false;
		// The " " added to paddedText leaves one spare slot, so the mirrored writes stay inside
		// the arrays.
		bool[] IsWordHebrew = new bool[textInfo.wordCount];
		int totalHebrewChars = 0;
		string paddedText = myText.text + " ";
		char[] chars = paddedText.ToCharArray();
		char[] sortedchars = paddedText.ToCharArray();
		char[] swappedchars = paddedText.ToCharArray();



		// Step 1: Detect Hebrew characters
		for (int w = 0; w < textInfo.wordCount; w++)
		{
			TMP_WordInfo word = textInfo.wordInfo[w];
			int first = word.firstCharacterIndex;
			int last = word.lastCharacterIndex;

			int totalHebrewChar = 0;
			for (int i = first; i <= last; i++)
			{
				if (IsHebrewChar(original[i]))
				{
					totalHebrewChars++;
					totalHebrewChar++;
				}
			}
			// A word counts as Hebrew when over half its characters are, e.g. 3 of 5 since 3 >
			// 2.5.
			IsWordHebrew[w] = totalHebrewChar > (last - first + 1) / 2f;
		}

		isHebrewFirst = totalHebrewChars > textInfo.characterCount / 2f;

		// Step 3: Reverse characters of Hebrew words
		for (int w = 0; w < textInfo.wordCount; w++)
		{
			TMP_WordInfo word = textInfo.wordInfo[w];
			int first = word.firstCharacterIndex;
			int last = word.lastCharacterIndex;
			// In Hebrew-dominant text Latin words are pre-reversed so the line mirror below
			// restores their reading order; otherwise only Hebrew words are reversed.
			if (!isHebrewFirst && IsWordHebrew[w] || isHebrewFirst && !IsWordHebrew[w])
			{
				for (int i = first; i <= last; i++)
				{
					sortedchars[last + first - i] = chars[i];
				}
			}
			Debug.Log("Word" + w + "   " + first + "-" + last + "  " + GetData(chars, first, last) + " --> " + GetData(sortedchars, first, last));
		}

		// Step 4: Reverse within lines
		for (int i = 0; i < textInfo.lineCount; i++)
		{
			TMP_LineInfo line = textInfo.lineInfo[i];
			int first = line.firstCharacterIndex;
			int last = line.lastCharacterIndex;

			for (int j = first; j <= last; j++)
			{
				if (isHebrewFirst)
				swappedchars[last + first - j] = sortedchars[j];
				else
				swappedchars[j] = sortedchars[j];
			}

			Debug.Log("Line" + i + "   " + first + "-" + last + "  " + GetData(sortedchars, first, last) + " -->" + GetData(swappedchars, first, last));
		}

		TMP_LineInfo myline = textInfo.lineInfo[0];
		int first1 = myline.firstCharacterIndex;
		int last1 = myline.lastCharacterIndex;
		string theCorrectedText = new string(swappedchars);

		// A space is inserted right after the first line's last character.
		if (isHebrewFirst)
		{
			theCorrectedText = theCorrectedText.Substring(first1,last1+1) + " " + theCorrectedText.Substring(last1 + 1, theCorrectedText.Length - last1-1); 
		}

		myText.text = theCorrectedText;
	}

	/// <summary>
	/// Returns at the first Hebrew character; an empty string gives false.
	/// </summary>
	public bool IsHebrewInText(string text)
	{
		for(int q=0;q<text.Length;q++)
		{
			if(IsHebrewChar(text[q]))
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// Copies the inclusive range first..last into a new string for the log lines.
	/// </summary>
	private string GetData(char[] data, int first, int last)
	{
		char[] result = new char[last - first + 1];
		for(int ls = first;ls<=last;ls++)
					result[ls - first] = data[ls];   
				return new string(result);
	}

	/// <summary>
	/// Logs each code point with its UTF-8 byte count and hex bytes, skipping CR and LF; a
	/// surrogate pair is treated as one code point by advancing i past its low half.
	/// </summary>
	private void AnalyzeUtf8Bytes(string text)
	{
		Debug.Log($"Analyzing UTF-8 byte size for: \"{text}\"");
		for(int i = 0;i<text.Length;i++)
		{
			if(text[i] != '\n' && text[i] != '\r')
			{
					// ConvertToUtf32 throws on a lone surrogate.
					int codePoint = char.ConvertToUtf32(text, i);
					string character = char.ConvertFromUtf32(codePoint);

					// Advance i if this was a surrogate pair
					if (char.IsSurrogatePair(text, i))
						i++;
					byte[] bytes = System.Text.Encoding.UTF8.GetBytes(character);
					string byteString = BitConverter.ToString(bytes);

					Debug.Log($"Char: '{character}' | CodePoint: U+{codePoint:X} | Bytes: {bytes.Length} | Hex: {byteString}");
			}
		}
	}
}
