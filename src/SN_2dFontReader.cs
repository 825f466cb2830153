/*
 * Parses a key=value font description text into parallel per-glyph arrays of ids, rects, offsets
 * and advances, plus line height, texture size and a space advance. FontRead resets the glyph
 * cursor and passes the asset to ReadFile, which walks the text once with lastIndex as a moving
 * cursor, so keys must appear in the order they are searched for. Each value is cut out as the
 * text between the end of one key and the start of the next, then parsed as a number. The engine
 * reads these public fields right after each call, so every read overwrites the previous results.
 */
using UnityEngine;

[System.Serializable]
public class SN_2dFontReader : object
{

    public float textureWidth;//will be imported from the  text file.
    public float textureHeight;//will be imported from the  text file.

    private string thisString;//store strings here.
    private int lastIndex;//store last index when searching content
    private int numMarker;//windows to play with markers.
    private int counter;//just a counter
    private int currentSymbol;
    public int numLineHeight;//for next line. For Example, 40.
    /// <summary>
    /// Taken from the first xadvance= after the count line, so it comes from whichever glyph is
    /// listed first.
    /// </summary>
    public int spaceXAdvance;//we have a fixed "space".
    public int[] myId;//store IDs
    public Rect[] myRect;//store Rects
    public Vector2[] myOffset;//store Offsets for x & y
    public int[] myXAdvance;//store XAdvance used for real time text calculating.
    /// <summary>
    /// Texture size in pixels from scaleW and scaleH; the engine casts both to int when sizing its
    /// font rect list.
    /// </summary>
    public Vector2 mySize;

    public SN_2dFontReader()
    {

    }

    public virtual void FontRead(TextAsset file)
    {

        currentSymbol = 0;
        ReadFile(file);

    }
    private void ReadFile(TextAsset file)
    {

        // A null asset leaves every field from the previous read untouched.
        if(file != null)
        {
            float SymbolsToRead;
            string fileContent = null;
            fileContent = file.text;
            lastIndex = 0;//reset this.
            Debug.Log(("Assets/Resources/" + file.name) + ".txt found. Reading file");

            //for lineheight
            numMarker = fileContent.IndexOf("lineHeight=", lastIndex);
            // Skips the 11-character key; for "lineHeight=40 base=32" the substring is "40 ",
            // which int.Parse accepts because trailing white space is allowed by default.
            int startPos = numMarker + 11;
            lastIndex = fileContent.IndexOf("base=", lastIndex);
            numLineHeight = int.Parse(fileContent.Substring(startPos, lastIndex - startPos));

            //for sizeW
            numMarker = fileContent.IndexOf("scaleW=", lastIndex);
            startPos = numMarker + 7;
            lastIndex = fileContent.IndexOf("scaleH=", lastIndex);
            mySize.x = int.Parse(fileContent.Substring(startPos, lastIndex - startPos));

            //for sizeH
            numMarker = fileContent.IndexOf("scaleH=", lastIndex);
            startPos = numMarker + 7;
            lastIndex = fileContent.IndexOf("pages=", lastIndex);
            mySize.y = int.Parse(fileContent.Substring(startPos, lastIndex - startPos));

            //grab the number of counted chards.
            numMarker = fileContent.IndexOf("count=", lastIndex);
            startPos = numMarker + 6;
            // The count value runs to the end of its line rather than up to a following key.
            lastIndex = fileContent.IndexOf("\n", numMarker);
            thisString = fileContent.Substring(startPos, lastIndex - startPos);//store the string.
            SymbolsToRead = float.Parse(thisString);//recast.
            // Sizes all four glyph arrays, so index i in each array describes the same glyph.
            myId = new int[((int)SymbolsToRead)];//asign to this int.
            myRect = new Rect[((int)SymbolsToRead)];
            myOffset = new Vector2[((int)SymbolsToRead)];
            myXAdvance = new int[((int)SymbolsToRead)];

            //for Space
            numMarker = fileContent.IndexOf("xadvance=", lastIndex);
            startPos = numMarker + 9;
            numMarker = fileContent.IndexOf("page=", numMarker);
            thisString = fileContent.Substring(startPos, numMarker - startPos);
            spaceXAdvance = ((int)float.Parse(thisString));
            currentSymbol = 0;
            while(currentSymbol < SymbolsToRead)
            {
                // Each glyph begins at the next "char id=" after the cursor, and its values follow
                // in a fixed order; a missing or reordered key gives a wrong or negative substring
                // length, and Substring or Parse throws.
                startPos = fileContent.IndexOf("char id=", lastIndex) + 8;
                lastIndex = fileContent.IndexOf("x=", startPos);
                myId[currentSymbol] = int.Parse(fileContent.Substring(startPos, lastIndex - startPos));
                startPos = lastIndex + 2;
                lastIndex = fileContent.IndexOf("y=", startPos);
                myRect[currentSymbol].x = float.Parse(fileContent.Substring(startPos, lastIndex - startPos));
                startPos = lastIndex + 2;
                lastIndex = fileContent.IndexOf("width=", startPos);
                myRect[currentSymbol].y = float.Parse(fileContent.Substring(startPos, lastIndex - startPos));
                startPos = lastIndex + 6;
                lastIndex = fileContent.IndexOf("height=", startPos);
                myRect[currentSymbol].width = float.Parse(fileContent.Substring(startPos, lastIndex - startPos));
                startPos = lastIndex + 7;
                lastIndex = fileContent.IndexOf("xoffset=", startPos);
                myRect[currentSymbol].height = float.Parse(fileContent.Substring(startPos, lastIndex - startPos));
                startPos = lastIndex + 8;
                lastIndex = fileContent.IndexOf("yoffset=", startPos);
                myOffset[currentSymbol].x = float.Parse(fileContent.Substring(startPos, lastIndex - startPos));
                startPos = lastIndex + 8;
                lastIndex = fileContent.IndexOf("xadvance=", startPos);
                myOffset[currentSymbol].y = float.Parse(fileContent.Substring(startPos, lastIndex - startPos));
                startPos = lastIndex + 9;
                // The cursor is left at page=, so the next search for char id= starts after this
                // glyph.
                lastIndex = fileContent.IndexOf("page=", startPos);
                thisString = fileContent.Substring(startPos, lastIndex - startPos);
                myXAdvance[currentSymbol] = int.Parse(thisString);

                currentSymbol++;
            }

        }

    }
}
