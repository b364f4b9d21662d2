/*
 * Does the same layout, text lookup, group font sizing and pointer event as the 3D right-to-left
 * component, but for a UI TextMeshProUGUI label. It has no timeout and no YRatioScreen, and its
 * left and right alignments are never mirrored. Start is not guarded, so each SetTextPos call
 * repeats the child lookups and clears FirstRedrawAllDone, which makes Update lay the label out
 * again on the next frame.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class textAdjustUI : MonoBehaviour
{
	public spriteAdjust.imagePos theTextPos;
	public spriteAdjust.imageParent theParent;
	public Vector2 myMargin = new Vector2(0.05f,0.05f);
	public Vector2 mySize = new Vector2(0.5f,0.1f);
	public string TextFr;
	public string TextEn;
	public string TextDico;
	public int GroupSize = -1;
	public bool GroupAdjust = true;
	public float GroupFactor = 1f;
	private TextMeshProUGUI myText;
	public RectTransform myTransform;
	public CRect myRect;
	private Vector3 halfScreenSize;
	private float zpos;
	private bool FirstRedrawAllDone;
	public bool DoAdjust;
	public bool IsThisAdjust;
	public UnityEvent myEvent;
	private bool DoUpdating;
	public bool IsDropDown;
	public bool IsOption;
	public bool IsIndicator;
	public bool IsBonus;


	public bool IsOneDone;
	
	void Start()
	{
		myText = this.GetComponentInChildren<TextMeshProUGUI>();
		myTransform = this.GetComponentInChildren<RectTransform>();
		FirstRedrawAllDone = false;
		DoUpdating = false;
	}
	int nkh;
	public void Update()
	{
		if(DoAdjust)
		{
			DoAdjust = false;
			if(IsThisAdjust)
			IsThisAdjust = true;
			CS1.myLD.StartUpdate(false);
		}
		
		// Layout runs on the first frame and on each global redraw, but not while mesh updates are
		// blocked; without a text child Update returns before input is checked.
		if(CS1.myS1.DoRedrawAll || !FirstRedrawAllDone)
		{
			if(!CS1.IsMeshUpdateBlocked)
			{
			DoUpdating = true;
			if(myText == null)
			return;
			// A leading '$' marks a dictionary key looked up through GetLangDico; other non-empty
			// values are shown as written.
			if(TextDico != "")
			if(TextDico != null)
			{
				if(TextDico.Length>0 && TextDico[0] == '$')
				{
					myText.text = CS1.myLD.GetLangDico(TextDico);
					
				}	
				else
				myText.text = TextDico;
				
			}
			
			SetTextPos();

			if(GroupSize>-1)
			{
				myText.enableAutoSizing = true;
				// ForceMeshUpdate makes auto-sizing run now, so fontSize is the fitted size; the
				// shared slot keeps the smallest value found, e.g. 32 then 24 leaves 24.
				myText.ForceMeshUpdate();
				float x = myText.fontSize;
				if(x < CS1.myLD.textGroupSize[GroupSize] && GroupAdjust)
				{
					CS1.myLD.textGroupSize[GroupSize] = x;
				}
				DoUpdating = true;
			}
			
			FirstRedrawAllDone = true;
			}
		}
		CS1.myIC.UpdateInput();
		
		// The first set flag among IsDropDown, IsOption, IsIndicator and IsBonus picks the input
		// flag, falling back to isUp, and the pointer must lie inside myTransform.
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
			if(CS1.myLD.textGroupSize[GroupSize] < 10000)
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
		
		zpos = myText.transform.position.z;
		Vector3 offset;
		// Full-screen labels use the first mainAdjust ancestor's scale and offset, or
		// RealScreenSize with no offset.
		if(theParent == spriteAdjust.imageParent.FullScreen)
		{
			offset = Vector3.zero;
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
			// Any other mode needs a parent meshAdjustNew or textAdjust, recomputed first; with
			// neither, the method returns and nothing moves.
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

		}
		// With half extents (400, 300) and mySize (0.5, 0.1) the box is 400 by 60.
		Vector3 mySizePos = new Vector3(halfScreenSize.x * mySize.x *2,halfScreenSize.y * mySize.y*2,1);
		Vector3 myMarginPos = 
			new Vector3(halfScreenSize.x * (myMargin.x-0.5f)*2, halfScreenSize.y  *  (0.5f - myMargin.y) * 2, zpos)+offset;
		
		// Each case moves the margin point by half the box size so the box lies inside the margin;
		// Center and Adjust keep it as the center.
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
				myText.horizontalAlignment = HorizontalAlignmentOptions.Left;
				myText.verticalAlignment = VerticalAlignmentOptions.Top;
				break;
			case (spriteAdjust.imagePos.Left):
				myMarginPos.x += (mySizePos.x/2);
				myText.horizontalAlignment = HorizontalAlignmentOptions.Left;
				myText.verticalAlignment = VerticalAlignmentOptions.Middle;
				break;
			case (spriteAdjust.imagePos.LeftDown):
				myMarginPos.x += (mySizePos.x/2);
				myMarginPos.y += (mySizePos.y/2);
				myText.horizontalAlignment = HorizontalAlignmentOptions.Left;
				myText.verticalAlignment = VerticalAlignmentOptions.Bottom;
				break;
			case (spriteAdjust.imagePos.RightUp):
				myMarginPos.x -= (mySizePos.x/2);
				myMarginPos.y -= (mySizePos.y/2);
				myText.horizontalAlignment = HorizontalAlignmentOptions.Right;
				myText.verticalAlignment = VerticalAlignmentOptions.Top;
				break;
			case (spriteAdjust.imagePos.Right):
				myMarginPos.x -= (mySizePos.x/2);
				myText.horizontalAlignment = HorizontalAlignmentOptions.Right;
				myText.verticalAlignment = VerticalAlignmentOptions.Middle;
				break;
			case (spriteAdjust.imagePos.RightDown):
				myMarginPos.x -= (mySizePos.x/2);
				myMarginPos.y += mySizePos.y/2;
				myText.horizontalAlignment = HorizontalAlignmentOptions.Right;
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
		
		// Resetting localScale first makes lossyScale the parents' scale, whose inverse keeps
		// sizeDelta in world units; a zero axis leaves scale one.
		Vector3 lossyScale = myTransform.lossyScale;
		if(lossyScale.x == 0 || lossyScale.y == 0)
		{
			myTransform.localScale = Vector3.one;
		}
		else
		{
			myTransform.localScale = new Vector3(1/lossyScale.x,1/lossyScale.y,1);
		}
			// myRect stores the bottom-left corner, taken from the center minus half the size.
			myRect = new CRect(myMarginPos.x - myTransform.sizeDelta.x/2,myMarginPos.y - myTransform.sizeDelta.y/2,myTransform.sizeDelta.x,myTransform.sizeDelta.y);
	}	
}
