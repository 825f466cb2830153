/*
 * Shows one glyph of a font atlas as a sprite. SetTile looks up the glyph's index, rect, offset
 * and advance through the engine singleton, sizes the sprite to the rect and applies matching UVs.
 * It takes the old glyph offset off the position before resizing and puts the new one on
 * afterwards. The Position2D overloads build the local position from px, py and worldOffSet, while
 * spacing and line height are read per atlas from the engine.
 */
using UnityEngine;
[System.Serializable]
public class SN_2dSpriteFont : SN_2dSprite
{
	int idToPos;

	public int xAdvance;

	public override void SetTile(int tile)
	{
	usesAtlas=true;
		// Retrieve tile indexID positioning into Atlas Dictionary
		idToPos=SN_2dEngine.instance.ReturnFontPosition(myAtlas,tile+animationStartingFrom);
		
		// Retrieve positionInAtlas Font
		
		Rect positionRectFont=SN_2dEngine.instance.ReturnFontRect(myAtlas,idToPos);
		
		// These lines put back plugin's anchoring when changing tile frame.
		Vector3 tilePosition=transform.position;
		// Removes the previous glyph's offset (x subtracted, y added back) so the new offset is
		// applied from the bare position instead of being stacked on the old one.
		tilePosition.x-=currentOffSet.x;
		transform.position=tilePosition;
		tilePosition=transform.position;
		tilePosition.y+=currentOffSet.y;
		transform.position=tilePosition;
		
		// Retriving OffSet
		currentOffSet=SN_2dEngine.instance.ReturnFontOffset(myAtlas,idToPos);
		xAdvance=SN_2dEngine.instance.ReturnFontXadvance(myAtlas,idToPos);
		
		// Setting scale same positionInAtlasRect scale
		Scale2D(positionRectFont.width,positionRectFont.height);
		
		// Put Plugin anchoring back
		tilePosition=transform.position;
		tilePosition.x+=currentOffSet.x;
		transform.position=tilePosition;
		tilePosition=transform.position;
		tilePosition.y-=currentOffSet.y;
		transform.position=tilePosition;


		// Retrieving UVs and apply it Plugin
		CalculateUVs(positionRectFont);
	
		// Stores the absolute frame, so tile 3 with animationStartingFrom 10 records 13.
		currentTile=tile+animationStartingFrom;
	}


	public override void Position2D(float vx, float vy)
	{
	px=vx;
	py=vy;
	position2d= new Vector2(px,py);
	Vector3 newPosition=myTransform.localPosition;
	// E.g. px 100, currentOffSet.x 3 and worldOffSet.x 0 give local x 100-3+0-240 = -143; y also
	// adds half the sprite height.
	newPosition.x=px-currentOffSet.x+worldOffSet.x-240;
	myTransform.localPosition=newPosition;
	newPosition=myTransform.localPosition;
	newPosition.y=py-currentOffSet.y+worldOffSet.y+scale2d.y/2-160;
	myTransform.localPosition=newPosition;
	ChangeLayer(layer2d);
	} 

	
	/// <summary>
	/// Unlike the other two overloads, this one reuses the stored px and py and ignores
	/// currentOffSet and the half-height term.
	/// </summary>
	public override void Position2D()
	{
	position2d= new Vector2(px,py);
	Vector3 newPosition=myTransform.localPosition;
	newPosition.x=px+worldOffSet.x-240;
	myTransform.localPosition=newPosition;
	newPosition=myTransform.localPosition;
	newPosition.y=py+worldOffSet.y-160;
	myTransform.localPosition=newPosition;
	ChangeLayer(layer2d);
	} 

	public override void Position2D(Vector2 v)
	{
	px=v.x;
	py=v.y;
	position2d= new Vector2(px,py);
	Vector3 newPosition=myTransform.localPosition;
	newPosition.x=px-currentOffSet.x+worldOffSet.x-240;
	myTransform.localPosition=newPosition;
	newPosition=myTransform.localPosition;
	newPosition.y=py-currentOffSet.y+worldOffSet.y+scale2d.y/2-160;
	myTransform.localPosition=newPosition;
	ChangeLayer(layer2d);
	} 
	public override int getSpace()
	{
	return SN_2dEngine.instance.ReturnFontSpace(myAtlas);
	}

	public override int getLineHeight()
	{
	return SN_2dEngine.instance.ReturnFontLineHeight(myAtlas);
	}


}
