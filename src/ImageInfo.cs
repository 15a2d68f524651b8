/*
 * A plain record for one image cut from an atlas, holding its pixel rectangle, cell size,
 * blank-cell colour and alpha, sprite, grid size in cells, and per-language texts.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImageInfo
{
    public int width;
    public int height;
    public Sprite sprite;
    public int x;
    public int y;
    public int size;
    public int blankAlphaValue;
    public Color32 blankColorValue;
    public Vector2 gridByCellCount;

    public Dictionary<SystemLanguage, string> name = new Dictionary<SystemLanguage, string>();

    public Dictionary<SystemLanguage, string> contents = new Dictionary<SystemLanguage, string>();
}
